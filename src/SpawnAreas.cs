/*
 * Only exposes an array of spawn-area renderers; it has no behaviour.
 */
using UnityEngine;

public class SpawnAreas : MonoBehaviour {
	public Renderer[] spawnArea;
	
	
}
