/*
 * Loops a playlist of animation clips: Start turns off automatic playback and crossfades into the
 * first clip, and Update moves on half a second before the current clip ends, wrapping back to the
 * first.
 */
using UnityEngine;

public class Breakdancer : MonoBehaviour 
{
	public string[] danceSequence = null;
	
	string currentDance = string.Empty;
	
	/// <summary>
	/// Starting at -1 makes the first PlayNextDance call land on index 0.
	/// </summary>
	int currentDanceIdx = -1;
	
	// Use this for initialization
	void Start () 
	{
		animation.playAutomatically = false;
		PlayNextDance();
	}
	
	void PlayNextDance()
	{
		if ((currentDanceIdx + 1) < danceSequence.Length) currentDanceIdx++;
		else currentDanceIdx = 0;
		
		currentDance = danceSequence[currentDanceIdx];
		animation.CrossFade(currentDance, 0.5f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (animation[currentDance].time > animation[currentDance].length - 0.5f)
		{
			PlayNextDance();
		}
	}
}
