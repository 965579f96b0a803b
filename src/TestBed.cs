/*
 * Sets up a test scene in Awake. It first stores the chosen mode in Mode.currentGameMode. If the
 * scene has an object named AssaultCampaign, it sets that object's campaign to its first stage.
 * Then, when enableSpawn is on, it creates the configured count of each of four enemy kinds, each
 * switched by its own flag. Every enemy goes at a random point within distance of the world origin
 * on the XZ plane, 0.1 above zero height, facing a random direction.
 */
using UnityEngine;

public class TestBed:MonoBehaviour{
	public GameMode mode;
	public bool useRagdolls = true;
	public bool enableSpawn = true;
	public float distance = 10.0f;
	public bool spawnNormalZombies = true;
	public int normalZombieCount = 5;
	public bool spawnBloaters = true;
	public int bloaterCount = 1;
	public bool spawnSpewers = true;
	public int spewerCount = 1;
	public bool spawnBrutes = true;
	public int bruteCount = 1;

	void Awake(){
		Mode.currentGameMode = mode;

		// Initialize assault mode
		GameObject assaultCampaign = GameObject.Find("AssaultCampaign");
		if(assaultCampaign != null)
		{
			Campaign campaign = GM.GetComponent<Campaign>(assaultCampaign);
			campaign.SetAtFirstStage();
		}
		
		// Create zombies 
		if(enableSpawn){
			if(spawnNormalZombies){
				for(int i=0; i<normalZombieCount; i++){
					// Scaling the unit-circle point by distance puts the enemy up to distance
					// away; for example (0.5, -0.2) times 10 gives X 5 and Z -2, with the circle's
					// y used as world Z.
					Vector2 pos = Random.insideUnitCircle * distance;
					// The int Random.Range excludes its upper bound, so the yaw is a whole degree
					// from 0 to 358.
					Object.Instantiate(
						SpawnSystem.SelectZombiePrefab(EnemyType.Normal, useRagdolls),
						new Vector3(pos.x,0.1f,pos.y),
						Quaternion.Euler(0, Random.Range(0,359), 0)
					);
				}
			}

			if(spawnBloaters){
				for(int i=0; i<bloaterCount; i++){
					Vector2 pos = Random.insideUnitCircle * distance;
					Object.Instantiate(
						SpawnSystem.SelectZombiePrefab(EnemyType.Bloater, useRagdolls),
						new Vector3(pos.x,0.1f,pos.y),
						Quaternion.Euler(0, Random.Range(0,359), 0)
					);
				}
			}

			if(spawnSpewers){
				for(int i=0; i<spewerCount; i++){
					Vector2 pos = Random.insideUnitCircle * distance;
					Object.Instantiate(
						SpawnSystem.SelectZombiePrefab(EnemyType.Spewer, useRagdolls),
						new Vector3(pos.x,0.1f,pos.y),
						Quaternion.Euler(0, Random.Range(0,359), 0)
					);
				}
			}

			if(spawnBrutes){
				for(int i=0; i<bruteCount; i++){
					Vector2 pos = Random.insideUnitCircle * distance;
					Object.Instantiate(
						SpawnSystem.SelectZombiePrefab(EnemyType.Brute, useRagdolls),
						new Vector3(pos.x,0.1f,pos.y),
						Quaternion.Euler(0, Random.Range(0,359), 0)
					);
				}
			}
		}
	}
}
