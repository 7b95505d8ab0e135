/*
 * Keeps a text showing the coin amount of the game inventory. Awake assigns the inventory as
 * Origin. OnOriginSet makes sure a Coins entry exists, subscribes to its value changes and shows
 * the current amount. OnDestroy unsubscribes.
 */
using TMPro;
using UnityEngine;

public class HUD_CoinsPanel : UIObject<GameEngine.InventorySystem.Inventory>
{
    [SerializeField]
    private TMP_Text _quantityText;

    void Awake()
    {
        Origin = MonoSingleton<GameController>.Instance.Inventory;
    }

    protected override void OnOriginSet()
    {
        base.OnOriginSet();

        if (!Origin.HasCurrencyAmount(SoftCurrencyType.Coins, 0))
        {
            Origin.AddSoftCurrency(SoftCurrencyType.Coins, 0);
        }

        // The handler receives the new and the previous amount; only the new one is shown.
        Origin.SoftCurrency[SoftCurrencyType.Coins].OnValueChange += ChangeQuantity;
        _quantityText.text = Origin.GetCurrencyAmount(SoftCurrencyType.Coins).ToString();
    }

    void OnDestroy()
    {
        Origin.SoftCurrency[SoftCurrencyType.Coins].OnValueChange -= ChangeQuantity;
    }

    private void ChangeQuantity(int curr, int prev)
    {
        _quantityText.text = curr.ToString();
    }
}
