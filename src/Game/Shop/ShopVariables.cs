using System;

namespace Game.Shop
{
    [Serializable]
    public class ShopVariables
    {
        public int price;
        // Priced in Gems instead of Money.
        public bool gemPrice;
    }
}
