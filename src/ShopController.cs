/*
 * Implements IShopController; BuyItem returns false for any item and quantity.
 */
using GameEngine.Core;

public class ShopController : IShopController
{
	public bool BuyItem(string itemId, int quantity)
	{
		return false;
	}
}
