// Stand-in for xNode's NodeGraph: not the library.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    public abstract class NodeGraph : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        public event Action<Node> OnCreateNode;

        public event Action<Node> OnRemoveNode;

        public T AddNode<T>() where T : Node
        {
            return AddNode(typeof(T)) as T;
        }

        public Node AddNode(Type type)
        {
            Node node = CreateInstance(type) as Node;
            node.graph = this;
            nodes.Add(node);
            OnCreateNode?.Invoke(node);
            return node;
        }

        public void RemoveNode(Node node)
        {
            foreach (NodePort port in node.ports)
            {
                port.ClearConnections();
            }
            // The node is only removed from the list here; in play mode xNode also destroys it.
            nodes.Remove(node);
            OnRemoveNode?.Invoke(node);
        }
    }
}
