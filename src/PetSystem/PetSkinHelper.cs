using System.Collections.Generic;
using UnityEngine;

namespace PetSystem
{
    /// <summary>
    /// Shows the skins a pet model wears: each direct child named after a worn skin is active and
    /// each child named after another skin (PetSkinManager.AllSkins, or one it wore) is hidden; other children,
    /// such as a ragdoll's bones, are left alone. While enabled it wears PetSkinManager.ActiveSkins.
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
            List<Skin> oldSkins = new List<Skin>(wornSkins);
            wornSkins.Clear();
            wornSkins.AddRange(newSkins);

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);

                if (IsNamedIn(wornSkins, child.name))
                {
                    child.gameObject.SetActive(true);
                }
                else if (IsNamedIn(PetSkinManager.AllSkins, child.name) || IsNamedIn(oldSkins, child.name))
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        private static bool IsNamedIn(IList<Skin> skins, string name)
        {
            foreach (Skin skin in skins)
            {
                if (skin.name == name)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
