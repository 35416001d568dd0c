/*
 * Runs a StateMachine for one entity. Start enters the begin node and subscribes its event
 * transitions. Each Update runs the current node's states and then polls its processed
 * transitions. Both paths call TransitionActivate, which moves to the transition's destination in
 * a fixed order: exit, unsubscribe, switch, subscribe, enter.
 */
using UnityEngine;

namespace AI.StateSystem
{
    public class StateMachineBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Object _entity;
        [SerializeField]
        private StateMachine _stateMachine;

        private StateNode _currentState;

        public StateNode CurrentState
        {
            get
            {
                return _currentState;
            }
            private set
            {
                _currentState = value;
            }
        }

        public Object Entity { get { return _entity; } }
        public StateMachine StateMachine { get { return _stateMachine; } }

        void Start()
        {
            // BeginState must be set on the asset before Start, since the next calls use it
            // directly.
            _currentState = _stateMachine.BeginState;

            _currentState.SubscribeTransitions(_entity, TransitionActivate);

            _currentState.OnStateEnter(_entity);
        }

        void Update()
        {
            _currentState.OnStateUpdate(_entity);

            _currentState.ProcessTransitions(_entity, TransitionActivate);
        }

        void TransitionActivate(Transition transition)
        {
            // Transitions that do not belong to the current node are ignored. This covers
            // callbacks from a transition asset shared with a node that is no longer active.
            if (_currentState.Contains(transition))
            {
                _currentState.OnStateExit(_entity);

                // Unsubscribing before the switch keeps the old node's event transitions from
                // firing into the new state.
                _currentState.UnsubscribeTransitions(_entity, TransitionActivate);

                _currentState = transition.DestinationState;

                _currentState.SubscribeTransitions(_entity, TransitionActivate);

                _currentState.OnStateEnter(_entity);
            }
        }

        // Leaves the shared transition assets, so they keep no destroyed behaviour.
        void OnDestroy()
        {
            if (_currentState != null)
            {
                _currentState.UnsubscribeTransitions(_entity, TransitionActivate);
            }
        }
    }
}
