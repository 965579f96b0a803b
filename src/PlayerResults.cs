/*
 * Collects one ResultData per round in a list that survives scene loads and sums them into one
 * reused total on request. Which bonuses enter a round's totalScore depends on the current game
 * mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerResults : MonoBehaviour {
	
	private List<ResultData> results = new List<ResultData>();
	private ResultData totalResult = new ResultData();
	
	// Use this for initialization
	void Awake () {
		// Keeps the collected results across scene loads.
		DontDestroyOnLoad(this);
	}
	
	public void ClearResults() {
		results.Clear();
	}
	
	public void AddResult(ResultData r) {
		results.Add(r);
		Debug.Log("PlayerResults.AddResult() total results now: "+results.Count);
	}
	
	public ResultData ComputeTotalResult() {
		// The same instance is zeroed and refilled on every call, so a total returned earlier
		// changes when this runs again.
		totalResult.timeSpentTotalSec = 0;
		totalResult.timeSpentMin = 0;
		totalResult.timeSpentSec = 0;
		totalResult.killCount = 0;
		totalResult.accuracy = 0;
		totalResult.remainingLife = 0;
		totalResult.itemsPickedUp = 0;
		totalResult.killScore = 0;
		totalResult.accuracyScoreBonus = 0;
		totalResult.remainingLifeScoreBonus = 0;
		totalResult.itemsPickedUpScoreBonus = 0;
		totalResult.timeScoreBonus = 0;
		totalResult.totalScore = 0;
		
		Debug.Log("PlayerResults.ComputeTotalResult() number of results to total: "+results.Count);
		foreach(ResultData r in results) {
			totalResult.timeSpentTotalSec += r.timeSpentTotalSec;
			totalResult.killCount += r.killCount;
			totalResult.accuracy += r.accuracy;
			totalResult.remainingLife += r.remainingLife;
			totalResult.itemsPickedUp += r.itemsPickedUp;
			totalResult.killScore += r.killScore;
			totalResult.accuracyScoreBonus += r.accuracyScoreBonus;
			totalResult.remainingLifeScoreBonus += r.remainingLifeScoreBonus;
			totalResult.itemsPickedUpScoreBonus += r.itemsPickedUpScoreBonus;
			totalResult.timeScoreBonus += r.timeScoreBonus;
			totalResult.totalScore += r.totalScore;
		}
		// Integer division splits seconds, e.g. 125 into 2 and 5. Accuracy and life are averaged,
		// stay zero on an empty list, and life truncates: 50 and 75 give 62.
		totalResult.timeSpentMin = totalResult.timeSpentTotalSec/60;
		totalResult.timeSpentSec = totalResult.timeSpentTotalSec%60;
		if(results.Count > 0) {
			totalResult.accuracy /= results.Count;
			totalResult.accuracy = Mathf.Round(totalResult.accuracy);
			totalResult.remainingLife /= results.Count;
		}
		return totalResult;
	}
}

public class ResultData {
	public int killCount;
	public float accuracy;
	public int remainingLife;
	public int itemsPickedUp;
	
	public int timeSpentTotalSec;
	public int timeSpentMin;
	public int timeSpentSec;
	
	// bonus score computed
	public int killScore;
	public int accuracyScoreBonus;
	public int remainingLifeScoreBonus;
	public int itemsPickedUpScoreBonus;
	public int timeScoreBonus;
	public int totalScore;
	
	public string GetTime() {
		return string.Format("{0:00}", timeSpentMin)+":"+ string.Format("{0:00}", timeSpentSec);
	}
	
	public int ComputeLifeBonus(float HpPercentage) {
		// HpPercentage is multiplied directly, so it must be a fraction: 1000 and 0.75 give 750.
		return (int) (killScore * HpPercentage);
	}
	
	public int ComputeAccuracyBonus() {
		// Accuracy is treated as 0 to 100; e.g. killScore 1000 at 62 gives 620.
		return (int) (killScore * (accuracy/100f));
	}
	
	public int ComputePickUpBonus() {
		return itemsPickedUp * 50;
	}
	
	public int ComputeTimeBonus() {
		return timeSpentTotalSec * 5;
	}
	
	public void ComputeTotalScore(float HpPercentage) {
		accuracyScoreBonus = ComputeAccuracyBonus();
		remainingLifeScoreBonus = ComputeLifeBonus(HpPercentage);
		itemsPickedUpScoreBonus = ComputePickUpBonus();
		timeScoreBonus = ComputeTimeBonus();
		
		// Life and time bonuses are stored in every mode but added only in Assault and Survival
		// respectively.
		totalScore = killScore + accuracyScoreBonus + itemsPickedUpScoreBonus;
		// conditional
		if(Mode.currentGameMode == GameMode.Assault)
			totalScore += remainingLifeScoreBonus;
		if(Mode.currentGameMode == GameMode.Survival)
			totalScore += timeScoreBonus;
	}
}
