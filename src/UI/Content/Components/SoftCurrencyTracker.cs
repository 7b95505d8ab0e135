/*
 * Shows one soft currency amount from the game inventory. The amount is written once when the
 * inventory is set and again on every value change.
 */
using GameEngine.InventorySystem;
using TMPro;
using UnityEngine;

namespace UI.Content.Components
{
    public class SoftCurrencyTracker : UIObject<Inventory>
    {
        public TMP_Text AmountText;
        public SoftCurrencyType CurrencyType;

        private void Awake()
        {
            Origin = GameController.Instance.Inventory;
        }

        protected override void OnOriginSet()
        {
            base.OnOriginSet();

            if (!Origin.HasCurrencyAmount(CurrencyType, 0))
            {
                // Adds the currency with zero when HasCurrencyAmount reports it missing, before
                // SoftCurrency is indexed by this type below.
                Origin.AddSoftCurrency(CurrencyType, 0);
            }

            // Subscribes each time Origin is set; unsubscribes when destroyed.
            Origin.SoftCurrency[CurrencyType].OnValueChange += RefreshAmount;
            AmountText.text = Origin.GetCurrencyAmount(CurrencyType).ToString();
        }

        private void OnDestroy()
        {
            Origin.SoftCurrency[CurrencyType].OnValueChange -= RefreshAmount;
        }

        private void RefreshAmount(int curr, int prev)
        {
            // Only the new value is shown; the previous one is not used.
            AmountText.text = curr.ToString();
        }
    }
}
