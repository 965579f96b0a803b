/*
 * Spawns as many zombies as the zombie array has entries, each a random prefab from that array
 * placed at a random x/z inside the roam area's bounds at height 0, and gives each clone's
 * ZombieRoam the same area.
 */
using UnityEngine;

public class RoamSpawn : MonoBehaviour {
	public Transform[]	zombie;
	public MeshRenderer roamArea;
	public GameObject	ragdoll;
	
	void Start () {
		for(int i = 0; i < zombie.Length; i++) {
			float xPos = Random.Range(roamArea.bounds.min.x, roamArea.bounds.max.x);
			float zPos = Random.Range(roamArea.bounds.min.z, roamArea.bounds.max.z);
			Vector3 spawnPos = new Vector3(xPos, 0, zPos);
			
			Transform clone = Instantiate(zombie[UnityEngine.Random.Range(0, zombie.Length)], spawnPos, Quaternion.identity) as Transform;
			ZombieRoam roamer = clone.GetComponent<ZombieRoam>();
			roamer.roamArea = roamArea;
		}		
	}
}
