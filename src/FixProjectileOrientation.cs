using UnityEngine;

public class FixProjectileOrientation : MonoBehaviour {
	
	private Vector3 lastPos;
	
	// Use this for initialization
	void Start () {
		lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dirFlight = transform.position - lastPos;
		// Zero movement would give LookRotation no direction, so the old rotation is kept.
		if (dirFlight != Vector3.zero) { // Only update when the object has actually moved
			Quaternion newRotation = Quaternion.LookRotation(dirFlight);
		    transform.rotation = newRotation;
		}
        lastPos = transform.position;
	}
}
