/*
 * Behaviours that run while their state node is active. StateNode calls enter, update and exit
 * with an untyped entity, and State<T> casts it to the Behaviour type T before handing it to the
 * subclass. State<T> also reports T through EntityType.
 */
using System;
using UnityEngine;

namespace AI.StateSystem
{
    public abstract class State : ScriptableObject {
        internal abstract void OnStateEnter(UnityEngine.Object entity);
        internal abstract void OnStateExit(UnityEngine.Object entity);
        internal abstract void OnStateUpdate(UnityEngine.Object entity);
    }

    public abstract class State<T> : State, IHasEntityType where T: UnityEngine.Behaviour
    {
        internal sealed override void OnStateEnter(UnityEngine.Object entity)
        {
            // A wrong entity type is not rejected here: the as cast passes null to the subclass.
            OnStateEnter(entity as T);
        }

        internal sealed override void OnStateExit(UnityEngine.Object entity)
        {
            OnStateExit(entity as T);
        }

        internal sealed override void OnStateUpdate(UnityEngine.Object entity)
        {
            OnStateUpdate(entity as T);
        }

        /// <summary>
        /// Set only in Awake, so EntityType returns null until the asset has been awakened.
        /// </summary>
        private System.Type CashType;
        public Type EntityType
        {
            get
            {
                return this.CashType;
            }
        }

        protected abstract void OnStateEnter(T entity);
        protected abstract void OnStateExit(T entity);
        protected abstract void OnStateUpdate(T entity);

        protected virtual void Awake()
        {
            this.CashType = typeof(T);
        }
    }
}
