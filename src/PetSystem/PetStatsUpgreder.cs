/*
 * Keeps static tables of stat values and upgrade levels for each option, fills them once from the
 * inspector list and the saved levels, and pushes the values into a PetStats asset. Init builds
 * the per-level value lists, reads each saved level through BaseProfile and picks the matching
 * value. Upgrade raises one option by one level, saves it and raises OnStatUpdate. Because the
 * tables and the inited flag are static, the first instance to initialize supplies the value lists
 * for every instance. ClearStats erases the saved levels and resets the tables so that the next
 * Init rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace PetSystem
{
    public class PetStatsUpgreder : MonoBehaviour
    {
        public delegate void OptionHandler(UpgradeOption option, float value);

        public static event OptionHandler OnStatUpdate;

        /// <summary>
        /// Holds each option's stat value at each level, indexed by level; an option missing from
        /// the inspector list gets an empty list.
        /// </summary>
        private static Dictionary<UpgradeOption, List<float>> upgradeValues = new Dictionary<UpgradeOption, List<float>>();
        /// <summary>
        /// Values and Lvls hold each option's current value and level. They are filled by Init, and
        /// any lookup before that throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<UpgradeOption, float> Values = new Dictionary<UpgradeOption, float>();
        private static Dictionary<UpgradeOption, int> Lvls = new Dictionary<UpgradeOption, int>();

        [SerializeField]
        private PetStats pleyerPetStats;
        [Serializable]
        private struct UpgradeOptionsValue
        {
            public UpgradeOption Option;
            public List<float> Values;
            public UpgradeOptionsValue(UpgradeOption option = UpgradeOption.None, params float[] values)
            {
                Option = option;
                Values = new List<float>(values);
            }
        }
        [SerializeField]
        private List<UpgradeOptionsValue> options = new List<UpgradeOptionsValue>();

        private static bool inited = false;

        /// <summary>
        /// None returns 0 without a lookup; any other option must already be present in Values.
        /// </summary>
        public static float GetStat(UpgradeOption option)
        {
            return option == UpgradeOption.None ? 0.0f : Values[option];
        }
        public static int GetLevel(UpgradeOption option)
        {
            return option == UpgradeOption.None ? 0 : Lvls[option];
        }


        /// <summary>
        /// Goes over every enum name, None included, and clears its stored entry. Resetting inited
        /// lets the next Init rebuild the tables.
        /// </summary>
        public static void ClearStats()
        {
            var names = Enum.GetValues(typeof(UpgradeOption));
            foreach (var name in names)
            {
                BaseProfile.ClearValue(name.ToString());
            }

            upgradeValues.Clear();
            Values.Clear();
            Lvls.Clear();

            inited = false;
        }
        /// <summary>
        /// For example, with PetHealth values [100, 120, 150] at level 1, the new level is 2, so
        /// the value becomes 150, which is saved and announced. One more call computes 3, which is
        /// not below the count of 3, so nothing changes.
        /// </summary>
        internal static void Upgrade(UpgradeOption option)
        {
            int lvl = Lvls[option] + 1;

            if (lvl > 0 && lvl < upgradeValues[option].Count)
            {
                Lvls[option] = lvl;
                Values[option] = upgradeValues[option][lvl];

                BaseProfile.StoreValue<int>(Lvls[option], option.ToString());

                if (OnStatUpdate != null)
                    OnStatUpdate.Invoke(option, Values[option]);
            }
        }

        /// <summary>
        /// Uses the same bounds as Upgrade, so it returns true exactly when Upgrade would change
        /// something.
        /// </summary>
        public static bool EnoughLevelForStatUping(UpgradeOption option)
        {
            int lvl = Lvls[option] + 1;
            if (lvl > 0 && lvl < upgradeValues[option].Count)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Calls Init first so the tables exist even if this runs before Awake, then writes each
        /// current value into the asset, which fires that stat's event.
        /// </summary>
        public void UpdateAllStats()
        {
            Init();

            pleyerPetStats.HP = GetStat(UpgradeOption.PetHealth);
            pleyerPetStats.Regeneration = GetStat(UpgradeOption.PetHealthRegeneration);
            pleyerPetStats.AttackDamage = GetStat(UpgradeOption.PetAttackDamage);
            pleyerPetStats.AttackSpeed = GetStat(UpgradeOption.PetAttackSpeed);
            pleyerPetStats.BulletArmor = GetStat(UpgradeOption.PetBulletsDefence);
            pleyerPetStats.EnergyArmor = GetStat(UpgradeOption.PetEnergyDefence);
            pleyerPetStats.ExplosionArmor = GetStat(UpgradeOption.PetExplosionsDefence);
        }

        private void Awake()
        {
            Init();
        }

        private void Init()
        {           
            // The static flag makes later instances skip this block, so their own options lists
            // are ignored.
            if (!inited)
            {
                UpgradeOption option = UpgradeOption.None;
                int level = 0;
                upgradeValues.Clear();
                foreach (var statOptionsValue in options)
                {
                    // Entries for None or for an option already seen are skipped, so the first
                    // listed entry for an option wins.
                    if (statOptionsValue.Option != UpgradeOption.None && !upgradeValues.ContainsKey(statOptionsValue.Option))
                    {
                        upgradeValues.Add(statOptionsValue.Option, new List<float>(statOptionsValue.Values));
                    }
                }

                var names = Enum.GetValues(typeof(UpgradeOption));
                foreach (var name in names)
                {
                    option = (UpgradeOption)name;
                    // Options missing from the inspector list get an empty list, so later lookups
                    // never fail and their value stays 0.
                    if (option != UpgradeOption.None && !upgradeValues.ContainsKey(option))
                    {
                        upgradeValues.Add(option, new List<float>());
                    }
                }
                option = UpgradeOption.None;


                Values.Clear();              
                foreach (var name in names)
                {
                    option = (UpgradeOption)name;
                    if (option != UpgradeOption.None)
                    {
                        // The saved level is looked up under the option's name, with 0 passed as
                        // the fallback.
                        level = BaseProfile.ResolveValue<int>(option.ToString(), 0);

                        Lvls.Add(option, level);

                        // A saved level outside the list, for example 5 for a three-value list,
                        // gives a value of 0 while Lvls still records 5.
                        if (level >= 0 && level < upgradeValues[option].Count)
                        {
                            Values[option] = upgradeValues[option][level];
                        }
                        else
                        {
                            Values[option] = 0.0f;
                        }

                        if (OnStatUpdate != null)
                        {
                            OnStatUpdate(option, Values[option]);
                        }
                    }                   
                }
                inited = true;
            }
        }
    }
}
