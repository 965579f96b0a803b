/*
 * Forces a garbage collection whenever the frame count is a multiple of frameFrequency, so every
 * 30th frame by default.
 */
using System;
using UnityEngine;

public class GarbageCollectManager : MonoBehaviour{
	public int frameFrequency = 30;
	
	private void Update () {
		if(enabled == false){
			return;
		}
	
		if(Time.frameCount % frameFrequency == 0){
			GC.Collect();
		}
	}
}
