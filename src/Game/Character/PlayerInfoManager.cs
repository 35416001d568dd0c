/*
 * Keeps the player's Money, Gems and UpgradePoints and tells listeners when one is set. SetValue
 * saves first and then calls the combined handler stored for that type, so a handler reading
 * GetValue sees the new value. Awake must run before the static Instance or UpgradePoints is used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Character
{
    /// <summary>
    /// The player's value of each PlayerInfoType, saved through BaseProfile under the type's name.
    /// </summary>
    public class PlayerInfoManager : MonoBehaviour
    {
        public delegate void ValueChangedHandler(int value);

        public static PlayerInfoManager Instance { get; private set; }

        /// <summary>
        /// One combined delegate per type; a missing key or a null entry means no listeners.
        /// </summary>
        private readonly Dictionary<PlayerInfoType, ValueChangedHandler> valueChangedHandlers = new Dictionary<PlayerInfoType, ValueChangedHandler>();

        /// <summary>
        /// Goes through Instance, so setting it raises the UpgradePoints handlers.
        /// </summary>
        public static int UpgradePoints
        {
            get
            {
                return Instance.GetValue(PlayerInfoType.UpgradePoints);
            }
            set
            {
                Instance.SetValue(PlayerInfoType.UpgradePoints, value);
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        public int GetValue(PlayerInfoType type)
        {
            // An unsaved type reads as 0.
            return BaseProfile.ResolveValue(type.ToString(), 0);
        }

        /// <summary>
        /// Saves the value, then calls the type's handlers with it.
        /// </summary>
        public void SetValue(PlayerInfoType type, int value)
        {
            BaseProfile.StoreValue(value, type.ToString());

            ValueChangedHandler handler;
            if (valueChangedHandlers.TryGetValue(type, out handler) && handler != null)
                handler(value);
        }

        public void AddOnValueChangedEvent(PlayerInfoType type, ValueChangedHandler handler)
        {
            ValueChangedHandler current;
            valueChangedHandlers.TryGetValue(type, out current);
            // TryGetValue leaves current null for a new type, and null plus handler is just
            // handler.
            valueChangedHandlers[type] = current + handler;
        }

        public void RemoveOnValueChangedEvent(PlayerInfoType type, ValueChangedHandler handler)
        {
            ValueChangedHandler current;
            // Removing the last handler leaves a null entry, which the null check in SetValue
            // skips.
            if (valueChangedHandlers.TryGetValue(type, out current))
                valueChangedHandlers[type] = current - handler;
        }
    }
}
