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
		// Loads from Gui/<resolution>/GlobalMenuAssets once; the instance is kept across scene
		// loads, so later Awakes reuse it.
		if(g == null)
			g = ((GameObject)Instantiate(Resources.Load("Gui/" + resolution + "/GlobalMenuAssets"))).GetComponent<GlobalMenuAssets>();
	}
}
