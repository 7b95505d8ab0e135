/*
 * Declares buying a quantity of an item by id, returning a bool.
 */
namespace GameEngine.Core
{
    public interface IShopController
    {
        bool BuyItem(string itemId, int quantity);
    }
}
