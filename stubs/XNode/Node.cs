// Stand-in for xNode's Node: not the library.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    public abstract class Node : ScriptableObject
    {
        public enum ShowBackingValue { Never, Unconnected, Always }

        public enum ConnectionType { Multiple, Override }

        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;

            public InputAttribute(ShowBackingValue backingValue = ShowBackingValue.Unconnected, ConnectionType connectionType = ConnectionType.Multiple)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class CreateNodeMenuAttribute : Attribute
        {
            public string menuName;

            public CreateNodeMenuAttribute(string menuName)
            {
                this.menuName = menuName;
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class NodeWidthAttribute : Attribute
        {
            public int width;

            public NodeWidthAttribute(int width)
            {
                this.width = width;
            }
        }

        public NodeGraph graph;

        // Not serialized: made anew for each instance.
        [NonSerialized]
        internal List<NodePort> ports = new List<NodePort>();

        protected Node()
        {
            // One input port for each field carrying [Input], up the class chain.
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(InputAttribute)))
                    {
                        ports.Add(new NodePort(field.Name, this, true));
                    }
                }
            }
        }

        public NodePort AddDynamicOutput(Type type, ConnectionType connectionType = ConnectionType.Multiple, string fieldName = null)
        {
            // The type and connectionType arguments are not kept here, while xNode stores both on
            // the new port.
            NodePort port = new NodePort(fieldName ?? "dynamicOutput " + ports.Count, this, false);
            ports.Add(port);
            return port;
        }

        public NodePort GetInputPort(string name)
        {
            return ports.Find(p => p.IsInput && p.fieldName == name);
        }

        public NodePort GetOutputPort(string name)
        {
            return ports.Find(p => p.IsOutput && p.fieldName == name);
        }

        public virtual object GetValue(NodePort port)
        {
            // Returns null silently here; xNode's base GetValue also logs a warning that no
            // override is defined.
            return null;
        }

        public virtual void OnCreateConnection(NodePort from, NodePort to)
        {
        }

        public virtual void OnRemoveConnection(NodePort port)
        {
        }
    }
}
