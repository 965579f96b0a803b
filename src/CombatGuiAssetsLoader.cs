/*
 * Loads the combat GUI prefab for the resolution chosen by Game and keeps its component in a
 * static field.
 */
using UnityEngine;

public class CombatGuiAssetsLoader : MonoBehaviour {
	
	private static CombatGuiAssets c;
	
	public static CombatGuiAssets GetCombatGuiAssets() {
		return c;
	}
	
	void Awake() {
		Game.Init();
		c = (Instantiate(Resources.Load("Gui/" + Game.GetResolutionUsed() + "/CombatGuiAssets")) as GameObject).GetComponent<CombatGuiAssets>();
	}
}
