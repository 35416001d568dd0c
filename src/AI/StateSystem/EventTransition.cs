using System;
using System.Collections.Generic;
using UnityEngine;

namespace AI.StateSystem
{
    /// <summary>
    /// Base for transitions that fire on an event instead of being polled each frame; listeners
    /// added here with an entity are called with this transition when that entity raises it.
    /// </summary>
    public abstract class EventTransition : Transition
    {
        private List<KeyValuePair<UnityEngine.Object, TransitionHandler>> TransitionActivateEvents = new List<KeyValuePair<UnityEngine.Object, TransitionHandler>>();

        internal void Subscribe(UnityEngine.Object entity, TransitionHandler transitionActivate)
        {
            this.TransitionActivateEvents.Add(new KeyValuePair<UnityEngine.Object, TransitionHandler>(entity, transitionActivate));
            this.Subscribe(entity);
        }

        internal void Unsubscribe(UnityEngine.Object entity, TransitionHandler transitionActivate)
        {
            this.TransitionActivateEvents.Remove(new KeyValuePair<UnityEngine.Object, TransitionHandler>(entity, transitionActivate));
            this.Unsubscribe(entity);
        }

        protected void TransitionActivate(UnityEngine.Object entity)
        {
            // Copied so listeners that unsubscribe during the call don't change the list being walked.
            foreach (var listener in this.TransitionActivateEvents.ToArray())
            {
                if (listener.Key == entity)
                {
                    listener.Value(this);
                }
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
