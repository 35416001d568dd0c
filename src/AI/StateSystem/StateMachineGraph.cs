/*
 * Editor graph that links xNode views (StateGraph) to StateNode data held in a StateMachine asset.
 * Awake rebuilds a data-to-view map from the graph's nodes and deletes views that have no data.
 * While enabled, node create and remove events keep that map and the machine's Nodes list in step.
 * BeginGraph uses the same map to translate between the machine's begin node and its view.
 */
using XNode;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AI.StateSystem
{
    public class StateMachineGraph : NodeGraph
    {
        [SerializeField]
        private StateMachine _stateMachine;

        [SerializeField, HideInInspector]
        private List<StateViewPair> StateViewPairs;

        /// <summary>
        /// This map is not serialized. It is rebuilt in Awake and updated by the create and remove
        /// handlers.
        /// </summary>
        private Dictionary<StateNode, StateGraph> StateGraphs = new Dictionary<StateNode, StateGraph>();

        public StateMachine stateMachine
        {
            get
            {
                return _stateMachine;
            }

            set
            {
                if (_stateMachine != value)
                {
                    _stateMachine = value;
                }
            }
        }

        public StateGraph BeginGraph
        {
            get
            {
                if (_stateMachine != null)
                {
                    return GetView(_stateMachine.BeginState);
                }
                else
                {
                    return null;
                }
            }

            set
            {
                if (_stateMachine != null)
                {
                    // GetData returns null for a view not in the map, so assigning such a view
                    // clears BeginState.
                    _stateMachine.BeginState = GetData(value);
                }
                else
                {
                    Debug.Log("StateMachine is Null");
                }
            }
        }

        public StateGraph GetView(StateNode data)
        {
            if (data == null)
            {
                return null;
            }
            if (StateGraphs.ContainsKey(data))
            {
                return StateGraphs[data];
            }
            return null;
        }

        public StateNode GetData(StateGraph view)
        {
            if (view == null)
            {
                return null;
            }
            // Reverse lookup by linear scan over the map, so its cost grows with the number of
            // states.
            foreach (KeyValuePair<StateNode, StateGraph> pair in StateGraphs)
            {
                if (pair.Value == view)
                {
                    return pair.Key;
                }
            }
            return null;
        }

        void Awake()
        {
            StateGraph stateGraphCash = null;
            if (nodes != null)
                foreach (var node in new List<Node>(nodes))
                {
                    stateGraphCash = node as StateGraph;

                    if (stateGraphCash != null)
                    {
                        if (stateGraphCash.data != null)
                        {
                            // Dictionary.Add throws if two views share the same data node.
                            StateGraphs.Add(stateGraphCash.data, stateGraphCash);
                        }
                        else
                        {
                            RemoveNode(stateGraphCash);
                        }
                    }
                }
        }

        void OnEnable()
        {
            // Subscribed here and removed in OnDisable so the handlers are not attached twice.
            this.OnCreateNode += CreateStateNode;
            this.OnRemoveNode += RemoveStateNode;
        }

        void OnDisable()
        {
            this.OnCreateNode -= CreateStateNode;
            this.OnRemoveNode -= RemoveStateNode;
        }

        void CreateStateNode(Node node)
        {
            if (node is StateGraph)
            {
                StateNode data = CreateInstance<StateNode>();
                // stateMachine must be assigned before a node is created in the graph.
                stateMachine.Nodes.Add(data);
                StateGraph view = node as StateGraph;
                if (view != null)
                {
                    view.data = data;
                    StateGraphs.Add(data, view);
                }
            }
        }

        void RemoveStateNode(Node node)
        {
            if (node is StateGraph)
            {
                StateGraph view = node as StateGraph;

                if (view != null)
                {
                    StateNode data = view.data;
                    // The object cast skips Unity's overloaded null test, so a data asset already
                    // destroyed is still removed from the map.
                    if ((object)data != null && StateGraphs.ContainsKey(data))
                    {
                        StateGraphs.Remove(data);
                    }

                    // Unity's null test applies here, so only data that still exists is removed
                    // from the machine's list.
                    if (data != null)
                    {
                        stateMachine.Nodes.Remove(data);
                    }
                }
            }
        }

        [Serializable]
        private struct StateViewPair
        {
            public StateNode Data;
            public StateGraph View;

            public StateViewPair(StateNode data, StateGraph view)
            {
                Data = data;
                View = view;
            }
        }

    }
}
