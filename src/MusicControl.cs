using UnityEngine;
using System.Collections;

/// <summary>
/// Plays one clip at a time on this object's AudioSource, loaded by name from Resources/Music,
/// fading out the old clip before starting a new one.
/// </summary>
public class MusicControl : MonoBehaviour {
	
	private static MusicControl singleton;
	private AudioClip music;
	private string musicName = string.Empty;
	
	public string		mainMenuMusicName;
	public string[]		combatMusicName, combatMusicHiName;
	public string		breakdanceMusicName;
	
	public float		fadeSpeed = 0.5f;
	
	public static MusicControl GetSingleton() {
		return singleton;
	}
	
	void Awake() {
		// No guard: the last instance to run Awake becomes the singleton.
		singleton = this;
		
		//unload audio clip so that it only loads when needed
		audio.clip = null;
	}
	
	IEnumerator FadeOut () {
		float t = 0;
		while(t < 1) {
			// fadeSpeed is the fade length in seconds (0.5 gives a half-second fade) and must not
			// be 0.
			t += Time.deltaTime * (1 / fadeSpeed);
			audio.volume = Mathf.Lerp (1.0f, 0.0f, Fade.Ease(t, Fade.EaseType.In));
			yield return 0;
		}
	}
	
	IEnumerator FadeIn () {
		float t = 0;
		while(t < 1) {
			t += Time.deltaTime * (1 / fadeSpeed);
			audio.volume = Mathf.Lerp (0.0f, 1.0f, Fade.Ease(t, Fade.EaseType.In));
			yield return 0;
		}
	}
	
	IEnumerator FadeOutThenPlay(AudioClip music, bool force) {
	  	// The same clip is already playing, so there is nothing to do.
	  	if(audio.clip == music && audio.isPlaying)
			yield break;
		
		// With music turned off, the clip is stored but not played unless force is set.
		if(!force && !OptionsScreen.IsMusicAllowed()) {
			//just set the music field 
			audio.clip = music;
			yield break;
		}
		
		//fade out the current clip if there is a clip being played
	  	if(audio.clip != null && Time.timeScale != 0f) {
			StartCoroutine(FadeOut());	
			
			// Waits for FadeOut to drive the volume to 0.
			while(audio.volume > 0)
				yield return 0;
		}
		
	  	//set the volume back to max
		audio.volume = 1.0f;
		
		//switch clip to the new one then play
		audio.clip = music;
		audio.Play();		
	}
	
	public void PlayCurrentMusic() {
		//load if not already loaded
		if(music == null) {
			// LoadMusic returns early while music is off, so music may still be null here.
			LoadMusic(musicName);
		}
		
		StartCoroutine(FadeOutThenPlay(music, false));
	}
	
	public void LoadMusic(string aMusicName) {
		// The name is kept even when loading is skipped, so PlayCurrentMusic can load it later.
		musicName = aMusicName;
		
		UnloadMusic();
		
		if(!OptionsScreen.IsMusicAllowed())
			return;
		
		string filePath = "Music/" + musicName;

		// This is null if no AudioClip exists at that path.
		music = Resources.Load(filePath, typeof(AudioClip)) as AudioClip;
	}
	
	public void LoadMainMenuMusic() {
		LoadMusic(mainMenuMusicName);
	}
	
	public void LoadCombatMusic() {
		string musicNameToPlay = combatMusicHiName[Random.Range(0, combatMusicHiName.Length)];
		LoadMusic(musicNameToPlay);
	}
	
	public void LoadBreakDanceMusic() {
		LoadMusic(breakdanceMusicName);
	}
	
	public void UnloadMusic() {
		music = null;
	}
	
	public void StopMusic() {
		audio.Stop();
	}
}
