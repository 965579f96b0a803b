using UnityEngine;

public class ObjectRotator : MonoBehaviour {
	void Update (){
		// 45 degrees per second around Y, whatever the frame rate.
		transform.Rotate(0, 45 * Time.deltaTime, 0); // Add the rotation speed
	}
	
	// Start updating the rotation if the object is visible
	private void OnBecameVisible() {
        enabled = true;
    }
	
	// Stop updating the rotation if the object is invisible
	private void OnBecameInvisible() {
        enabled = false;
    }
}
