/*
 * Builds rewards from a JSON array of entries that have "id" and "amount" fields, and can receive
 * all of them or return the first coin reward.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

public class RewardsList
{
	public List<BaseReward> Rewards;

	public RewardsList(JSONArray rewardsJSON)
	{
		Rewards = new List<BaseReward>();
		for (int i = 0; i < rewardsJSON.Count; i++)
		{
			// Enum.Parse throws on an unknown id and int.Parse throws on a non-numeric amount, so
			// one bad entry aborts the whole constructor.
			RewardType rewardType = (RewardType)System.Enum.Parse(typeof(RewardType), rewardsJSON[i]["id"], ignoreCase: true);
			int amount = int.Parse(rewardsJSON[i]["amount"]);
			Rewards.Add(BaseReward.CreateRewardByType(rewardType, amount));
		}
	}

	public void ReceiveAllRewards(bool purchased = false)
	{
		Rewards.ForEach(delegate(BaseReward x)
		{
			x.ReceiveReward();
		});
	}

	public CoinsReward GetCoinsReward()
	{
		return Rewards.FirstOrDefault((BaseReward x) => x is CoinsReward) as CoinsReward;
	}
}
