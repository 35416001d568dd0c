/*
 * Base asset for all transitions. It holds the state node the machine switches to when the
 * transition fires, which StateMachineBehaviour reads.
 */
using UnityEngine;

namespace AI.StateSystem
{
    public abstract class Transition : ScriptableObject
    {
        [SerializeField]
        private StateNode _destinationState;

        public StateNode DestinationState
        {
            get
            {
                return _destinationState;
            }
        }
    }
}
