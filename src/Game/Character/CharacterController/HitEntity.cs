using UnityEngine;

namespace Game.Character.CharacterController
{
    /// <summary>
    /// Something that can be hit and die.
    /// </summary>
    public class HitEntity : MonoBehaviour
    {
        public delegate void HitEntityHandler(HitEntity entity);

        public event HitEntityHandler OnDie;

        public bool IsDead { get; private set; }

        public void Die()
        {
            IsDead = true;

            if (OnDie != null)
                OnDie(this);
        }

        /// <summary>
        /// Brings a dead entity back to life.
        /// </summary>
        public void Resurrect()
        {
            IsDead = false;
        }
    }
}
