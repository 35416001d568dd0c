/*
 * Super kick ability item: Enable and Disable switch the SuperKick component under the player
 * together with the visibility of the kick button.
 */
using UnityEngine;
using Game.Character.CharacterController;
using Game.Character;

namespace Game.Items
{
    public class GameItemSuperKick : GameItemAbility
    {
        public GameObject KickButton;

        public override void Enable()
        {
            // Needs a SuperKick somewhere in the player's hierarchy, because
            // GetComponentInChildren returns null when none is found.
            PlayerManager.Instance.Player.GetComponentInChildren<SuperKick>().enabled = true;
            KickButton.SetActive(true);
        }

        public override void Disable()
        {
            PlayerManager.Instance.Player.GetComponentInChildren<SuperKick>().enabled = false;
            KickButton.SetActive(false);
        }
    }
}
