/*
 * Positions four transforms along a path from index 0, the start, to index 3, the end. Indices 1
 * and 2 move to 32% and 60% of the way in X and Z while keeping their own heights. The target
 * comes from a mouse raycast or is passed in. Beyond range, the path is cut to range along the
 * same direction, and its end is dropped onto the floor by a downward raycast.
 */
using UnityEngine;

public class UtilTrajectory{

	public static void MoveTrajectory(Transform[] trajectoryTransforms, float range, int layerMask)
	{
		Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit floorHit;
		
		// If the ray hits nothing in layerMask, the transforms stay where they were.
		if(Physics.Raycast(camRay, out floorHit, Mathf.Infinity, layerMask))
		{
			MoveTrajectory(trajectoryTransforms, floorHit.point, range, layerMask);
		}
	}
	
	public static void MoveTrajectory(Transform[] trajectoryTransforms, Vector3 pos, float range, int layerMask)
	{
		Vector3 distanceVector = pos - trajectoryTransforms[0].position;

		if(distanceVector.sqrMagnitude <= range * range)
		{
			Vector3 firstFocusPoint = trajectoryTransforms[1].position;

			// Example: start (0,0,0) and target (10,0,5) put point 1 at X 3.2, Z 1.6 and point 2
			// at X 6, Z 3.
			firstFocusPoint.x = trajectoryTransforms[0].position.x + distanceVector.x*0.32f;
			firstFocusPoint.z = trajectoryTransforms[0].position.z + distanceVector.z*0.32f;
			trajectoryTransforms[1].position = firstFocusPoint;

			Vector3 secondFocusPoint = trajectoryTransforms[2].position;
			secondFocusPoint.x = trajectoryTransforms[0].position.x + distanceVector.x*0.6f;
			secondFocusPoint.z = trajectoryTransforms[0].position.z + distanceVector.z*0.6f;
			trajectoryTransforms[2].position = secondFocusPoint;

			trajectoryTransforms[3].position = pos;

		}
		else
		{
			distanceVector.Normalize();

			Vector3 firstFocusPoint = trajectoryTransforms[1].position;
			firstFocusPoint.x = trajectoryTransforms[0].position.x + range*distanceVector.x*0.32f;
			firstFocusPoint.z = trajectoryTransforms[0].position.z + range*distanceVector.z*0.32f;
			trajectoryTransforms[1].position = firstFocusPoint;

			Vector3 secondFocusPoint = trajectoryTransforms[2].position;
			secondFocusPoint.x = trajectoryTransforms[0].position.x + range*distanceVector.x*0.6f;
			secondFocusPoint.z = trajectoryTransforms[0].position.z + range*distanceVector.z*0.6f;
			trajectoryTransforms[2].position = secondFocusPoint;

			float secondFocusPointHeight = trajectoryTransforms[2].position.y;

			Vector3 floorCheckPoint = (distanceVector*range) + trajectoryTransforms[0].position;
			// The downward ray starts this high above the cut end point; if it hits nothing, the
			// end stays at that cut point.
			Vector3 floorCheckPointBeginning = floorCheckPoint + new Vector3(0, secondFocusPointHeight, 0);

			Debug.DrawRay(floorCheckPointBeginning, -Vector3.up * secondFocusPointHeight);
			
			RaycastHit floorHit;
			if(Physics.Raycast(floorCheckPointBeginning, -Vector3.up, out floorHit, Mathf.Infinity, layerMask))
			{
				trajectoryTransforms[3].position = floorHit.point;
			}
			else
			{
				trajectoryTransforms[3].position = floorCheckPoint;
			}
		}
	}
}
