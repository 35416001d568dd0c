using Game.Shop;
using UnityEngine;

namespace Game.Items
{
    /// <summary>
    /// Base of every shop item. Whether it was bought is saved through BaseProfile under a key made
    /// from the item's name, so two items with one name share that record.
    /// </summary>
    public class GameItem : MonoBehaviour
    {
        public delegate void GameItemHandler(GameItem item);

        public event GameItemHandler OnBuyEvent;

        public ShopVariables ShopVariables = new ShopVariables();

        private string BoughtKey
        {
            get
            {
                return "Bought" + name;
            }
        }

        public virtual void Init()
        {
        }

        public virtual bool SameParametrWithOther(object[] parametrs)
        {
            return false;
        }

        public virtual void OnBuy()
        {
            BaseProfile.StoreValue(true, BoughtKey);

            if (OnBuyEvent != null)
                OnBuyEvent(this);
        }

        public virtual bool BoughtAlredy()
        {
            return BaseProfile.ResolveValue(BoughtKey, false);
        }
    }
}
