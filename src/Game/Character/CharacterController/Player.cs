using UnityEngine;

namespace Game.Character.CharacterController
{
    public class Player : HitEntity
    {
        public bool UseSuperLandingExplosion;

        /// <summary>
        /// True when a fall impact ends in a superhero landing, false for a plain landing; set by
        /// UpdateOnFallImpact.
        /// </summary>
        public bool SuperheroLandingOnFall { get; private set; }

        /// <summary>
        /// Re-reads useSuperheroLandings from the PlayerManager's AnimationController.
        /// </summary>
        public void UpdateOnFallImpact()
        {
            SuperheroLandingOnFall = PlayerManager.Instance.AnimationController.useSuperheroLandings;
        }
    }
}
