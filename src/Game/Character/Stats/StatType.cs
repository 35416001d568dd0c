/*
 * Stats a StatAttribute can carry a value for.
 */
namespace Game.Character.Stats
{
    public enum StatType
    {
        Health,
        Armor,
        Damage,
        Speed
    }
}
