using System.Collections.Generic;
using GameEngine.Core;

namespace GameEngine.InventorySystem
{
    /// <summary>
    /// Soft currency balances. Each balance is an EventVariable, so views can follow its changes.
    /// </summary>
    public class Inventory
    {
        public Dictionary<SoftCurrencyType, EventVariable<int>> SoftCurrency { get; } = new Dictionary<SoftCurrencyType, EventVariable<int>>();

        /// <summary>
        /// Starts from the amounts in the saved progress.
        /// </summary>
        public Inventory()
        {
            foreach (var saved in UserDataController.Instance.Progress.SoftCurrency)
            {
                AddSoftCurrency(saved.Type, saved.Amount);
            }
        }

        /// <summary>
        /// Creates the balance at zero on first use; a negative amount takes currency away.
        /// </summary>
        public void AddSoftCurrency(SoftCurrencyType type, int amount)
        {
            if (!SoftCurrency.TryGetValue(type, out var balance))
                SoftCurrency.Add(type, balance = new EventVariable<int>());

            balance.Value += amount;
        }

        public void AddCoins(int amount)
        {
            AddSoftCurrency(SoftCurrencyType.Coins, amount);
        }

        /// <summary>
        /// False for a currency that has no balance yet, whatever the amount asked.
        /// </summary>
        public bool HasCurrencyAmount(SoftCurrencyType type, int amount)
        {
            return SoftCurrency.TryGetValue(type, out var balance) && balance.Value >= amount;
        }

        public int GetCurrencyAmount(SoftCurrencyType type)
        {
            return SoftCurrency.TryGetValue(type, out var balance) ? balance.Value : 0;
        }
    }
}
