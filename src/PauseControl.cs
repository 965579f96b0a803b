/*
 * Pauses and resumes the scene in three steps. It broadcasts OnPauseGame or OnUnpauseGame to every
 * active GameObject, switches every Animation component off or on, and freezes or releases grenade
 * rigidbodies. The static isPaused flag records the current state for other code. The static
 * singleton holds whichever instance ran Awake last, so GetSingleton returns null until one has.
 */
using UnityEngine;

public class PauseControl : MonoBehaviour
{
	public static bool isPaused;

	static PauseControl singleton = null;
	public static PauseControl GetSingleton()
	{
		return singleton;
	}
	
	void Awake()
	{
		singleton = this;
	}
	
	public void TogglePauseGame()
	{
		// isPaused starts false, so the first toggle pauses.
		if(isPaused)
		{
			UnpauseGame();
		}
		else
		{
			PauseGame();
		}
	}
	
	public void PauseGame()
	{
		isPaused = true;
		
		Object[] otherObjects = FindObjectsOfType(typeof(GameObject));
		foreach(GameObject other in otherObjects)
		{
			// DontRequireReceiver lets objects without an OnPauseGame method be skipped without an
			// error.
			other.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
		}

		Animation[] animations = FindObjectsOfType(typeof(Animation)) as Animation[];
		foreach(Animation anim in animations){
			anim.enabled = false;
		}

		GrenadeObject[] grenades = FindObjectsOfType(typeof(GrenadeObject)) as GrenadeObject[];
		foreach(GrenadeObject grenade in grenades){
			grenade.rigidbody.useGravity = false;
			// Kinematic with gravity off holds each grenade still; UnpauseGame restores both
			// settings.
			grenade.rigidbody.isKinematic = true;
		}
	}
	
	public void UnpauseGame()
	{
		isPaused = false;

		Object[] otherObjects = FindObjectsOfType(typeof(GameObject));
		foreach(GameObject other in otherObjects)
		{
			other.SendMessage("OnUnpauseGame", SendMessageOptions.DontRequireReceiver);
		}
		
		Animation[] animations = FindObjectsOfType(typeof(Animation)) as Animation[];
		foreach(Animation anim in animations){
			anim.enabled = true;
		}

		GrenadeObject[] grenades = FindObjectsOfType(typeof(GrenadeObject)) as GrenadeObject[];
		foreach(GrenadeObject grenade in grenades){
			grenade.rigidbody.useGravity = true;
			grenade.rigidbody.isKinematic = false;
		}
	}
}
