using System;
using UnityEngine;

namespace AI.StateSystem
{
    /// <summary>
    /// Base for transitions that fire on an event instead of being polled each frame; listeners
    /// added here are called with this transition.
    /// </summary>
    public abstract class EventTransition : Transition
    {
        private event TransitionHandler TransitionActivateEvents;

        internal void Subscribe(UnityEngine.Object entity, TransitionHandler transitionActivate)
        {
            this.TransitionActivateEvents += transitionActivate;
            this.Subscribe(entity);
        }

        internal void Unsubscribe(UnityEngine.Object entity, TransitionHandler transitionActivate)
        {
            this.TransitionActivateEvents -= transitionActivate;
            this.Unsubscribe(entity);
        }

        protected void TransitionActivate()
        {
            // Copied to a local so the null check and the call see the same delegate list.
            TransitionHandler evtHandler = this.TransitionActivateEvents;

            if (evtHandler != null)
            {
                evtHandler(this);
            }
        }

        protected abstract void Subscribe(UnityEngine.Object entity);

        protected abstract void Unsubscribe(UnityEngine.Object entity);
    }

    public abstract class EventTransition<T> : EventTransition, IHasEntityType where T : UnityEngine.Object
    {
        protected sealed override void Subscribe(UnityEngine.Object entity)
        {
            // A wrong entity type reaches the typed overload as null rather than throwing.
            Subscribe(entity as T);
        }

        protected sealed override void Unsubscribe(UnityEngine.Object entity)
        {
            Unsubscribe(entity as T);
        }

        private Type cashType;

        public Type EntityType
        {
            get
            {
                return this.cashType;
            }
        }

        /// <summary>
        /// EntityType stays null until Awake runs, so overrides must call base.Awake().
        /// </summary>
        protected virtual void Awake()
        {
            this.cashType = typeof(T);
        }

        protected abstract void Subscribe(T entityn);

        protected abstract void Unsubscribe(T entity);
    }

}
