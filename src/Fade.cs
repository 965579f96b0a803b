using UnityEngine;

/// <summary>
/// Easing curves for 0..1 transitions. t is clamped, so t at or past 1 gives exactly 1.
/// </summary>
public class Fade {
	public enum EaseType {
		In
	}
	
	public static float Ease(float t, EaseType type){
		t = Mathf.Clamp01(t);
		// In: quadratic, slow start.
		return t * t;
	}
}
