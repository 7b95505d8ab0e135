/*
 * Abstract base for rewards that hold an integer amount and an optional currency source;
 * subclasses supply receipt, UI prefab name and coin value.
 */
using UnityEngine;

public abstract class BaseReward
{
	protected int _amount;

	public CurrencySource? Source { get; set; }

	public static BaseReward CreateRewardByType(RewardType rewardType, int amount)
	{
		return new CoinsReward(amount);
	}

	public BaseReward()
		: this(0)
	{
	}

	public BaseReward(int amount)
	{
		_amount = amount;
	}

	public abstract void ReceiveReward();

	public int GetAmount()
	{
		return _amount;
	}

	public virtual int GetCoinsValue()
	{
		return 0;
	}

	public abstract string GetUIPrefabName();

	public virtual string GetUIText()
	{
		// An amount of one or less gets no label; an amount of 5 shows as "5".
		if (_amount <= 1)
		{
			return string.Empty;
		}
		return _amount.ToString();
	}
}
