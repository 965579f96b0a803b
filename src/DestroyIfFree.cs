/*
 * Removes its whole game object on wake when Game reports the free version.
 */
using UnityEngine;

public class DestroyIfFree : MonoBehaviour {
	void Awake(){
		if(Game.IsFreeVersion()){
			Destroy(gameObject);
		}
	}
}
