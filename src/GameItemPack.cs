/*
 * Shop item that bundles other items. Its stat attributes are the per-type sums of its parts'
 * attributes, nested packs included, built once and then cached. With _autoPrice on, Init sets the
 * price to the sum of the parts the player does not own in the same currency, and it subscribes to
 * each part's buy event. Buying a part later therefore lowers the pack price by that part's price.
 * Buying the pack itself buys every part through ShopManager.
 */
using Game.Character.Stats;
using Game.Items;
using Game.Shop;
using System.Collections.Generic;
using UnityEngine;

public class GameItemPack : GameItem
{
    public GameItem[] PackedItems;
    [SerializeField] private bool _autoPrice = true;

    private List<StatAttribute> _statAttributes;
    public IList<StatAttribute> StatAttributes
    {
        get
        {
            // Built on first access only, so later changes to PackedItems are not reflected.
            if (_statAttributes == null)
            {
                _statAttributes = new List<StatAttribute>();
                if (PackedItems != null)
                {
                    IList<StatAttribute> statAttributes = null;

                    foreach (var gameItem in PackedItems)
                    {
                        if (gameItem != null)
                        {
                            statAttributes = null;

                            // Only skins and packs contribute and other item types are skipped. A
                            // nested pack's getter recurses into its own parts.
                            if (gameItem is GameItemSkin) statAttributes = (gameItem as GameItemSkin).StatAttributes;
                            if (gameItem is GameItemPack) statAttributes = (gameItem as GameItemPack).StatAttributes;

                            if (statAttributes != null)
                            {
                                foreach (var attr in statAttributes)
                                {
                                    bool contains = false;
                                    for (int i = 0; i < _statAttributes.Count; i++)
                                    {
                                        var el = _statAttributes[i];
                                        if (el.StatType == attr.StatType)
                                        {
                                            StatAttribute statAttribute;
                                            var bbb = _statAttributes[i];
                                            // A matching type is replaced by a new attribute
                                            // holding the summed value, and it moves to the end.
                                            // For example, Health 10 followed by Health 5 and
                                            // Armor 3 yields Health 15, Armor 3.
                                            statAttribute = new StatAttribute(bbb.StatType, _statAttributes[i].GetStatValue + attr.GetStatValue);
                                            _statAttributes.RemoveAt(i);
                                            _statAttributes.Add(statAttribute);
                                            contains = true;
                                            break;
                                        }
                                    }
                                    if (!contains)
                                        _statAttributes.Add(attr);
                                }
                            }
                        }
                    }
                }
            }

            return _statAttributes;
        }
    }

    public override void Init()
    {
        base.Init();

        if(_autoPrice)
        {
            int price = 0;
            if (PackedItems != null)
            {
                foreach (var item in PackedItems)
                {
                    if (item != null)
                    {
                        item.OnBuyEvent += BuyPartHandler;

                        // Owned means no longer buyable but still equippable. The & operator
                        // evaluates both shop calls.
                        bool isEquipped = !ShopManager.Instance.ItemAvailableForBuy(item) & ShopManager.Instance.ItemAvailableForEquip(item);
                        // Example: unowned parts at 100 and 200, plus an owned one at 50, all in
                        // the same currency, give a pack price of 300.
                        if (!isEquipped && item.ShopVariables.gemPrice == ShopVariables.gemPrice)
                            price += item.ShopVariables.price;
                    }
                }
            }
            ShopVariables.price = price;
        }
    }

    public override bool SameParametrWithOther(object[] parametrs)
    {
        return PackedItems == (GameItem[]) parametrs[0];
    }

    public override void OnBuy()
    {
        base.OnBuy();
        // After the pack's own purchase, each part goes through ShopManager.Buy separately with
        // false as the second argument.
        foreach (var item in PackedItems)
            ShopManager.Instance.Buy(item, false);
    }

    public override bool BoughtAlredy()
    {
        for (int i = 0; i < PackedItems.Length; i++)
        {
            // True only if every part reports bought, so an empty array counts as bought.
            if (PackedItems[i].BoughtAlredy() == false)
                return false;
        }
        return true;
    }

    private void BuyPartHandler(GameItem gameItem)
    {
        bool bought = false;

        if (PackedItems != null)
        {
            foreach (var i in PackedItems)
            {
                if (i == gameItem)
                {
                    bought = true;
                    break;
                }
            }

            // Only parts of this pack in the same currency reduce the price. For example, 300
            // becomes 200 after the 100 part is bought.
            if(bought == true && gameItem.ShopVariables.gemPrice == ShopVariables.gemPrice)
                ShopVariables.price -= gameItem.ShopVariables.price;
        }
    }


}
