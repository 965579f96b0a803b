using UnityEngine;

public class CamRotLeftRight : MonoBehaviour 
{
	public float speed = 100;
	
	public void Update ()
	{
        // for pc only
		if(Input.GetAxis("CamRot") > 0)
		{
			//use mouse X to rotate along Y
			Vector3 mouse = new Vector3(0, Input.GetAxis("Mouse X"), 0);
			
			// Mouse X turns the camera about the vertical axis only while the CamRot axis is held.
			transform.Rotate(mouse * speed);
		}
	}
}
