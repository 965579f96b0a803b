/*
 * Holds global static settings: the free/full flag, whether ads are shown, and a resolution folder
 * name picked once from the screen's aspect ratio. Init must run before GetResolutionUsed, which
 * returns an empty string until then.
 */
using UnityEngine;

public static class Game{
 
	private static bool isFree;
	private static bool adsCurrentlyShown;
	private static bool isInit;
	
	private static bool isHighDef = true;
	private static string resolutionUsed = string.Empty;
	
	public static bool IsFreeVersion() {
		return isFree;
	}
	
	public static bool IsFullVersion() {
		return !isFree;
	}
	
	public static bool IsHighDef() {
		return isHighDef;
	}
	
	public static string GetResolutionUsed() {
		return resolutionUsed;
	}
	
	public static void ShowAds() {
		// Only logs and sets the flag; the guard keeps repeated calls from logging again while
		// already shown.
		if(IsFreeVersion() && !adsCurrentlyShown) {
			Debug.Log("Creating iAds...");
			adsCurrentlyShown = true;	
		}
	}
	
	public static void HideAds() {
		if(IsFreeVersion()) {
			Debug.Log("Destroying iAds...");
			adsCurrentlyShown = false;
			
		}
	}
	
	public static void Init() {
		if(isInit)
			return;
		
		Debug.Log(" True " + Screen.width + " " +  Screen.height);
		
		float w = Screen.width;
		float h = Screen.height;
		
		float aspectRatio;
		// Long side over short side, so portrait and landscape give the same ratio.
		if(w > h)
			aspectRatio = w/ h;
		else
			aspectRatio = h/ w;

			// Tested from widest down, first match wins: 1136x640 gives 1.775 and picks
			// "1024x600"; 960x640 gives exactly 1.5 and picks "480x320"; 1024x768 gives 1.333 and
			// picks the 4:3 folder.
			if(aspectRatio > 1.7f) {
				resolutionUsed = "1024x600";
			} 
			else if(aspectRatio > 1.66f) {
				resolutionUsed = "800x480";
			}
			else if(aspectRatio > 1.6f) {
				resolutionUsed = "980x600";
			} 
			else if(aspectRatio >= 1.5f) {
				resolutionUsed = "480x320";
			}
			else if(aspectRatio > 1.3f) {
				resolutionUsed = "1024x768"; // iPad 4:3
			}
			else {
				resolutionUsed = "480x320";
			}
		
		Debug.Log("Aspect " + aspectRatio + ".... Used Resolution: " + resolutionUsed);
		isInit = true;
	}
}
