/*
 * Spawns one dancer prefab at this object's position, chosen by the stored Difficulty setting: 0
 * picks sBoy, 2 picks bBoy, and 1 or any other value picks zBoy.
 */
using UnityEngine;

public class Breakdance : MonoBehaviour
{
	public Transform zBoy = null;
	public Transform sBoy = null;
	public Transform bBoy = null;
	
	void Start()
	{
		Transform toSpawn = null;
		int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
		switch (difficulty)
		{
		case 0:
				toSpawn = sBoy;
				break;
		
		case 1:
				toSpawn = zBoy;
				break;
		
		case 2:
				toSpawn = bBoy;
				break;
		
		default:
				toSpawn = zBoy;
				break;
		}
		
		
		Instantiate(toSpawn, transform.position, toSpawn.rotation);
	}
}
