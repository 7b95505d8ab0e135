/*
 * Tracks one achievement's points against level thresholds, marking each level achieved once
 * points reach it and remembering which levels were paid. A new level clears emitted so
 * AchievementsManager announces it once; Award() then totals and marks the unpaid coin awards.
 */
using UnityEngine;

public class Achievement{
	public string imageHash;
	public string nameHash;
	public string descrHash;

	private int pointsCount = 0;
	private float[] levels;
	private int[] awards;

	private bool[] achieved;
	private bool[] awarded; 

	/// <summary>
	/// True while no newly achieved level awaits announcement; CheckLevels sets it false and the
	/// manager sets it back.
	/// </summary>
	public bool emitted = true;

	public Achievement(float[] _levels, int[] _awards){
		levels = _levels;
		awards = _awards;
		achieved = new bool[_levels.Length];
		awarded = new bool[_levels.Length];
	}

	/// <summary>
	/// Unlike the two-argument constructor, starting points are checked at once, so levels already
	/// reached begin achieved.
	/// </summary>
	public Achievement(float[] _levels, int[] _awards, int _pointsCount){
		levels = _levels;
		awards = _awards;
		achieved = new bool[_levels.Length];
		awarded = new bool[_levels.Length];
		pointsCount = _pointsCount;
		CheckLevels();
	}

	public int points {
		get { return pointsCount; }
		set {
			pointsCount = value;
			CheckLevels();
		}
	}

	public float progress{
		get {
			// Measured against the last threshold: levels {10, 50} with 25 points gives 25 / 50 =
			// 0.5, and anything past 50 clamps to 1.
			return Mathf.Clamp01(pointsCount / levels[levels.Length - 1]);
		}
	}

	public bool needAward {
		get {
			for (int i = 0; i < achieved.Length; i++){
				if (achieved[i] == true && awarded[i] == false){
					return true;
				}
			}
			return false;
		}
	}

	public bool[] needAwardLevels {
		get {
			bool[] achInfo = new bool[achieved.Length];
			for (int i = 0; i < achieved.Length; i++) {
				if (achieved[i] == true && awarded[i] == false) {
					achInfo[i] = true;
				}
			}
			return achInfo;
		}
	}

	/// <summary>
	/// Levels are never un-achieved, so lowering points keeps earlier levels marked.
	/// </summary>
	public void CheckLevels(){
		for (int i = 0; i < levels.Length; i++){
			if (achieved[i] == false && pointsCount >= levels[i]){
				achieved[i] = true;
				emitted = false;
			}
		}
	}

	public void Award(int level){
		if (awarded[level] == false){
			awarded[level] = true;
		}
	}

	public int Award() {
		int coinsToAward = 0;
		for (int i = 0; i < achieved.Length; i++){
			if (achieved[i] == true && awarded[i] == false){
				coinsToAward += awards[i];
				awarded[i] = true;
			}
		}
		return coinsToAward;
	}

	public bool IsAchieved(int level) {
		if (achieved[level] == true) return true;
		return false;
	}
}
