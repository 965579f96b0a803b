using UnityEngine;

public class GrenadeObject : MonoBehaviour {

	public Transform grenadeDamage;
	
	private float lifetime = 0;
	
	public static float delay = 0.1f;
	
	private ProjectileInfo gInfo;
	
	GrenadeType grenadeType;
	Player owner;
	
	public void SetProjectileInfo(ProjectileInfo g) {
		gInfo = g;
	}
	
	public void SetProjectileType(GrenadeType t) {
		grenadeType = t;
	}
	
	public void SetOwner(Player newOwner) {
		owner = newOwner;
	}
	
	// Update is called once per frame
	void Update () {
		if(PauseControl.isPaused) return;
		lifetime += Time.deltaTime;
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{		
		// to prevent immediate detonation on throw
		if(lifetime <= delay) return;
		
		// explode grenade
		Transform gd = Instantiate(grenadeDamage, transform.position, Quaternion.identity) as Transform;
		ExplosionDamage ed = GM.GetComponent<ExplosionDamage>(gd);
		ed.SetProjectileInfo(gInfo);
		ed.SetOwner(owner);
		
		// set info to owner grenade finished
		if(owner != null) {
			owner.OnGrenadeExplode(grenadeType);
		}
		
		// play explode audio
		if(OptionsScreen.IsSoundsAllowed()) {
			// Volume 4 is above the usual 0..1 range of PlayClipAtPoint.
			AudioSource.PlayClipAtPoint(gInfo.explodeSound, transform.position, 4);
		}
		
		// destroy grenade
		SendMessage("OnDestroy", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
