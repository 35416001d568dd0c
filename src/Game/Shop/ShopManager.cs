using Game.Character;
using Game.Items;
using UnityEngine;

namespace Game.Shop
{
    public class ShopManager : MonoBehaviour
    {
        public static ShopManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Runs after every Awake, so packs can price themselves from their parts here.
            foreach (GameItem item in GetComponentsInChildren<GameItem>())
            {
                item.Init();
            }
        }

        public bool ItemAvailableForBuy(GameItem item)
        {
            return !item.BoughtAlredy();
        }

        public bool ItemAvailableForEquip(GameItem item)
        {
            return item.BoughtAlredy();
        }

        /// <summary>
        /// With pay, the price comes off Money, or Gems for a gemPrice item. Returns false, buying
        /// nothing, when the item is already bought or the player cannot pay.
        /// </summary>
        public bool Buy(GameItem item, bool pay)
        {
            if (item.BoughtAlredy())
                return false;

            if (pay)
            {
                PlayerInfoType currency = item.ShopVariables.gemPrice ? PlayerInfoType.Gems : PlayerInfoType.Money;
                int funds = PlayerInfoManager.Instance.GetValue(currency);

                if (funds < item.ShopVariables.price)
                    return false;

                PlayerInfoManager.Instance.SetValue(currency, funds - item.ShopVariables.price);
            }

            item.OnBuy();
            return true;
        }
    }
}
