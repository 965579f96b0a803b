using UnityEngine;

[System.Serializable]
public class MaxCountChange {
	/// <summary>
	/// Seconds of pause before the change begins.
	/// </summary>
	public float changePause;	// time in seconds pause before starting change
	public float transitionDuration;

}
