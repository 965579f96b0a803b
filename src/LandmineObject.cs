/*
 * Explodes the mine when something enters its trigger after it is marked dropped: spawns the
 * damage object with the info and owner, tells the owner, plays the sound, then destroys the
 * parent object.
 */
using UnityEngine;

public class LandmineObject : MonoBehaviour {
	
	public Transform grenadeDamage;
	private bool isDropped = false;
	
	private ProjectileInfo gInfo;
	
	Player owner;
	
	public void SetAsDropped() {
		isDropped = true;
	}
	
	public void SetProjectileInfo(ProjectileInfo g) {
		gInfo = g;
	}
	
	public void SetOwner(Player newOwner) {
		owner = newOwner;
	}
	
	void OnTriggerEnter(Collider other) {
		if(gInfo == null) {
			Debug.LogError("LandMineObject: no Grenade info");
			return;
		}
		
		// Until SetAsDropped runs, triggers are ignored, so a mine still falling cannot go off.
		if(isDropped) {
			// create explosion object
			Transform gd = Instantiate(grenadeDamage, transform.position, Quaternion.identity) as Transform;
			ExplosionDamage ed = GM.GetComponent<ExplosionDamage>(gd);
			ed.SetProjectileInfo(gInfo);
			ed.SetOwner(owner);
			
			if(owner != null) {
				owner.OnGrenadeExplode(GrenadeType.Landmine);
			}
			
			// play explode audio
			if(OptionsScreen.IsSoundsAllowed()) {
				AudioSource.PlayClipAtPoint(gInfo.explodeSound, transform.position, 4);
			}
			
			// destroy self
			Destroy(transform.parent.gameObject);
		}
	}
}
