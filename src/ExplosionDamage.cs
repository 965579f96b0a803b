using UnityEngine;

/// <summary>
/// Lives on a spawned explosion object; damages zombies and players entering its trigger, either
/// once with a knockback or continuously until they leave or the explosion nears its end.
/// </summary>
public class ExplosionDamage : MonoBehaviour {
	
	public bool detachChildren = false;
	
	private ProjectileInfo grenadeInfo;
	private Player owner;
	private float maxLifetime = 5;
	private float currentLifetime;
	
	public void SetProjectileInfo(ProjectileInfo g) {
		// Destroys the explosion right away since with no info it would never damage or time out.
		if(g == null) {
			Debug.LogError("grenade info to use is null");
			// too late to init thrown, make sure it stops anyway
			DestroyNow();
			return;
		}
		grenadeInfo = g;
		maxLifetime = grenadeInfo.lifetime;
	}
	
	public void SetOwner(Player newOwner) {
		owner = newOwner;
	}
	

	// Use this for initialization
	void Awake () {
	
	}
	
	void DestroyNow() {
		if(detachChildren) {
			Debug.Log(name+": ExplosionDamage.DestroyNow() stopping emmision of particles");
			// stop all particle emitters
			Component[] pes;
			// particle emitters
			pes = GetComponentsInChildren(typeof(ParticleEmitter));
			foreach(Component pe1 in pes) {
				ParticleEmitter pe = pe1 as ParticleEmitter;
				pe.emit = false;
			}
			// particle animators
			pes = GetComponentsInChildren(typeof(ParticleAnimator));
			foreach(Component pe1 in pes) {
				ParticleAnimator pe = pe1 as ParticleAnimator;
				pe.autodestruct = true;
			}
			// unparent all children
			transform.DetachChildren();
		}
		
		// destroy self
		Destroy(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Only continuous explosions freeze their lifetime during pause; one-shot ones keep timing
		// out.
		if(PauseControl.isPaused && grenadeInfo.continousDamage) return;
		
		currentLifetime += Time.deltaTime;
		if (currentLifetime >= maxLifetime) {
			Debug.Log(name+": current lifetime: "+currentLifetime);
			DestroyNow();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(grenadeInfo == null) {
			Debug.LogError("no grenade info!");
			return;
		}
		
		if(other.tag == "Zombie") {
			// handle explosion on zombie
			if(grenadeInfo.damageToZombie > 0) {
				Zombie z = Zombie.GetZombieScript(other.gameObject);
				if(grenadeInfo.continousDamage) {
					z.DamageZombieContinously(owner, grenadeInfo.damageToZombie, grenadeInfo.damageDelay);
				}
				else {
					Vector3 force = other.transform.position-transform.position;
					force.Normalize();
					force *=900;
					// Knockback is 900 horizontally away from the centre, with y overwritten to a
					// fixed 900 upward.
					force.y = 900;
					z.DamageZombie(owner, grenadeInfo.damageToZombie, other.transform.position, other.transform.rotation, force);
				}
			}
		}
		else if (other.tag == "Player") {
			// handle explosion on player
			if(grenadeInfo.usedDamageToPlayer > 0) {
				Player p = Player.GetPlayerScript(other.gameObject);
				if(grenadeInfo.continousDamage) {
					p.DamageContinously(grenadeInfo.usedDamageToPlayer, grenadeInfo.damageDelay);
				}
				else {
					Vector3 force = other.transform.position-transform.position;
					force.Normalize();
					force *=900;
					force.y = 900;
					p.Damage(grenadeInfo.usedDamageToPlayer, transform.position, force);
				}
			}
		}
	}
	
	void OnTriggerStay(Collider other) {
		if(grenadeInfo == null) {
			Debug.LogError("no grenade info!");
			return;
		}
		
		// only needed for continous damage
		if(!grenadeInfo.continousDamage || PauseControl.isPaused) return;
		
		// grenade explosion is about to last 1 more second
		bool lastDamage = currentLifetime >= grenadeInfo.lifetime-1;
		
		// only do this for the last damage
		if(lastDamage) {
			if(other.tag == "Zombie") {
				// handle explosion on zombie
				if(grenadeInfo.damageToZombie > 0) {
					Zombie z = Zombie.GetZombieScript(other.gameObject);
					z.StopContinousDamage();
				}
			}
			else if (other.tag == "Player") {
				// handle explosion on player
				if(grenadeInfo.usedDamageToPlayer > 0) {
					Player p = Player.GetPlayerScript(other.gameObject);
					p.StopContinousDamage();
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(grenadeInfo == null) {
			Debug.LogError("no grenade info!");
			return;
		}
		
		// only needed for continous damage
		if(!grenadeInfo.continousDamage) return;
		
		if(other.tag == "Zombie") {
			// handle explosion on zombie
			if(grenadeInfo.damageToZombie > 0) {
				Zombie z = Zombie.GetZombieScript(other.gameObject);
				z.StopContinousDamage();
			}
		}
		else if (other.tag == "Player") {
			// handle explosion on player
			if(grenadeInfo.usedDamageToPlayer > 0) {
				Player p = Player.GetPlayerScript(other.gameObject);
				p.StopContinousDamage();
			}
		}
	}
}
