/*
 * Draws a blank 100-pixel button in the top-left corner. Pressing it destroys GameData if found
 * and loads the TestBed scene.
 */
using UnityEngine;

public class GoToTestBed : MonoBehaviour {
	public GUISkin guiSkin;

	private void OnGUI(){
		GUI.skin = guiSkin;
		GUI.depth = -10;

		if(GUI.Button(new Rect(0, 0, 100, 100), string.Empty)){
			GameObject gameData = GameObject.Find("GameData");
			if(gameData){
				Destroy(gameData);
			}
			
			Application.LoadLevel("TestBed");
		}
	}
}
