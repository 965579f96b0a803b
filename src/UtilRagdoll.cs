/*
 * Switches every Rigidbody on a GameObject and its children between frozen (kinematic, no gravity)
 * and simulated with gravity; Enable also applies the same force to each body.
 */
using UnityEngine;

static class UtilRagdoll{
	public static bool Disable(GameObject o){
		bool returnValue = false;

		Component[] rigidbodies = o.GetComponentsInChildren(typeof(Rigidbody));
		
		foreach(Component comp in rigidbodies){
			returnValue = true;

			Rigidbody rb = comp as Rigidbody;
			rb.isKinematic = true;
			rb.useGravity = false;
		}

		// True only when at least one Rigidbody was found.
		return returnValue;
	}

	public static void Enable(GameObject o, Vector3 explodeForce){
		Component[] rigidbodies = o.GetComponentsInChildren(typeof(Rigidbody));
		
		foreach(Component comp in rigidbodies){
			Rigidbody rb = comp as Rigidbody;
			rb.isKinematic = false;
			rb.useGravity = true;
			rb.AddForce(explodeForce);
		}
	}
}
