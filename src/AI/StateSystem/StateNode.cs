/*
 * Data for one state: its State behaviours, the event transitions it listens to, and the
 * transitions it polls. StateMachineBehaviour drives it. Enter, update and exit go to each
 * non-null State in list order. Event transitions are subscribed with the entity and callback on
 * entry and unsubscribed on leaving. Processed transitions are polled in order until one holds.
 * Contains reports whether a transition belongs here, which the behaviour uses to ignore
 * transitions from other nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AI.StateSystem
{
    [Serializable]
    public class StateNode : ScriptableObject {
        [SerializeField]
        private List<State> _states = new List<State>();
        [SerializeField]
        private List<EventTransition> _eventTransitions = new List<EventTransition>();
        [SerializeField]
        private List<ProcessedTransition> _processedTransitions = new List<ProcessedTransition>();

        public IList<State> States {
            get {
                return _states;
            }
        }

        public IList<EventTransition> EventTransitions {
            get {
                return _eventTransitions;
            }
        }

        public IList<ProcessedTransition> ProcessedTransitions {
            get {
                return _processedTransitions;
            }
        }

        /// <summary>
        /// Null entries in the list are skipped, and states run in list order.
        /// </summary>
        public void OnStateEnter(UnityEngine.Object entity)
        {
            foreach (State state in _states)
            {
                if (state != null)
                {
                    state.OnStateEnter(entity);
                }
            }
        }

        public void OnStateExit(UnityEngine.Object entity)
        {
            foreach (State state in _states)
            {
                if (state != null)
                {
                    state.OnStateExit(entity);
                }
            }
        }

        public void OnStateUpdate(UnityEngine.Object entity)
        {
            foreach (State state in _states)
            {
                if (state != null)
                {
                    state.OnStateUpdate(entity);
                }
            }
        }

        /// <summary>
        /// Calls transitionActivate with the first transition whose check is true, then stops.
        /// </summary>
        public void ProcessTransitions(UnityEngine.Object entity, TransitionHandler transitionActivate)
        {
            // List order sets priority. For example, if the first and second transitions both
            // hold, only the first is fired.
            foreach (ProcessedTransition processedTransition in _processedTransitions)
            {
                if (processedTransition != null && processedTransition.CheckCondition(entity))
                {
                    transitionActivate(processedTransition);
                    // Returns right away because the callback may already have switched the
                    // machine to another node.
                    return;
                }
            }
        }

        public void SubscribeTransitions(UnityEngine.Object entity, TransitionHandler transitionActivate)
        {
            foreach (EventTransition eventTransition in _eventTransitions)
            {
                if (eventTransition != null)
                {
                    // Each subscription stores the entity with its callback on the transition
                    // asset, so one asset can serve several entities.
                    eventTransition.Subscribe(entity, transitionActivate);
                }
            }
        }

        public void UnsubscribeTransitions(UnityEngine.Object entity, TransitionHandler transitionActivate)
        {
            foreach (EventTransition eventTransition in _eventTransitions)
            {
                if (eventTransition != null)
                {
                    eventTransition.Unsubscribe(entity, transitionActivate);
                }
            }
        }

        public bool Contains(Transition transition)
        {
            // && binds tighter than ||, so the runtime type decides which list is searched; a null
            // transition gives false.
            return 
                transition is ProcessedTransition && _processedTransitions.Contains(transition as ProcessedTransition) || 
                transition is EventTransition && _eventTransitions.Contains(transition as EventTransition);
        }

        /// <summary>
        /// Overloads are picked by the argument's static type, so a value typed as Transition goes
        /// to the general Contains above.
        /// </summary>
        public bool Contains(ProcessedTransition processedTransition)
        {
            return _processedTransitions.Contains(processedTransition);
        }

        public bool Contains(EventTransition eventTransition)
        {
            return _eventTransitions.Contains(eventTransition);
        }

        public bool Contains(State state)
        {
            return _states.Contains(state);
        }

        /// <summary>
        /// Yields event transitions first, then processed ones. Null lists are skipped, but null
        /// entries are yielded as they are.
        /// </summary>
        public IEnumerator<Transition> GetTransitionEnumerator()
        {
            if (_eventTransitions != null)
            {
                foreach (var transition in _eventTransitions)
                {
                    yield return transition;
                }
            }

            if (_processedTransitions != null)
            {
                foreach (var transition in _processedTransitions)
                {
                    yield return transition;
                }
            }
        }
    }
}
