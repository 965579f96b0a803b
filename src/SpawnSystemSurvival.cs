/*
 * Spawns zombies using spawn rates and percentages.
 * Manages zombie count and has a dynamic zombie limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawn methodology for survival mode. Zombies are spawned using
/// a spawn percentage or spawn rate, depending on settings.
/// </summary>
public class SpawnSystemSurvival : SpawnSystem
{
#region Initialization

	private float timeStarted;
	
	public bool overrideSpawns = false;
	public float secsUntilSpecialsCanSpawn = 10;
	/// <summary>
	/// Halved on hard difficulty.
	/// </summary>
	private float usedSecsUntilSpecialsCanSpawn = 10;
	
	public bool spawnNormals = true;				// spawn a normal zombie
	public int normalZombieRarity = 30;				// chance weight
	public bool spawnLungers = true;				// enables lunger spawning
	public int lungerRarity = 30;					// spawn chance for lungers
	public bool spawnSpewers = true;				// enables spewer spawning
	public int spewerRarity = 30;					// spawn chance for spewers
	public bool spawnRapidSpewers = true;				// enables rapid spewer spawning
	public int rapidSpewerRarity = 30;				// spawn chance for rapid spewers
	public bool spawnCloudSpewers = true;				// enables cloudSpewer spawning
	public int CloudSpewerRarity = 30;				// spawn chance for Cloud Spewers
	public bool spawnBloaters = true;				// enables bloater spawning
	public int bloaterRarity = 30;					// spawn chance for bloaters
	public bool spawnFastBloaters = true;			// enables fast bloater spawning
	public int fastBloaterRarity = 30;				// spawn chance for fast bloaters
	public bool spawnCloudBloaters = true;			// enables cloud bloater spawning
	public int CloudBloaterRarity = 30;				// spawn chance for cloud bloaters
	public bool spawnBrutes = true;					// enables brute spawning
	public int bruteRarity = 30;					// spawn chance for brutes

	private List<EnemyType> enemyTable = new List<EnemyType>();	// enemy spawn table

	/// <summary>
	/// Initialize spawn manager.
	/// </summary>
	public override void Init()
	{
		if( Mode.currentGameMode  != GameMode.Survival )
		{
			startIt = false;
			return;
		}
		startIt = true;
		
		base.Init();
		
		if(!overrideSpawns)
		{
			// A missing preference counts as enabled.
			spawnNormals = PlayerPrefs.GetInt("SpawnNormals",	1) == 1 ? true : false;
			spawnLungers = PlayerPrefs.GetInt("SpawnLungers",	1) == 1 ? true : false;
			spawnBloaters = PlayerPrefs.GetInt("SpawnBloaters",	1) == 1 ? true : false;
			spawnFastBloaters = spawnBloaters;
			spawnCloudBloaters = spawnBloaters;
			spawnSpewers = PlayerPrefs.GetInt("SpawnSpewers",	1) == 1 ? true : false;
			spawnRapidSpewers = spawnSpewers;
			spawnCloudSpewers = spawnSpewers;
			spawnBrutes = PlayerPrefs.GetInt("SpawnBrutes",		1) == 1 ? true : false;
		}
		
		if(!spawnNormals &&
			!spawnLungers &&
			!spawnBloaters &&
			!spawnFastBloaters &&
			!spawnCloudBloaters &&
			!spawnSpewers &&
			!spawnRapidSpewers &&
			!spawnCloudSpewers &&
			!spawnBrutes)
		{
			Debug.LogWarning("SpawnSystemSurvival.Init() Nothing to spawn!");
		}
		
		timeStarted = Time.time;
		int dif = PlayerPrefs.GetInt( "Difficulty", 1 );
		if( dif == 2 )//if in hard mode
		{
			usedSecsUntilSpecialsCanSpawn = secsUntilSpecialsCanSpawn * .5f;
		}else//If normal or easy mode
		{
			usedSecsUntilSpecialsCanSpawn = secsUntilSpecialsCanSpawn;
		}
		
		
		InitializeEnemyTable();
	}
	
	/// <summary>
	/// Initializes the enemy table.
	/// </summary>
	private void InitializeEnemyTable()
	{
		enemyTable.Clear();
		
		// fill out "table" based on user settings
		if(spawnNormals)
		{
			// Each type appears rarity times, so its chance is rarity over the table size, e.g. 30
			// of 270 with everything on.
			for(int i = 0; i < normalZombieRarity; i++)
			{
				enemyTable.Add(EnemyType.Normal);
			}
		}
		if(spawnLungers)
		{
			for(int i = 0; i < lungerRarity; i++)
			{
				enemyTable.Add(EnemyType.Lunger);
			}
		}
		// Only normals and lungers enter the table when the game is not the full version.
		if(spawnSpewers && Game.IsFullVersion())
		{
			for(int i = 0; i < spewerRarity; i++)
			{
				enemyTable.Add(EnemyType.Spewer);
			}
		}
		if(spawnRapidSpewers && Game.IsFullVersion())
		{
			for(int i = 0; i < rapidSpewerRarity; i++)
			{
				enemyTable.Add(EnemyType.RapidSpewer);
			}
		}
		if(spawnCloudSpewers && Game.IsFullVersion())
		{
			for(int i = 0; i < CloudSpewerRarity; i++)
			{
				enemyTable.Add(EnemyType.CloudSpewer);
			}
		}
		if(spawnBloaters && Game.IsFullVersion())
		{
			for(int i = 0; i < bloaterRarity; i++)
			{
				enemyTable.Add(EnemyType.Bloater);
			}
		}
		if(spawnFastBloaters && Game.IsFullVersion())
		{
			for(int i = 0; i < fastBloaterRarity; i++)
			{
				enemyTable.Add(EnemyType.FastBloater);
			}
		}
		if(spawnCloudBloaters && Game.IsFullVersion())
		{
			for(int i = 0; i < CloudBloaterRarity; i++)
			{
				enemyTable.Add(EnemyType.CloudBloater);
			}
		}
		if(spawnBrutes && Game.IsFullVersion())
		{
			for(int i = 0; i < bruteRarity; i++)
			{
				enemyTable.Add(EnemyType.Brute);
			}
		}
		
		// shuffle it several times
		UtilShuffle.Do(enemyTable);
		UtilShuffle.Do(enemyTable);
		UtilShuffle.Do(enemyTable);
		UtilShuffle.Do(enemyTable);
	}
	
	public override void StartSpawning()
	{
		// avoid spawning from an empty list
		if(enemyTable.Count != 0)
		{
			base.StartSpawning();
		}
		
	}
	
	protected override void SpawnUpdate()
	{
		// if not started, or user is paused or end game, do nothing
		if(!startIt || PauseControl.isPaused || !enableSpawning || Mode.gameEnded)
		{
			return;
		}
		
		// accelerates spawn rate
		spawnRate += spawnRateAcceleration;
		
		// roll for spawn
		if(Random.Range(0, 9000) <= spawnRate)
		{
			SpawnAsNeeded();
		}
	}
#endregion
	
	/// <summary>
	/// Spawns a zombie.
	/// </summary>
	/// <returns>The spawn.</returns>
	protected override IEnumerator _SpawnSingleEnemy()
	{
		ComputeSpawnCoords();
		
		while (!HasSpawnPoint())
		{
			yield return 0;
		}
		
		// Until the delay passes only normals spawn, and the table is not consulted.
		if( spawnNormals && Time.time < timeStarted + usedSecsUntilSpecialsCanSpawn )
		{	//normals only at the start
			if(useNormalZombieCache)
			{
				UseNormalZombieCache(GetSpawnPoint());
			}
			else
			{
				Instantiate(SpawnSystem.SelectZombiePrefab(EnemyType.Normal), GetSpawnPoint(), Quaternion.identity);
			}
		}
		else
		{
			int enemyIdx = Random.Range(0, enemyTable.Count);
			EnemyType enemyType = enemyTable[enemyIdx];
			if( enemyType == EnemyType.Normal && useNormalZombieCache )
			{
				UseNormalZombieCache(GetSpawnPoint());
			}
			else
			{
				Instantiate(SpawnSystem.SelectZombiePrefab(enemyType), GetSpawnPoint(), Quaternion.identity);
			}
		}
		OnSpawn();
	}
}
