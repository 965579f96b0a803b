/*
 * Pans the object along its local x and z axes from the Horizontal and Vertical input, at speed
 * units per second.
 */
using UnityEngine;

public class RTSCamMovement : MonoBehaviour 
{
	public float speed = 30;
	
    private Vector3 moveDirection = Vector3.zero;

	// Update is called once per frame
	public void FixedUpdate() 
	{
		moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		moveDirection = transform.TransformDirection(moveDirection);
		moveDirection *= speed;
		transform.position += moveDirection * Time.deltaTime;
	}
}
