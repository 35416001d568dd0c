/*
 * Keeps static lists of all pet skins and of the active ones, filled in Awake from the
 * ISkinCotainer components under the configured transforms. A container's equip event replaces
 * active skins of the same types with its own, and its unequip event removes its skins. After
 * either event, every skin type left empty gets its default skin and OnChangeActiveSkins fires.
 * The state is static, so the last manager to run Awake defines it for all readers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PetSystem
{
    public class PetSkinManager : MonoBehaviour 
    {
        [SerializeField] Transform[] skinContainers;
        [SerializeField] Transform[] defaultSkinContainer;

        #region params

        /// <summary>
        /// Static, so the lists are shared by every instance; Init refills them from its own
        /// containers.
        /// </summary>
        static List<Skin> _skins = new List<Skin>();
        static List<Skin> _activeSkins = new List<Skin>();
    /// <summary>
    /// Holds one default per PetSkinType, taken from the first skin of that type found under
    /// defaultSkinContainer.
    /// </summary>
    static Dictionary<PetSkinType, Skin> defaultSkins = new Dictionary<PetSkinType, Skin>();


    #endregion

    #region events

    /// <summary>
    /// Raised after Init, Equip and Unequip, but not by Clear.
    /// </summary>
    public static event System.Action OnChangeActiveSkins;

        #endregion

        #region properties

        public static List<Skin> AllSkins {
            get 
            {
                return _skins;
            }
        }

        public static List<Skin> ActiveSkins {
            get 
            {
                return _activeSkins;
            }
        }

        #endregion

        /// <summary>
        /// Empties only the active list. Defaults are not refilled until the next equip, unequip or
        /// Init.
        /// </summary>
        public static void Clear()
        {
            _activeSkins.Clear();
        }

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            ISkinCotainer[] skinCotainers;

            _skins.Clear();
            _activeSkins.Clear();
            defaultSkins.Clear();

            foreach (var skinContainerParent in skinContainers)
            {
                skinCotainers = skinContainerParent.GetComponentsInChildren<ISkinCotainer>();

                foreach (var item in skinCotainers)
                {
                    _skins.AddRange(item.Skins);
                    item.OnEquipEvent += Equip;
                    item.OnUnequipEvent += Unequip;

                    // Containers already activated add their skins to the active list at startup.
                    if (item.IsActivate)
                        _activeSkins.AddRange(item.Skins);
                }
            }

            foreach (var skinContainersDefParent in defaultSkinContainer)
            {
                skinCotainers = skinContainersDefParent.GetComponentsInChildren<ISkinCotainer>();
                foreach (var skinCotainersDef in skinCotainers)
                {
                    foreach (var skin in skinCotainersDef.Skins)
                    {
                        // When a type appears more than once, the first skin seen is kept.
                        if (!defaultSkins.ContainsKey(skin.type))
                            defaultSkins.Add(skin.type, skin);
                    }
                }
            }
            SetEmptyWithDefault();

            if (OnChangeActiveSkins != null)
                OnChangeActiveSkins();
        }

        private void Equip(ISkinCotainer skinCotainer)
        {
            PetSkinType _type;
            foreach (var skin in skinCotainer.Skins)
            {
                // Every active skin of this type, a default included, is removed before the new
                // one is added. For example, equipping Hat Y over the default Hat leaves only Hat
                // Y. The removal loop runs backwards so that RemoveAt skips nothing.
                _type = skin.type;

                //delete skins with that type
                for (int i = ActiveSkins.Count - 1; i >= 0; i--)
                {
                    if (ActiveSkins[i].type == _type)
                        ActiveSkins.RemoveAt(i);
                }

                //add skin
                ActiveSkins.Add(skin);
            }

            SetEmptyWithDefault();

            if (OnChangeActiveSkins != null)
                OnChangeActiveSkins();
        }

        private void Unequip(ISkinCotainer skinCotainer)
        {
            foreach (var skin in skinCotainer.Skins)
            {
                // Only this container's own skins are removed, and the types emptied here are
                // refilled with defaults below.
                if(ActiveSkins.Contains(skin))
                    ActiveSkins.Remove(skin);
            }

            SetEmptyWithDefault();

            if (OnChangeActiveSkins != null)
                OnChangeActiveSkins();

        }

        private void SetEmptyWithDefault()
        {
            // Types already active keep their skin. Each enum type that is missing and has a
            // default gets that default appended, and types without a default stay empty.
            List<PetSkinType> used = new List<PetSkinType>();
            foreach (var item in _activeSkins)
            {
                used.Add(item.type);
            }

            foreach (PetSkinType item in System.Enum.GetValues(typeof(PetSkinType)))
            {
                if (!used.Contains(item) && defaultSkins.ContainsKey(item))
                    ActiveSkins.Add(defaultSkins[item]);
            }
        }
    }
}
