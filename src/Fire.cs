/*
 * On release of the Fire1 button, fetches a SplineController through GM and starts its spline
 * following.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
	public Fire () {
		
	}
	
	public void Update () {
		if (Input.GetButtonUp ("Fire1")) {
			SplineController splineController = GM.GetComponent<SplineController>(this);
			splineController.FollowSpline();
		}
	}
}
