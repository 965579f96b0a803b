/*
 * Removes its whole game object on wake when Game reports the full version.
 */
using UnityEngine;

public class DestroyIfFull : MonoBehaviour {
	void Awake(){
		if(Game.IsFullVersion()){
			Destroy(gameObject);
		}
	}
}
