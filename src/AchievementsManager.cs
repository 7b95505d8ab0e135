/*
 * Holds achievements by id, adds points to them, and keeps a list of ids with achieved but unpaid
 * levels. When added points reach a new level, the id moves to the list's end and onAchievement
 * fires once; AwardAchievement pays the coins into the game inventory and drops the id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager {
	private List<AchievementId> needAwardAchievements = new List<AchievementId>();
	public Dictionary<AchievementId, Achievement> achievements = new Dictionary<AchievementId, Achievement>();

	public delegate void OnAchievement(Achievement achiev);

	public event OnAchievement onAchievement;

	public AchievementsManager() {
	}

	public void Reset() {
		onAchievement = null;
	}

	/// <summary>
	/// Returns the live list, so callers see later additions and removals.
	/// </summary>
	public List<AchievementId> GetNeedAwardAchievements() {
		return needAwardAchievements;
	}

	public Achievement GetAchievement(AchievementId _achievementId) {
		if (achievements.ContainsKey(_achievementId)) {
			return achievements[_achievementId];
		}
		return null;
	}

	/// <summary>
	/// A duplicate id keeps its existing achievement; the new levels and awards are ignored.
	/// </summary>
	public void AddAchievement(AchievementId _achievementId, float[] _levels, int[] _awards) {
		if (achievements.ContainsKey(_achievementId) == false) {
			achievements.Add(_achievementId, new Achievement(_levels, _awards));
		}
	}

	public void AddPointsToAchievement(AchievementId _achievementId, int _pointsCount) {
		if (achievements.ContainsKey(_achievementId)) {
			Achievement ach = achievements[_achievementId];
			ach.points += _pointsCount;
			// emitted limits the event to once per newly reached level set; removing before adding
			// keeps the id present once, at the end.
			if (ach.needAward && !ach.emitted) {
				if (needAwardAchievements.Contains(_achievementId)) {
					needAwardAchievements.Remove(_achievementId);
				}
				needAwardAchievements.Add(_achievementId);
				ach.emitted = true;

				if (onAchievement != null) {
					onAchievement(ach);
				}
			}
		}
	}

	public void AwardAchievement(AchievementId achievId) {
		if (achievements.ContainsKey(achievId)) {
			int coinsToAward = achievements[achievId].Award();

			Debug.Log(coinsToAward);
			if (coinsToAward > 0) {
				MonoSingleton<GameController>.Instance.Inventory.AddCoins(coinsToAward);
			}

			if (needAwardAchievements.Contains(achievId)) {
				needAwardAchievements.Remove(achievId);
			}
		}
	}
}
