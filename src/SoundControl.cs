/*
 * Plays interface sounds through this object's audio source and is reached through a static
 * singleton that the first instance to wake claims; every sound is skipped while the options
 * disallow sounds.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour {
	private static SoundControl singleton = null;
	public static SoundControl GetSingleton() {
		return singleton;
	}
	
	void Awake() {
		if(singleton == null) {
			//set the singleton
			singleton = this;
		}
	}
	
	public AudioClip defaultButton;
	public AudioClip toggle;
	
	private void PlaySound (AudioClip sound) {
		if(!OptionsScreen.IsSoundsAllowed())
			return;
		
		audio.PlayOneShot(sound);
	}
	
	public void PlayDefaultButton () {
		PlaySound(defaultButton);
	}
	
	public void PlayToggle () {
		PlaySound(toggle);
	}
}
