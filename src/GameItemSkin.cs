/*
 * Skin shop item listing the slots it occupies, its related abilities and the stat attributes that
 * packs sum up.
 */
using UnityEngine;
using Game.Items;
using Game.Character.Stats;

public class GameItemSkin : GameItem
{
    [Space(10)]
    public SkinSlot[] OccupiedSlots;
    public GameItemAbility[] RelatedAbilitys;

    public StatAttribute[] StatAttributes;
}
