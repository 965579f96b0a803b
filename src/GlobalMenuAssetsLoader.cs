using UnityEngine;

public class GlobalMenuAssetsLoader : MonoBehaviour
{
	private static GlobalMenuAssets g;

	public static GlobalMenuAssets GetGlobalMenuAssets()
	{
		return g;
	}
		
	void Awake()
	{
		Game.Init();
		string resolution = Game.GetResolutionUsed();
		// Loads from Gui/<resolution>/GlobalMenuAssets. Every Awake replaces g with a new
		// instance.
		g = ((GameObject)Instantiate(Resources.Load("Gui/" + resolution + "/GlobalMenuAssets"))).GetComponent<GlobalMenuAssets>();
	}
}
