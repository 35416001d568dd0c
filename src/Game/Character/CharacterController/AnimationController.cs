using UnityEngine;

namespace Game.Character.CharacterController
{
    /// <summary>
    /// The player's animation switches; the Animator sits on the same GameObject.
    /// </summary>
    public class AnimationController : MonoBehaviour
    {
        public bool EnableClimbWalls;
        public bool UseRopeWhileFlying;
        public bool useRope;
        public bool useSuperheroLandings;

        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Puts the Animator back to its start state.
        /// </summary>
        public void Reset()
        {
            animator.Rebind();
        }
    }
}
