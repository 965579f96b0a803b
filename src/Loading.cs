/*
 * Waits 0.3 seconds after the scene starts, then loads the next scene by name.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	
	IEnumerator Start() {
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("1-NorvovikLogo");
	}
}
