/*
 * Base class for spawn system. Can be extended to handle various spawn types, preferences, and constraints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class for spawn system.
/// Handles spawn pools, zombie pooling, and spawn limits.
/// </summary>
public class SpawnSystem : MonoBehaviour 
{
#region Property Setup
	
	public GameObject debugInfoPrefab;				// prefab for debug screen
	public bool displayDebugInfo;					// if use debug screen
	public bool spawnConstantly = true;				// if spawn system should continue to spawn new zombies over time
	public bool spawnOnDeath = false;				// if spawn system should spawn when zombies die
	public float initialSpawnRate = 20f;			// initial spawn rate
	public float spawnRateAcceleration = 1.0f;		// increase of spawn rate over time

	protected float spawnRate;						// current spawn rate
	protected int numberZombiesAlive;				// number of zombies alive
	protected int numberZombieCorpses;				// number of zombie corpses
	private int maxZombieCount;						// maximum zombie count
	private int minZombieCount = 10;				// minimum zombie count
	public int minZombieCountDesktop = 10;			// minimum zombie count for desktop
	public int minZombieCountOldiPhone = 10;		// minimum zombie count for oldiPhone
	public int minZombieCountiPhone3 = 10;			// minimum zombie count for iPhone3
	public int minZombieCountiPhone4 = 20;			// minimum zombie count for iPhone4
	public int minZombieCountiPad = 20;				// minimum zombie count for iPad
	public int maxZombieCountOverride = 999;			// maximum zombie count when overriding
	public int maxZombieCountOldiPhone = 10;			// maximum zombie count for oldiPhone
	public int maxZombieCountiPhone3 = 15;			// maximum zombie count for iPhone3
	public int maxZombieCountiPhone4 = 20;			// maximum zombie count for iPhone4
	public int maxZombieCountiPad = 30;			// maximum zombie count for iPad
	public int maxZombieCountStart = 35;			// maximum zombie count at start
	public int maxZombieCountMiddle = 55;			// maximum zombie count at middle
	public int maxZombieCountEnd = 105;			// maximum zombie count at end

	public bool overrideMaxZombieCount;				// if use maxZombieCountOverride
	protected int zombieLimit;						// dynamic zombie limit

	public bool increasingLimit = true;

	public MaxCountChange easyChange;
	public MaxCountChange normalChange;
	public MaxCountChange hardChange;
	private MaxCountChange usedChange;

	private float maxZombieCountTransitionT;

	private float fps;							// current frame rate
	public float minDesiredFps = 20f;

	public bool enableSpawning = true;

	public enum PerformanceType { TurnOffDynamicZombieLimit, MaintainMinimumFps, MaintainMinimumZombieCount };

	public PerformanceType performanceType;

	protected bool startIt = false;

	// available locations for zombie spawning
	private SpawnAreas spawnAreas;
	public bool spawnAtEdgeOfScreen = true;
	public bool spawnAtSpawnAreas = true;
	private static int groundLayer;

	private List<Vector3> failedSpawnPoints = new List<Vector3>();
	private List<Vector3> failedSpawnRays = new List<Vector3>();

	private List<Vector3> spawnPoints = new List<Vector3>();			// list of spawn points

	public GUIText debugLabel;

	// data used for debug displaying
	private int lastNumberCreated = 0;
	private int lastZombieLimitDelta = 0;
	private float lastFPS = 0f;
	private float lastSpawnTime = 0f;

#endregion

#region Initialization

	// use a cache of normal zombies to save garbage collection
	public bool useNormalZombieCache = false;
	private List<GameObject> normalZombieCache = new List<GameObject>();
	public bool preloadNormalZombieCache;

	private static int spawnLayerMask = 0;

	private bool inNightMode = false;
	/// <summary>
	/// Only ever lowers the counts, by 10 per call and only while the result stays above zero;
	/// calling it again with true lowers them again, and false restores nothing.
	/// </summary>
	public void SetInNightMode(bool newVal)
	{
		inNightMode = newVal;
		if(inNightMode)
		{	
			//Reduce the amount of zombies to spawn if possiable
			if(minZombieCount - 10 > 0)
				minZombieCount -= 10;
			
			if(maxZombieCount - 10 > 0)
				maxZombieCount -= 10;
			
			if(zombieLimit - 10 > 0)
				zombieLimit -= 10;
		}
			
	}

	/// <summary>
	/// Init spawn system.
	/// </summary>
	public virtual void Init()
	{
		// Init expects a scene object named "SpawnAreas"; spawn-area placement indexes into its
		// spawnArea array.
		spawnAreas = GM.GetComponent<SpawnAreas>(GameObject.Find("SpawnAreas"));

		spawnRate = initialSpawnRate;
		numberZombiesAlive = 0;
		numberZombieCorpses = 0;

		Mode.OnStartNewGame();
    
		// layers the spawn rays can hit
		spawnLayerMask = (1 << LayerMask.NameToLayer("Ground"))
				| (1 << LayerMask.NameToLayer("Default"))
				| (1 << LayerMask.NameToLayer("Characters"))
				| (1 << LayerMask.NameToLayer("ZombieHitBox"))
                | (1 << LayerMask.NameToLayer("PlayerHitBox"))
				| (1 << LayerMask.NameToLayer("Touchable"))
				| (1 << LayerMask.NameToLayer("Obstacle"))
				| (1 << LayerMask.NameToLayer("NoZombieSpawn"));

		groundLayer = LayerMask.NameToLayer("Ground");

		// Without the override and with increasingLimit on, the count starts at maxZombieCountStart
		// and climbs through the difficulty's transitions.
		if(overrideMaxZombieCount)
		{
			maxZombieCount = maxZombieCountOverride;
		}
		else if(increasingLimit)
		{
			int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
			usedChange = difficulty == 0 ? easyChange : (difficulty == 2 ? hardChange : normalChange);
			maxZombieCount = maxZombieCountStart;
			Invoke("ChangeToMiddleCount", usedChange.changePause);
		}
		
		
		// The dynamic limit starts at the minimum and is raised one step at a time by
		// UpdateZombieLimit.
		zombieLimit = minZombieCount;

		InitializeNormalZombieCache();

		// if debug enabled, instatiate debug menu
		if( displayDebugInfo )
		{
			Instantiate(debugInfoPrefab);
			
			debugLabel = GameObject.Find("Zombie Count").guiText;
		}
	}

#endregion

#region Player Levels

	private void ChangeToMiddleCount()
	{
		maxZombieCountTransitionT = 0f;
		StartCoroutine(TransitionToMiddleCount());
	}

	private void ChangeToEndCount()
	{
		maxZombieCountTransitionT = 0f;
		StartCoroutine(TransitionToEndCount());
	}

	private IEnumerator TransitionToMiddleCount()
	{
		Debug.Log("Starting increase to middle");

		while (maxZombieCountTransitionT < 1f)
		{
			// The step is the fraction of transitionDuration elapsed this frame, e.g. with a 10 s
			// duration and 0.02 s frames, t grows by 0.002 per frame.
			maxZombieCountTransitionT += Time.deltaTime * (1 / usedChange.transitionDuration );

			if (maxZombieCountTransitionT > 1f)
			{
     			Debug.Log("Finished increase to middle");
				maxZombieCount = maxZombieCountMiddle;
				// Chains the second transition after a pause; it runs only if the first one
				// finished rather than being aborted.
				Invoke("ChangeToEndCount", usedChange.changePause);
				maxZombieCountTransitionT = 1f;
				yield break;
			}

			// With ease-in the count climbs slowly at first, e.g. halfway through t it is still
			// nearer 35 than 55 with the default counts.
			maxZombieCount = (int)Mathf.Round ( Mathf.Lerp (maxZombieCountStart, maxZombieCountMiddle, Fade.Ease(maxZombieCountTransitionT, Fade.EaseType.In)));

			if (Mode.gameEnded)
			{
				Debug.Log("Aborted increase to middle");
				yield break;
			}

      		yield return 0;
		}

		
  	}

	private IEnumerator TransitionToEndCount()
	{
		Debug.Log("Starting increase to end");
		
		while (maxZombieCountTransitionT < 1f)
		{
			maxZombieCountTransitionT += Time.deltaTime * (1 / usedChange.transitionDuration);
			
			if (maxZombieCountTransitionT > 1f)
			{
     			Debug.Log("Finished increase to end");
				maxZombieCount = maxZombieCountEnd;
				maxZombieCountTransitionT = 1f;
				yield break;
			}
			
			maxZombieCount = (int)Mathf.Round ( Mathf.Lerp (maxZombieCountMiddle, maxZombieCountEnd, Fade.Ease(maxZombieCountTransitionT, Fade.EaseType.In)));

			if( Mode.gameEnded )
			{
				Debug.Log("Aborted increase to end");

				yield break;
			}

			 
			yield return 0;
		}

		
  	}
	#endregion

#region Spawn Points

	/// <summary>
	/// Takes the next spawn point from the queue.
	/// </summary>
	/// <returns>the spawn point, or zero if none is available</returns>
	protected Vector3 GetSpawnPoint()
	{
		if(spawnPoints.Count == 0)
		{
			Debug.LogWarning("SpawnSystem.GetSpawnPoint() No spawn point available upon request.");
			return Vector3.zero;
		}

		Vector3 pt = spawnPoints[0];
		spawnPoints.RemoveAt(0);
		return pt;
	}

	protected bool HasSpawnPoint()
	{
		return spawnPoints.Count > 0;
	}

	#endregion		

	#region Spawn

	public virtual void OnDeadZombie()
	{
		numberZombiesAlive--;
		numberZombieCorpses++;

		// Keeps the debug "(created)" figure in step with deaths; it is display data only.
		lastNumberCreated--;

		UpdateSpawnStats();
	}

	public void OnCorpseCleanup()
	{
		numberZombieCorpses--;
		if(spawnOnDeath)
		{
			// With the fixed limit one corpse is replaced by one zombie; otherwise the gap up to
			// zombieLimit is refilled.
			if(performanceType == PerformanceType.TurnOffDynamicZombieLimit)
			{
				SpawnSingleEnemy();
				
				// The alive count is raised here because SpawnSingleEnemy does not count the
				// zombie itself.
				numberZombiesAlive++;
				lastNumberCreated = 1;
			}
			else
			{
				SpawnAsNeeded();
			}
		}
		
		UpdateSpawnStats();
	}

	public int GetNumberZombiesAlive()
	{
		return numberZombiesAlive;
	}

	#endregion

	#region Spawn Location

	/// <summary>
	/// Determines how to choose spawn location (spawn area, edge of screen).
	/// </summary>
	public void ComputeSpawnCoords()
	{

		// When both options are off nothing is queued; when both are on one is chosen at random.
		if(!spawnAtSpawnAreas && !spawnAtEdgeOfScreen){}
		else if (spawnAtSpawnAreas && !spawnAtEdgeOfScreen)
		{
			GetSpawnCoordsSpawnArea();
		}
		else if (!spawnAtSpawnAreas && spawnAtEdgeOfScreen)
		{
			StartCoroutine(GetSpawnCoordsEdgeOfScreen());
		}
		else
		{
			int choose = Random.Range(0, 2);
			if(choose == 0)
			{
				GetSpawnCoordsSpawnArea();
			}
			else
			{
				StartCoroutine(GetSpawnCoordsEdgeOfScreen());
			}
		}

	}

	/// <summary>
	/// Gets the spawn coords using available spawn areas.
	/// </summary>
	public void GetSpawnCoordsSpawnArea()
	{
		//chose one of the spawn areas
		int rand = Random.Range(0, spawnAreas.spawnArea.Length);
		
		//position to spawn is anywhere in this range
		Bounds bounds = spawnAreas.spawnArea[rand].bounds;
		float spawnX = Random.Range(bounds.min.x, bounds.max.x);
		float spawnZ = Random.Range(bounds.min.z, bounds.max.z);

		// Fixed small height above the area's bounds.
		spawnPoints.Add(new Vector3(spawnX, 0.03f, spawnZ));
	}

	/// <summary>
	/// Gets the spawn coords using the edge of the screen.
	/// </summary>
	public IEnumerator GetSpawnCoordsEdgeOfScreen()
	{
		Vector3 viewportPoint = Vector3.zero;
		while(true)
		{

			// Viewport coordinates outside 0..1 aim just beyond the screen edges, so enemies
			// appear off camera; each side uses only part of its edge.
			switch(Random.Range(0, 4))
			{
				case 0:
					viewportPoint.x = Random.Range(0.3f, 0.9f);
					viewportPoint.y = -0.3f;
					break;
				case 1:
					viewportPoint.x = Random.Range(0f, 0.67f);
					viewportPoint.y = 1;
					break;
				case 2:
					viewportPoint.x = -0.1f;
					viewportPoint.y = Random.Range(0.3f, 1f);
					break;
				case 3:
					viewportPoint.x = 1.1f;
					viewportPoint.y = Random.Range(0f, 0.75f);
					break;
			}
			
			Ray ray = Camera.main.ViewportPointToRay(viewportPoint);
			RaycastHit hit;
			// Retries once per frame until a ray lands on Ground, so this coroutine can run
			// indefinitely if no such ray is found.
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity, spawnLayerMask))
			{
				if(hit.collider.gameObject.layer == groundLayer) // hit the ground
				{
					// Lifted 0.6 units above the hit point.
					spawnPoints.Add(hit.point + new Vector3(0f, 0.6f, 0f));
					break;
				}
			}
			yield return 0;
		}
	}

    #endregion

#region Update Spawn

	/// <summary>
	/// Starts the spawning process.
	/// </summary>
	public virtual void StartSpawning()
	{

        if (!enableSpawning || !startIt)
        {
            return;
        }

		if(spawnConstantly)
		{
			// SpawnUpdate every 0.5 s after 0.1 s; the limit check starts after zombieLimit * 0.3
			// s, e.g. 3 s for a limit of 10.
			InvokeRepeating("SpawnUpdate", 0.1f, 0.5f);
			if(performanceType != PerformanceType.TurnOffDynamicZombieLimit)
			{
				InvokeRepeating("UpdateZombieLimit", zombieLimit * 0.3f, 1f);
			}
		}
		
		if( !spawnConstantly && spawnOnDeath )
		{
			SpawnAsNeeded();
		}
	
		if( debugLabel != null )
		{
			if( performanceType == PerformanceType.TurnOffDynamicZombieLimit )
				debugLabel.text = "Zombie Limit: " + zombieLimit;
		}
	}

	/// <summary>
	/// Stops the spawning process.
	/// </summary>
	public void StopSpawning()
	{
		// Cancels every Invoke on this component, including pending SpawnSingleEnemy and
		// ChangeToEndCount calls.
		CancelInvoke();
	}

	/// <summary>
	/// Updates the spawn process.
	/// </summary>
	protected virtual void SpawnUpdate()
	{
		// if spawning has not been started, do nothing
		if( !startIt )
			return;
	}

	/// <summary>
	/// Spawns as needed based on zombie limit.
	/// </summary>
	protected void SpawnAsNeeded()
	{	
		float spawnDelay = 0f;
		int spawnCount = 0;
		
		// Corpses count against the limit, so new zombies appear only as corpses are cleaned up.
		while( numberZombiesAlive + numberZombieCorpses < zombieLimit )
		{
			// Counted at scheduling time so the loop ends even though the spawns are delayed.
			numberZombiesAlive++;
			
			// Spawns are spread 0.1 s apart, e.g. a gap of 5 takes 0.4 s to fill.
			Invoke("SpawnSingleEnemy", spawnDelay);
			spawnCount++;
			
			// next zombie will be parabola pitched
			spawnDelay += 0.1f;
		}

		lastNumberCreated = spawnCount;

		UpdateSpawnStats();
	}

	/// <summary>
	/// Spawns a single enemy. Called by game modes.
	/// </summary>
	protected void SpawnSingleEnemy()
	{
		if( Mode.gameEnded )
			return;

		StartCoroutine(_SpawnSingleEnemy());
	}

	protected virtual IEnumerator _SpawnSingleEnemy()
	{
		yield break;
	}

	public virtual void OnSpawn()
	{
		if( performanceType != PerformanceType.TurnOffDynamicZombieLimit )
			Invoke ("UpdateZombieLimit", 2.0f );
	}

	private void UpdateSpawnStats()
	{
		if( debugLabel != null )
		{
			debugLabel.text = "Resolution: "
							+ Screen.width + "x" + Screen.height
							+ "\nLast FPS Reading: "
							+ lastFPS
							+ "\nLast Update: "
							+ lastSpawnTime
							+ "\nZombie Count: "
							+ numberZombiesAlive + "(" + lastNumberCreated + ")"
							+ "\nZombie Corpses: "
							+ numberZombieCorpses
							+ "\nZombie Limit: "
							+ zombieLimit + "(" + lastZombieLimitDelta + ")" + "\n";
		}
	}
#endregion

#region Performance Boosting

	/// <summary>
	/// Updates the zombie limit.
	/// </summary>
	private void UpdateZombieLimit()
	{
		lastSpawnTime = Time.time;
		lastFPS = fps;
		// Below maxZombieCount the limit rises one per call while fps is above the target;
		// MaintainMinimumFps can lower it to 1, MaintainMinimumZombieCount not below
		// minZombieCount.
		if(fps > minDesiredFps && zombieLimit < maxZombieCount)
		{
			zombieLimit++;
			lastZombieLimitDelta = 1;
		}else if(fps < minDesiredFps && performanceType == PerformanceType.MaintainMinimumFps && zombieLimit > 1
			|| (fps < minDesiredFps && performanceType == PerformanceType.MaintainMinimumZombieCount && zombieLimit > minZombieCount))
		{
			zombieLimit--;
			lastZombieLimitDelta = -1;
		}else
		{
			lastZombieLimitDelta = 0;
		}
		UpdateSpawnStats();
	}

#endregion

#region Cache Zombies

	public static Transform SelectZombiePrefab(EnemyType enemyType)
	{
        return SelectZombiePrefab(enemyType, OptionsScreen.UseRagdolls());
	}

	public static Transform SelectZombiePrefab(EnemyType enemyType, bool useRagdoll)
	{
        string ragdollDir = (useRagdoll ? "WithRagdoll/" : "NoRagdoll/");
		string enemyDir = string.Empty;
		if (enemyType == EnemyType.Normal)
		{
			// High-definition builds choose only the first two normal variants; others choose
			// among all four.
			int variant = Random.Range(0, Game.IsHighDef() ? 2 : 4);
			switch(variant)
			{
			case 0:
  				enemyDir = "NormalZombieFemale";
				break;
			case 1:
				enemyDir = "NormalZombieJerix";
				break;
			case 2:
				enemyDir = "NormalZombieLow";
				break;
			case 3:
				enemyDir = "NormalZombieRed";
				break;
			}
		}
		else if (enemyType == EnemyType.Lunger)
		{
			enemyDir = "Lunger";
      	}
		else if (enemyType == EnemyType.Spewer)
		{
			enemyDir = "Spewer";
		}
		else if (enemyType == EnemyType.RapidSpewer)
		{
			enemyDir = "SpewerRapid";
		}
		else if (enemyType == EnemyType.CloudSpewer)
		{
			enemyDir = "SpewerCloud";
		}
		else if (enemyType == EnemyType.Bloater)
		{
			enemyDir = "Bloater";
		}
		else if (enemyType == EnemyType.FastBloater)
		{
			enemyDir = "BloaterFast";
		}
		else if (enemyType == EnemyType.CloudBloater)
		{
			enemyDir = "BloaterCloud";
		}
		else
		{
			enemyDir = "Brute";
		}
		
		// Resource paths are "Zombies/<WithRagdoll|NoRagdoll>/<type>"; any unlisted type loads
		// Brute.
		return Resources.Load("Zombies/" + ragdollDir + enemyDir, typeof(Transform)) as Transform;
     }

	// instantiate zombie to cache
	private Zombie AddNormalZombieToCache()
	{
		Transform zombieClone = Instantiate(SpawnSystem.SelectZombiePrefab(EnemyType.Normal),
											Vector3.zero,
											transform.rotation) as Transform;
		
		zombieClone.gameObject.name = "Normal Zombie Cached " + (normalZombieCache.Count + 1);
		
		normalZombieCache.Add(zombieClone.gameObject);

		// Runs Start by hand before CacheInit so the cached zombie is set up before first use.
		Zombie zombieScript = Zombie.GetZombieScript(zombieClone.gameObject);
		zombieScript.Start();
		zombieScript.CacheInit();

		return zombieScript;
	}

	protected void InitializeNormalZombieCache()
	{
		normalZombieCache.Clear();
		if( !enableSpawning )
		{
			return;
		}

		
		if( useNormalZombieCache )
		{	
			if( preloadNormalZombieCache )
			{
        		// Preloads minZombieCount zombies.
        		for (int i = 0; i < minZombieCount; i++)
				{
					AddNormalZombieToCache();
				}
			}
		}
	}

	// Dump zombie prefab list and force system to do a garbage collect.
	public void ClearNormalZombieCache()
	{
		foreach (GameObject obj in normalZombieCache)
		{
			// Go ahead dump this.
			if (obj == null)
			{
				continue;
			}

			Destroy(obj);
			// Collects once per destroyed object.
			System.GC.Collect();
		}
		normalZombieCache.Clear();
	}

	protected void UseNormalZombieCache(Vector3 spawnPt)
	{
		foreach(GameObject zobj in normalZombieCache)
		{
			// Make sure there exists a obj that we can grab a reference to the 
			// Zombie Script from.
			if (zobj == null)
				continue;

			if(!zobj.active)
      		{
                Zombie zombieScript = Zombie.GetZombieScript(zobj);

        		// use cached zombie
       			zombieScript.CacheActivate(spawnPt);
				return;
			}
		}
		
		// if there are no cached zombies, add to cache
        if (normalZombieCache.Count < zombieLimit)
        {
            Zombie zombieScript = AddNormalZombieToCache();
            zombieScript.CacheActivate(spawnPt);
        }
	}

#endregion

	// Draw debug rays of outside screen and spawn points.
	private void Update()
	{
		// Time.timeScale / Time.deltaTime gives frames per real second, e.g. 0.5 / 0.025 = 20 at
		// half speed.
		fps = Time.timeScale / Time.deltaTime;

		foreach( Vector3 ray in failedSpawnRays )
		{
			Debug.DrawRay(Camera.main.transform.position, ray, Color.red);
		}
		
		foreach( Vector3 failedSp in failedSpawnPoints )
		{
			Debug.DrawLine(failedSp, failedSp + new Vector3(0, 0.5f, 0), Color.red);
		}
	
		foreach( Vector3 sp in spawnPoints )
		{
			Debug.DrawLine(Camera.main.transform.position, sp, Color.green);
		}
	}
}
