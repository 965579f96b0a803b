/*
 * Spawns either zBoy or bBoy at this object's position with even odds, since Random.Range(0, 2)
 * returns only 0 or 1.
 */
using UnityEngine;

public class ZBoyShow : MonoBehaviour 
{
	public Transform zBoy = null;
	public Transform bBoy = null;
	
	void Start()
	{
		int randomPick = Random.Range(0, 2);
		Transform toSpawn = null;
		switch (randomPick)
		{
		case 0:
				toSpawn = zBoy;
				break;

		case 1:
				toSpawn = bBoy;
				break;
		}
		Instantiate(toSpawn, transform.position, toSpawn.rotation);
	}
}
