/*
 * Super landing ability item with two modes picked by SuperLandingExplosion. One mode toggles the
 * player's landing explosion flag, and the other toggles superhero landings on the animation
 * controller.
 */
using Game.Character.CharacterController;
using UnityEngine;

namespace Game.Items
{
    public class GameItemSuperLanding : GameItemAbility
    {
        public bool SuperLandingExplosion;

        public override void Enable()
        {
            if (SuperLandingExplosion)
                PlayerManager.Instance.Player.UseSuperLandingExplosion = true;
            else
            {
                PlayerManager.Instance.AnimationController.useSuperheroLandings = true;
                // Runs after the flag is set, so UpdateOnFallImpact sees the new value. The
                // explosion branch never calls it.
                PlayerManager.Instance.Player.UpdateOnFallImpact();
            }
        }

        public override void Disable()
        {
            if (SuperLandingExplosion)
                PlayerManager.Instance.Player.UseSuperLandingExplosion = false;
            else
            {
                PlayerManager.Instance.AnimationController.useSuperheroLandings = false;
                PlayerManager.Instance.Player.UpdateOnFallImpact();
            }
        }
    }
}
