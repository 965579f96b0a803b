/*
 * Creates one copy of the gameData prefab per run, guarded by a static flag against repeated Awake
 * calls, renamed to drop Instantiate's "(Clone)" suffix.
 */
using UnityEngine;

public class GameDataInitializer : MonoBehaviour {
	
	private static bool initialized = false;
	
	public GameObject gameData;
	
	void Awake() {
		if(!initialized) {
			
			Game.Init();
			
			initialized = true;
			GameObject go = Instantiate(gameData) as GameObject;
			go.name = gameData.name;
			Debug.Log("REsolution :" + Screen.currentResolution.height + " x" +  Screen.currentResolution.width);
		}
	}
}
