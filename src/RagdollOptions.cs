/*
 * Maps a damage type to the ragdoll prefab used for it, falling back to Default when the type is
 * not listed. The lookup table is built lazily on the first query and then cached. The first entry
 * for each damage type wins and later duplicates are ignored. Edits to Options after the first
 * lookup are not seen.
 */
using Game.Character;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "RagdollOptions", menuName = "Ragdoll Options")]
public class RagdollOptions : ScriptableObject
{
    public List<RagdollChanger> Options = new List<RagdollChanger>();

    public Ragdoll Default;

    private Dictionary<Game.Character.CharacterController.DamageType, Ragdoll> ragdolls;

    public Ragdoll GetRagdoll(Game.Character.CharacterController.DamageType hitDamageType)
    {
        Ragdoll result = null;

        if (ragdolls == null)
        {
            InitRagdolls();
        }

        if (ragdolls.ContainsKey(hitDamageType))
        {
            result = ragdolls[hitDamageType];
        }
        else
        {
            result = Default;
        }

        return result;
    }

    private void InitRagdolls()
    {
        ragdolls = new Dictionary<Game.Character.CharacterController.DamageType, Ragdoll>();

        foreach (var changer in Options)
        {
            if (!ragdolls.ContainsKey(changer.HitDamageType))
            {
                ragdolls.Add(changer.HitDamageType, changer.ChangedRagdoll);
            }
        }
    }

    [Serializable]
    public class RagdollChanger
    {
        public Game.Character.CharacterController.DamageType HitDamageType;
        public Ragdoll ChangedRagdoll;
    }
}
