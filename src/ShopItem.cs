/*
 * A ScriptableObject describing a shop item: its key, gift pack name, status, icon location and
 * list of prices. Buy asks the inventory whether the chosen price is affordable. If it is, Buy
 * stores the price and calls the cutscene, popup and tracking hooks in that order. The other hooks
 * and both texts are empty here, for subclasses to override.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ShopItem : ScriptableObject
{
    public enum Status
    {
        Unlocked,
        Locked,
        Bought,
    }

    public string key;

    [Header("Additional rewards")]
    public string giftPackName;

    [Header("Status")]
    public Status serializedStatus;
    /// <summary>
    /// Not serialized, so this status exists only at runtime, unlike serializedStatus.
    /// </summary>
    [System.NonSerialized]
    public Status status;

    [Header("Icon")]
    public string iconPrefabPath;

    [AssetBundle("iconPrefabGUID")]
    public string iconPrefabBundleName;

    [Header("Prices")]
    public List<Price> prices = new List<Price>();

    protected Price m_Price;

    public virtual void ShowCutsene()
    {
    }

    public virtual void ShowPopup()
    {
    }

    public virtual void TrackItem()
    {
    }

    public virtual void Buy(Price price)
    {
        var isEnoughCurrency = MonoSingleton<GameController>.Instance.Inventory.HasCurrencyAmount(price.currencyType, price.value);
        // When the currency is short nothing happens, and m_Price keeps its earlier value.
        if (isEnoughCurrency)
        {
            m_Price = price;
            ShowCutsene();
            ShowPopup();
            TrackItem();
        }
    }

    public virtual void Complete()
    {
    }

    public virtual void Cancel()
    {
    }

    public virtual void BoughtAction()
    {
    }

    public virtual Object GetIconPrefab()
    {
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<Object>(iconPrefabBundleName, iconPrefabPath, true);
    }

    public virtual string LocalizedShopItemDescription => "";

    public virtual string LocalizedBoughtText => "";
}
