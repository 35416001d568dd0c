/*
 * Called with the skin container that was equipped or unequipped.
 */
namespace PetSystem
{
    public delegate void SkinContainerHandler(ISkinCotainer skinCotainer);
}
