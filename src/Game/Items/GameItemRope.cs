/*
 * Rope ability item: Enable and Disable toggle one of two rope flags on the player's animation
 * controller, and UseInFly picks which flag.
 */
using UnityEngine;

namespace Game.Items
{
    public class GameItemRope : GameItemAbility
    {
        public GameObject ShotRopeButton;
        public bool UseInFly;

        public override void Enable()
        {
            // With UseInFly set, only the in-flight flag changes and ShotRopeButton is left alone.
            // Otherwise the ground rope flag and the button's visibility change together, so
            // ShotRopeButton must be assigned in that mode.
            if (UseInFly)
                Game.Character.CharacterController.PlayerManager.Instance.AnimationController.UseRopeWhileFlying = true;
            else
			{
                Game.Character.CharacterController.PlayerManager.Instance.AnimationController.useRope = true;
                ShotRopeButton.SetActive(true);
            }
        }

        public override void Disable()
        {
            if (UseInFly)
                Game.Character.CharacterController.PlayerManager.Instance.AnimationController.UseRopeWhileFlying = false;
            else
			{
                Game.Character.CharacterController.PlayerManager.Instance.AnimationController.useRope = false;
                ShotRopeButton.SetActive(false);
            }
        }
    }
}
