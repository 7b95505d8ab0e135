/*
 * Keeps the boosters applied to the player and runs them every frame, as a game assistant that
 * registers itself with GameController when constructed. On Start it restores saved boosters from
 * progress. A booster is created on first use or retargeted to the current player, reported back
 * as save data while active, retargeted again after a level loads, and dropped on Reset unless it
 * is marked Persist.
 */
using System;
using System.Collections.Generic;
using GameEngine.Core;
using UnityEngine;

public class BoostManager : IGameAssistant
{
	/// <summary>
	/// Holds at most one Booster per BoosterId, because AddBooster looks one up by Id before
	/// creating a new one.
	/// </summary>
	private List<Booster> _activeBoosters = new List<Booster>();
	
	public BoostManager()
	{
		MonoSingleton<GameController>.Instance.AddGameAssistant(this);
	}

	/// <summary>
	/// Returns false and changes nothing when there is no player. A new booster starts at amount 0,
	/// so adding 1 gives exactly 1. An existing booster is retargeted first and then grows, so 2
	/// plus 1 gives 3. Use runs in both cases.
	/// </summary>
	public bool AddBooster(BoosterId boosterId, int amount = 1)
	{
		Booster booster = _activeBoosters.Find(x => x.Id == boosterId);
		MoreMountains.CorgiEngine.Character player = MonoSingleton<GameController>.Instance.GetPlayer();

		if (player == null)
		{
			Debug.LogError("AddBooster player not found!");
			return false;
		}

		if (booster == null)
			_activeBoosters.Add(booster = Booster.CreateBooster(boosterId, 0, player));
		else
			booster.RefreshTarget(player);

		booster.Amount += amount;
		booster.Use();
		return true;
	}
	
	public List<ProgressData.BoosterData> GetActiveBoostersData()
	{
		List<ProgressData.BoosterData> data = new List<ProgressData.BoosterData>();

		foreach (Booster booster in _activeBoosters)
		{
			if (booster.IsActive)
				data.Add(new ProgressData.BoosterData()
				{
					BoosterId = booster.Id,
					Amount = booster.Amount
				});
		}

		return data;
	}

	/// <summary>
	/// The list is cleared before saved entries are replayed through AddBooster, so each saved
	/// amount lands on a fresh booster and Use runs again for it.
	/// </summary>
	private void SetActiveBoostersData(List<ProgressData.BoosterData> data)
	{
		_activeBoosters.Clear();

		foreach (ProgressData.BoosterData boosterData in data)
		{
			AddBooster(boosterData.BoosterId, boosterData.Amount);
		}
	}

	public void ReapplyBoosters()
	{
		if (MonoSingleton<GameController>.Instance.GetPlayer() == null)
			return;

		// Each booster keeps its amount, time left and levels, and moves them to the new player.
		foreach (Booster booster in _activeBoosters)
		{
			booster.RefreshTarget(MonoSingleton<GameController>.Instance.GetPlayer());
		}
	}

	public void Release()
	{
		_activeBoosters.Clear();
	}

	public void Reset()
	{
		// Walks backward so that RemoveAt does not shift items that are still to be checked.
		for (int i = _activeBoosters.Count - 1; i >= 0; i--)
		{
			if (!_activeBoosters[i].Persist)
				_activeBoosters.RemoveAt(i);
		}
	}

	public void Start()
	{
		if (UserDataController.Instance.IsReady)
			SetActiveBoostersData(UserDataController.Instance.Progress.ActiveBoosters);
	}

	public void Update()
	{
		for (int i = 0; i < _activeBoosters.Count; i++)
		{
			_activeBoosters[i].Update();
		}
	}
}
