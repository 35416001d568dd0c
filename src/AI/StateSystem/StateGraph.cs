/*
 * Editor node for one state in an xNode graph. It holds the StateNode data, its actions, and two
 * arrays that pair a transition with the name of an output port. Whenever a connection is made or
 * removed, SetupStates reads each named port and stores the StateGraph node at its far end as that
 * entry's destination. GetValue supplies that far-end node when a port's value is read.
 */
using System;
using UnityEngine;
using XNode;

namespace AI.StateSystem
{
    [Node.CreateNodeMenu("New State")]
    [Node.NodeWidth(400)]
    public class StateGraph : Node
    {
        /// <summary>
        /// The enter input takes any number of incoming connections, so many states can lead into
        /// this one.
        /// </summary>
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, connectionType = Node.ConnectionType.Multiple)]
        public Connection enter;

        [System.Serializable]
        public class Connection
        {
        }

        public StateNode data;

        public State[] actions;

        [System.Serializable]
        public class GraphTransition
        {
            public Transition decision;

            public StateGraph desination;

            /// <summary>
            /// Must match the name of an output port on this node; otherwise SetupStates skips the
            /// entry.
            /// </summary>
            public string portName;
        }

        public GraphTransition[] EventTransitions;

        public GraphTransition[] ProcessedTransitions;

        public Color sceneGizmoColor = Color.grey;

        public override void OnCreateConnection(NodePort from, NodePort to)
        {
            base.OnCreateConnection(from, to);

            SetupStates();
        }

        public override void OnRemoveConnection(NodePort port)
        {
            base.OnRemoveConnection(port);
            
            SetupStates();
        }

        void SetupStates()
        {
            // A null array is replaced with an empty one so the loop below can read Length.
            if (EventTransitions == null)
            {
                EventTransitions = new GraphTransition[0];
            }

            for (int i = 0; i < EventTransitions.Length; i++)
            {
                var temp = GetOutputPort(EventTransitions[i].portName);

                // No port with that name: the entry keeps whatever destination it already had.
                if (temp == null)
                    continue;

                if (temp.IsConnected)
                {
                    // GetOutputValue reads the port through this node's GetValue, which returns
                    // the connected StateGraph or null.
                    var cashNode = temp.GetOutputValue() as StateGraph;

                    EventTransitions[i].desination = cashNode != null ? cashNode : null;
                }
                else
                {
                    EventTransitions[i].desination = null;
                }
            }


            if (ProcessedTransitions == null)
            {
                ProcessedTransitions = new GraphTransition[0];
            }

            for (int i = 0; i < ProcessedTransitions.Length; i++)
            {
                var temp = GetOutputPort(ProcessedTransitions[i].portName);

                if (temp == null)
                    continue;

                if (temp.IsConnected)
                {
                    var cashNode = temp.GetOutputValue() as StateGraph;
                    ProcessedTransitions[i].desination = cashNode != null ? cashNode : null;
                }
                else
                {
                    ProcessedTransitions[i].desination = null;
                }
            }
        }

        // Return the correct value of an output port when requested
        public override object GetValue(NodePort port)
        {
            try
            {
                if(port.IsConnected)
                {
                    // Only the first connection counts, so a port wired to several nodes resolves
                    // to one of them.
                    StateGraph res = port.GetConnection(0).node as StateGraph;
                    if (res)
                    {
                        return res;
                    }
                    else
                    {
                        return null;
                    }
                }
            }catch(Exception ex)
            {
                // Errors are logged and fall through to return null, so no destination is set.
                Debug.LogException(ex);
            }

            return null;
        }
    }
}
