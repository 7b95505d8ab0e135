
/// <summary>
/// A reward whose coin value equals its stored amount and whose UI prefab is named "coins".
/// </summary>
public class CoinsReward : BaseReward
{
	public CoinsReward(int amount, CurrencySource? source = null)
		: base(amount)
	{
		base.Source = source;
	}

	public override void ReceiveReward()
	{
	}

	public override string GetUIPrefabName()
	{
		return "coins";
	}

	public override int GetCoinsValue()
	{
		return _amount;
	}
}
