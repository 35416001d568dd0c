/*
 * Kinds of pet skin; each Skin names its kind in its type field.
 */
namespace PetSystem
{
    public enum PetSkinType
    {
        Hat,
        Glasses,
        Collar
    }
}
