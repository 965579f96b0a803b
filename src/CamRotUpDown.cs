/*
 * Tilts the camera up and down with vertical mouse movement while the CamRot axis is held, keeping
 * pitch between lowerLimit and upperLimit. Yaw is re-read from the transform every frame, so any
 * horizontal turn applied elsewhere is kept.
 */
using UnityEngine;

public class CamRotUpDown : MonoBehaviour 
{
	public float speed = 100;
	public float upperLimit = 90;
    public float lowerLimit = 10;
			
	float x = 0;
	float y = 0;
	
	public void Start()
	{
		x = transform.eulerAngles.y;
		y = transform.eulerAngles.x;
	}
    // for pc only
	public void LateUpdate()
	{
		if(Input.GetAxis("CamRot") > 0)
		{	
			x = transform.eulerAngles.y;
			
			y -= Input.GetAxis("Mouse Y") * speed;
			y = ClampAngle(y, lowerLimit, upperLimit);
			
			Quaternion rot = Quaternion.Euler(y, x, 0);
			transform.rotation = rot;
		}
	}
	
	/// <summary>
	/// Wraps once by 360, then clamps; with the default limits a pitch of 95 becomes 90 and 5
	/// becomes 10.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max) 
	{
	    if (angle < -360)
	        angle += 360;
	    if (angle > 360)
	        angle -= 360;
	    return Mathf.Clamp (angle, min, max);
	}
}
