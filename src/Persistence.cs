/*
 * Keeps this component's GameObject alive across scene loads once Awake runs.
 */
using UnityEngine;

public class Persistence:MonoBehaviour{
	void Awake(){
		DontDestroyOnLoad(this);
	}
}
