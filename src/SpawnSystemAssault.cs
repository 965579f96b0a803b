/*
 * Spawns enemies for assault mode as a campaign of waves, where each wave is a list of enemy
 * groups. Init takes the first wave and group from the "AssaultCampaign" object. SpawnUpdate rolls
 * against a rising spawn rate while the count stays under the zombie limit. Each spawn counts
 * toward the current group's quantity, and reaching it moves to the next group or marks the wave
 * finished. When the last zombie of a finished wave dies, the next wave loads, and the player wins
 * if none remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawn for campaign waves.
/// </summary>
public class SpawnSystemAssault : SpawnSystem
{
#region Initialization

	private int numberSpawned = 0;
	private bool finishedSpawningWave = false;

	private Campaign assault;
	private int currentWaveIndex = 0;
	private Wave currentWave;
	private int currentGroupIndex = 0;
	private EnemyGroup currentGroup;

	public bool IsFinishedSpawningWave()
	{
		return finishedSpawningWave;
	}

  	public bool IsInitialized()
	{
		return assault != null;
	}

	public EnemyType GetCurrentGroupEnemyType()
	{
		return currentGroup.enemyType;
	}

	/// <summary>
	/// Initialize spawn manager.
	/// </summary>
	public override void Init()
	{
		// Outside assault mode startIt stays false and base setup is skipped, so StartSpawning and
		// SpawnUpdate return at once.
		if( Mode.currentGameMode != GameMode.Assault )
		{
			startIt = false;
			return;
		}
		startIt = true;

		base.Init();

		GameObject a = GameObject.Find("AssaultCampaign");
		if (a != null) {
            assault = GM.GetComponent<Campaign>(a);
		}
		
		numberSpawned = 0;
		finishedSpawningWave = false;
		currentWaveIndex = 0;
		currentGroupIndex = 0;

		// If no campaign object was found, the wave and group stay unset, IsInitialized returns
		// false, and SpawnUpdate does nothing.
		if( assault != null )
		{
			currentWave = assault.GetCurrentStageWave(currentWaveIndex);
			currentGroup = currentWave.enemyGroup[currentGroupIndex];
		}
	}

#endregion


	/// <summary>
	/// Load the next enemy group.
	/// </summary>
	private void LoadNextEnemyGroup()
	{
		numberSpawned = 0;
		
		// With three groups, indices 0 and 1 advance; at index 2 the wave is flagged finished and
		// currentGroup stays on the last group.
		if(currentGroupIndex + 1 < currentWave.enemyGroup.Length) 
		{
			currentGroupIndex++;
			currentGroup = currentWave.enemyGroup[currentGroupIndex];

		}
		else
		{
			finishedSpawningWave = true;
		}

	}

	/// <summary>
	/// Loads the next wave.
	/// </summary>
	private void LoadNextWave()
	{
		if(currentWaveIndex + 1 < assault.GetCurrentStageWaveLength())
		{
			currentWaveIndex++;
			currentWave = assault.GetCurrentStageWave(currentWaveIndex);
			currentGroupIndex = 0;
			currentGroup = currentWave.enemyGroup[currentGroupIndex];
			finishedSpawningWave = false;
		}else
		{
			//No more waves player wins
			Mode.OnPlayerWin();
			StopSpawning();
		}
		
	}

	public override void OnDeadZombie()
	{
		base.OnDeadZombie();
		
		// Player clears wave
		if (numberZombiesAlive == 0 && finishedSpawningWave)
		{
            LoadNextWave();
		}
	}

	public override void OnSpawn()
	{
		base.OnSpawn();

		// The count is per group and is reset by LoadNextEnemyGroup, so the equality test fires
		// once per group.
		numberSpawned++;
		if(numberSpawned == currentGroup.quantity)
		{
			LoadNextEnemyGroup();
		}
	}

	protected override void SpawnUpdate()
	{
		// if not started, or user is paused or end game, do nothing
		if (!startIt || PauseControl.isPaused || !enableSpawning || Mode.gameEnded || !IsInitialized() || IsFinishedSpawningWave())
		{
			return;
		}
			

		// accelerates spawn rate
		spawnRate += spawnRateAcceleration;

		// zombie cap check
		if (numberZombiesAlive + numberZombieCorpses < zombieLimit)
		{
			// roll for spawn
			if (Random.Range(0, 9000) <= spawnRate)
			{
				// The roll passes when the value from 0 to 8999 is at most spawnRate, so a rate of
				// 20 passes 21 of 9000 rolls. The alive count rises before the coroutine places
				// the zombie, so pending spawns count against the cap.
				SpawnSingleEnemy();
				numberZombiesAlive++;
			}
		}
	}

	protected override IEnumerator _SpawnSingleEnemy()
	{
		ComputeSpawnCoords();
     		
		// Edge-of-screen placement runs as a coroutine and may need several frames of raycasts
		// before a point is queued.
		while (!HasSpawnPoint())
		{
			yield return 0;
		}

		EnemyType enemyType = GetCurrentGroupEnemyType();
		if( enemyType == EnemyType.Normal && useNormalZombieCache )
		{
			UseNormalZombieCache(GetSpawnPoint());
		}
		else
		{
			Instantiate(SpawnSystem.SelectZombiePrefab(enemyType), GetSpawnPoint(), Quaternion.identity);
		}
        
		OnSpawn();
	}
}
