using System.Collections.Generic;
using UnityEngine;

namespace PetSystem
{
    /// <summary>
    /// Shows the skins a pet model wears: each direct child named after a worn skin is active and
    /// every other child is hidden. While enabled it wears PetSkinManager.ActiveSkins.
    /// </summary>
    public class PetSkinHelper : MonoBehaviour
    {
        private readonly List<Skin> wornSkins = new List<Skin>();

        private void OnEnable()
        {
            PetSkinManager.OnChangeActiveSkins += WearActiveSkins;
            WearActiveSkins();
        }

        private void OnDisable()
        {
            PetSkinManager.OnChangeActiveSkins -= WearActiveSkins;
        }

        /// <summary>
        /// Wears what the other helper wears.
        /// </summary>
        public void PutOn(PetSkinHelper other)
        {
            Wear(other.wornSkins);
        }

        private void WearActiveSkins()
        {
            Wear(PetSkinManager.ActiveSkins);
        }

        private void Wear(IList<Skin> skins)
        {
            // Copied first, since skins may be this helper's own list.
            List<Skin> newSkins = new List<Skin>(skins);
            wornSkins.Clear();
            wornSkins.AddRange(newSkins);

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                bool worn = false;

                foreach (Skin skin in wornSkins)
                {
                    if (skin.name == child.name)
                    {
                        worn = true;
                        break;
                    }
                }

                child.gameObject.SetActive(worn);
            }
        }
    }
}
