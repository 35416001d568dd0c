/*
 * Slots on the body, from head to legs.
 */
namespace Game.Items
{
    public enum SkinSlot
    {
        Head,
        Face,
        Body,
        Legs
    }
}
