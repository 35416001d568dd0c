/*
 * Transitions checked by polling rather than by event: StateNode asks each one whether its
 * condition holds for the entity, and the generic form casts that entity to T and records T as its
 * entity type in Awake.
 */
using System;
using UnityEngine;

namespace AI.StateSystem
{
    public abstract class ProcessedTransition : Transition
    {
        internal abstract bool CheckCondition(UnityEngine.Object entity);
    }

    public abstract class ProcessedTransition<T> : ProcessedTransition, IHasEntityType where T : UnityEngine.Object
    {
        internal sealed override bool CheckCondition(UnityEngine.Object entity)
        {
            // The as cast yields null when the entity is not a T, so the subclass then gets null.
            return CheckCondition(entity as T);
        }

        private Type cashType;

        public Type EntityType
        {
            get
            {
                return this.cashType;
            }
        }

        protected virtual void Awake()
        {
            this.cashType = typeof(T);
        }

        protected abstract bool CheckCondition(T entity);
    }

}
