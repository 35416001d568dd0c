/*
 * Upgrade panels; UpgradeManager uses each value as an index into its backgrounds.
 */
namespace Game.Character.Stats
{
    public enum PanelsList
    {
        Player,
        Pet,
        Vehicle
    }
}
