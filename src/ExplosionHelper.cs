/*
 * Relays projectile info and owner to a linked ExplosionDamage and destroys its own GameObject
 * once the projectile's lifetime has passed.
 */
using UnityEngine;

public class ExplosionHelper : MonoBehaviour {
	
	public ExplosionDamage ed;
	public bool detachChildren = false;
	
	public void SetProjectileInfo(ProjectileInfo g) {
		ed.SetProjectileInfo(g);
		// Invoke looks DestroyNow up by name, so renaming that method silently cancels the timed
		// destruction.
		Invoke("DestroyNow", g.lifetime);
	}
	
	public void SetOwner(Player newOwner) {
		ed.SetOwner(newOwner);
	}
	

	// Use this for initialization
	void Awake () {
	
	}
	
	void DestroyNow() {
		// Detached children keep their particles alive to fade out and self-destruct.
		if(detachChildren) {
			Debug.Log(name+": ExplosionHelper.DestroyNow() stopping emmision of particles");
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
}
