using UnityEngine;

[System.Serializable]
public class EnemyGroup {
	public EnemyType enemyType;
	public int quantity = 1; // number of this enemy to spawn
}

[System.Serializable]
public class Wave {
	public EnemyGroup[] enemyGroup;
}

[System.Serializable]
public class Stage {
	public Wave[] wave;
	public string map = string.Empty;
}

/// <summary>
/// Tracks the current stage across scene loads. A value of -1 means no stage has been chosen yet.
/// </summary>
public class Campaign : MonoBehaviour {

	public Stage[] stage;
	
	private int currentStage = -1;
	private bool toLoadNextStage;
	
	void Awake() {
		DontDestroyOnLoad(this); // use this as container for reading stage numbers/preparation
	}
	
	public void ResetCurrentStage() {
		this.currentStage = -1;
	}
	
	public void SetAtFirstStage() {
		currentStage = 0;
	}
	
	public void SetStage(int idx) { // used by debugger to test final stage quickly
		// Takes a 1-based stage number and stores the index before it, so that LoadNextStage lands
		// on that stage. For example, SetStage(3) stores 2 - 1 = 1.
		this.currentStage = idx - 2; // idx refers to actual stage count, which is -1 to index, and -1 again for LoadNextStage
	}
	
	public bool MoreStages() {
		return currentStage + 1 < stage.Length;
	}
	
	public bool AtFinalStage() {
		return currentStage == stage.Length - 1;
	}
	
	/// <summary>
	/// Only returns the next map name. The index moves forward in OnLevelWasLoaded, once the scene
	/// has actually loaded.
	/// </summary>
	public string LoadNextStage() {
		toLoadNextStage = true;
		return stage[currentStage + 1].map;
	}
	
	public string LoadCurrentStage() {
		return stage[currentStage].map;
	}
	
	public void OnLevelWasLoaded(int levelIdx) {
		// this script is visited every time on level load
		// so this is a good place to increment stages when loading next stage
		if(toLoadNextStage) {
			toLoadNextStage = false;
			currentStage++;
		}
	}
	
	public Wave GetCurrentStageWave(int idx) {
		return stage[currentStage].wave[idx];
	}
	
	public int GetCurrentStageWaveLength() {
		return stage[currentStage].wave.Length;
	}
}
