/*
 * Sits on the mine's physical body, relays info and owner to the LandmineObject, and arms it on
 * touching a Ground-tagged object.
 */
using UnityEngine;

public class LandmineObjectHelper : MonoBehaviour {
	
	public LandmineObject landmine;
	
	public void SetProjectileInfo(ProjectileInfo g) {
		landmine.SetProjectileInfo(g);
	}
	
	public void SetOwner(Player newOwner) {
		landmine.SetOwner(newOwner);
	}
	
	void OnCollisionEnter(Collision collisionInfo) {
		
		if(collisionInfo.gameObject.tag == "Ground") {
			Debug.Log("landmine dropped on ground");
			landmine.SetAsDropped();
		}
	}
}
