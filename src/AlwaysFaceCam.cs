using UnityEngine;

public class AlwaysFaceCam : MonoBehaviour {
	public void Update(){
		// The object's forward points opposite the camera's view direction, so it stays parallel
		// to the screen.
		transform.LookAt(
			transform.position + Camera.main.transform.rotation * Vector3.back, // The point to look at
			Camera.main.transform.rotation * Vector3.up // The up direction
		);
	}
}
