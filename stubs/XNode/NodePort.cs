// Stand-in for xNode's NodePort: not the library.
using System.Collections.Generic;

namespace XNode
{
    public class NodePort
    {
        public readonly string fieldName;
        public readonly Node node;
        private readonly bool isInput;
        private readonly List<NodePort> connections = new List<NodePort>();

        internal NodePort(string fieldName, Node node, bool isInput)
        {
            this.fieldName = fieldName;
            this.node = node;
            this.isInput = isInput;
        }

        public bool IsInput { get { return isInput; } }

        public bool IsOutput { get { return !isInput; } }

        public bool IsConnected { get { return connections.Count > 0; } }

        public NodePort GetConnection(int i)
        {
            return connections[i];
        }

        public void Connect(NodePort other)
        {
            if (connections.Contains(other))
            {
                return;
            }
            // No self-connection, same-direction or Override checks here; xNode rejects the first
            // two and clears an Override port before connecting.
            connections.Add(other);
            other.connections.Add(this);

            NodePort output = IsOutput ? this : other;
            NodePort input = IsOutput ? other : this;
            node.OnCreateConnection(output, input);
            other.node.OnCreateConnection(output, input);
        }

        public void Disconnect(NodePort other)
        {
            if (!connections.Remove(other))
            {
                return;
            }
            other.connections.Remove(this);
            node.OnRemoveConnection(this);
            other.node.OnRemoveConnection(other);
        }

        public void ClearConnections()
        {
            foreach (NodePort other in connections.ToArray())
            {
                Disconnect(other);
            }
        }

        public object GetOutputValue()
        {
            return node.GetValue(this);
        }
    }
}
