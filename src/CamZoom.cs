/*
 * Zooms the camera along its local z axis with the scroll wheel while Alt is not held, keeping
 * local z between -upperLimit and -lowerLimit.
 */
using UnityEngine;

public class CamZoom : MonoBehaviour 
{
	public float speed = 25;
	
    public float upperLimit = 90;
    public float lowerLimit = 0;

    private Vector3 moveDirection = Vector3.zero;
	// Update is called once per frame
	public void Update() 
	{
		if (Input.GetAxis("Alt") == 0 && Input.GetAxis("Mouse ScrollWheel") > 0 && transform.localPosition.z < -lowerLimit ||
			Input.GetAxis("Alt") == 0 && Input.GetAxis("Mouse ScrollWheel") < 0 && transform.localPosition.z > -upperLimit)
		{
			moveDirection = new Vector3(0, 0, Input.GetAxis("Mouse ScrollWheel"));
			
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			transform.position += moveDirection;
			
			// Zeroing x and y keeps the camera on its parent's axis; with the defaults, a z of -95
			// snaps back to -90.
			transform.localPosition = new Vector3(0, 0, Mathf.Clamp(transform.localPosition.z, -upperLimit, -lowerLimit));
		}

	}
}
