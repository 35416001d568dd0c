/*
 * The player values PlayerInfoManager keeps, each saved under its own name.
 */
namespace Game.Character
{
    public enum PlayerInfoType
    {
        Money,
        Gems,
        UpgradePoints
    }
}
