/*
 * In Awake, creates the MainMenuAssets prefab for the current resolution and keeps it in a static
 * field so screens can fetch it in Start.
 */
using UnityEngine;

public class MainMenuAssetsLoader : MonoBehaviour {
	private void Awake() {
		Game.Init();
		m = ((GameObject) Instantiate(Resources.Load("Gui/" + Game.GetResolutionUsed() + "/MainMenuAssets"))).GetComponent<MainMenuAssets>();
	}
	public static MainMenuAssets GetMainMenuAssets() {
		return m;
	}
	private static MainMenuAssets m;
}
