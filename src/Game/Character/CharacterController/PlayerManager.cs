/*
 * Points to the scene's Player and its AnimationController; Awake stores the most recently woken
 * instance in Instance, which Player.UpdateOnFallImpact reads.
 */
using UnityEngine;

namespace Game.Character.CharacterController
{
    public class PlayerManager : MonoBehaviour
    {
        public static PlayerManager Instance { get; private set; }

        public AnimationController AnimationController;
        public Player Player;

        public HitEntity PlayerAsTarget
        {
            get
            {
                return Player;
            }
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
