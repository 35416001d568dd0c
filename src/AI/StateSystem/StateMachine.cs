/*
 * Asset that holds a machine's state nodes and the node it starts from. StateMachineBehaviour
 * reads BeginState at Start, and StateMachineGraph adds and removes nodes through Nodes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI.StateSystem
{
    [CreateAssetMenu(fileName = "New State Machine", menuName = "State Machine", order = 60)]
    public sealed class StateMachine : ScriptableObject
    {
        [SerializeField]
        private StateNode _beginState;

        [SerializeField]
        private List<StateNode> _nodes = new List<StateNode>();

        /// <summary>
        /// Returns the stored list itself, so adding or removing through it changes the asset.
        /// </summary>
        public IList<StateNode> Nodes
        {
            get
            {
                return _nodes;
            }
        }

        public StateNode BeginState
        {
            get
            {
                return _beginState;
            }

            set
            {
                _beginState = value;
            }
        }

        public UnityEngine.Object Entity { get; set; }
    }

}
