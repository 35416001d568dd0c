/*
 * Holds a serialized list of skins and an equipped flag; Equip and Unequip flip the flag and then
 * raise the matching event with this container.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PetSystem
{
    /// <summary>
    /// The skins a shop button equips; isActivate marks it equipped from the start.
    /// </summary>
    public class PetSkinContainer : MonoBehaviour, ISkinCotainer
    {
        [SerializeField]
        private Skin[] skins = new Skin[0];
        [SerializeField]
        private bool isActivate;

        public event SkinContainerHandler OnEquipEvent;
        public event SkinContainerHandler OnUnequipEvent;

        public IList<Skin> Skins
        {
            get
            {
                // The array itself as IList: items can be replaced, but Add or Remove throws.
                return skins;
            }
        }

        public bool IsActivate
        {
            get
            {
                return isActivate;
            }
        }

        public void Equip()
        {
            // Set before the event, so handlers reading IsActivate see the new state.
            isActivate = true;

            if (OnEquipEvent != null)
                OnEquipEvent(this);
        }

        public void Unequip()
        {
            isActivate = false;

            if (OnUnequipEvent != null)
                OnUnequipEvent(this);
        }
    }
}
