/*
 * Each frame, turns the screen to whichever landscape direction the device reports; any other
 * device orientation leaves the screen as it is.
 */
using UnityEngine;

public class DeviceOrientationSwitcher : MonoBehaviour {

	void Awake(){
		// Skips the GUI layout pass for this component.
		useGUILayout = false;
	}

	void Update ()
	{
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;	
		}
	}
}
