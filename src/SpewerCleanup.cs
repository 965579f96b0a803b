using UnityEngine;

/// <summary>
/// Stops the particle effects of a Spewer and removes its mesh when it is destroyed.
/// </summary>
public class SpewerCleanup : MonoBehaviour
{
	public GameObject spewerMesh;
	
	// Destroy particle effects associated with it before it dies
	public void OnDestroy()
	{
		Debug.Log(name + ": SpewerCleanup.OnDestroy() stopping emmision of particles");
		Component[] components = GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (ParticleEmitter p in components)
		{
			// Stops new particles while existing ones play out.
			p.emit = false;
		}
		
		components = GetComponentsInChildren(typeof(ParticleAnimator));
		foreach (ParticleAnimator p in components)
		{
			// Each animator removes its own object once its particles are gone.
			p.autodestruct = true;
		}
		
		// Detached children outlive this object. The mesh is removed explicitly.
		transform.DetachChildren();
		Destroy(spewerMesh);
	}
}
