/*
 * A serializable pair of a stat type and a value, set by the constructor or the inspector and read
 * through two getters.
 */
using System;
using UnityEngine;

namespace Game.Character.Stats
{
    /// <summary>
    /// One stat bonus: a stat type and its value.
    /// </summary>
    [Serializable]
    public class StatAttribute
    {
        /// <summary>
        /// Private with SerializeField, so the inspector can fill them while code only reads them.
        /// </summary>
        [SerializeField]
        private StatType statType;
        [SerializeField]
        private float value;

        public StatAttribute(StatType statType, float value)
        {
            this.statType = statType;
            this.value = value;
        }

        public StatType StatType
        {
            get
            {
                return statType;
            }
        }

        public float GetStatValue
        {
            get
            {
                return value;
            }
        }
    }
}
