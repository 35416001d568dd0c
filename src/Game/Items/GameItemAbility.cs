/*
 * Base for items that grant abilities. Subclasses override Enable and Disable, which do nothing
 * here, to switch their ability on or off.
 */
using Game.Character.CharacterController;
using UnityEngine;

namespace Game.Items
{
    public class GameItemAbility : GameItem
    {
        public GameItemSkin[] RelatedSkins;
        [HideInInspector]
        public bool IsActive;

        public virtual void Enable()
        {
        }

        public virtual void Disable()
        {
        }

        /// <summary>
        /// Any parameters count as a match.
        /// </summary>
        public override bool SameParametrWithOther(object[] parametrs)
        {
            return true;
        }
	}
}
