using System;

namespace PetSystem
{
    /// <summary>
    /// A pet skin; PetSkinHelper shows it through the child object of the same name.
    /// </summary>
    [Serializable]
    public class Skin
    {
        public PetSkinType type;
        public string name;
    }
}
