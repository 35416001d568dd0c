using System.Collections.Generic;

namespace PetSystem
{
    /// <summary>
    /// A group of skins equipped and unequipped together.
    /// </summary>
    public interface ISkinCotainer
    {
        IList<Skin> Skins { get; }

        bool IsActivate { get; }

        event SkinContainerHandler OnEquipEvent;

        event SkinContainerHandler OnUnequipEvent;
    }
}
