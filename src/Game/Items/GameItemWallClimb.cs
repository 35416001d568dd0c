/*
 * Wall climb ability item that toggles the climb flag on the animation controller.
 */
using Game.Character.CharacterController;
using UnityEngine;

namespace Game.Items
{
    public class GameItemWallClimb : GameItemAbility
    {
        public override void Enable()
        {
            PlayerManager.Instance.AnimationController.EnableClimbWalls = true;
        }

        public override void Disable()
        {
            PlayerManager.Instance.AnimationController.EnableClimbWalls = false;
            // Disable also resets the animation controller, which Enable does not do.
            PlayerManager.Instance.AnimationController.Reset();
        }
    }
}
