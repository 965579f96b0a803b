/*
 * Sets up a combat map. Awake creates the combat GUI for the current resolution and pins the shoot
 * joystick to the right edge of the screen. Start scales projectile damage to the player by
 * difficulty, sets up zombie layers, drop items, camera limits and the spawn system, spawns the
 * chosen character, picks the music and builds a new loading screen. Spawning, the player timer
 * and the crosshair begin in OnHideLoadingScreen. It is called at once when no earlier loading
 * screen is showing; otherwise the player stays disabled and that screen gets this object as its
 * onFinishedCallbackObject.
 */
using UnityEngine;

public class MapInitializer : MonoBehaviour 
{
	/// <summary>
	/// Passed to PlayerMovement.SetLimits in Start, in the order left, right, up, down.
	/// </summary>
	public float playerLeftLimit = -32;
	public float playerRightLimit = 32;
	public float playerUpLimit = 31;
	public float playerDownLimit = -14.7f;
	
	public float camLeftLimit = -6;
	public float camRightLimit = 6;
	public float camUpLimit = 6;
	public float camDownLimit = -6;
    /// <summary>
    /// Base name of an optional barrier prefab; if it is empty, no barrier is created.
    /// </summary>
    public string playerBarrierPrefabName = string.Empty;

	public CamMovement cam;

    public bool spawnAtEdgeOfScreen = true;

    public bool nightMode = false;

    public bool forceVertexLit = false;

    /// <summary>
    /// Static, so the loading screen built in Start can be reached through the class itself.
    /// </summary>
    public static LoadingScreen loadingScreen = null;

	void Awake()
	{
		// making sure the other singletons are initialized.
		Game.Init();
        
		// load combatgui
        Instantiate(Resources.Load("Gui/" + Game.GetResolutionUsed() + "/CombatGui"));
        GUITexture joyShootGui = GameObject.Find("ShootJoystick").guiTexture;
        Joystick joyShootScript = GameObject.Find("ShootJoystick").GetComponent<Joystick>();
        
        Rect pxIn = joyShootGui.pixelInset;
        // Centres the joystick graphic on its touch area. For example, a 1024-pixel screen, a
        // 200-wide area and a 64-wide graphic give x = 1024 - (100 + 5 + 32) = 887.
        pxIn.x = Screen.width - (joyShootScript.extentsRect.width / 2 + 5 + (joyShootGui.pixelInset.width / 2));
        joyShootGui.pixelInset = pxIn;

        pxIn = joyShootScript.extentsRect;
        // Places the touch area's right edge 5 pixels in from the screen's right edge.
        pxIn.x = Screen.width - joyShootScript.extentsRect.width - 5;
        joyShootScript.extentsRect = pxIn;
        
	}
	
	public bool spawnAtSpawnAreas = false;

	/// <summary>
	/// The spawn system for the current game mode, set by InitializeSpawnSystem from Start, and
	/// again from OnHideLoadingScreen if it is still null.
	/// </summary>
	SpawnSystem ss;

	Player player = null;
	
    // Use this for initialization
	void Start() 
	{
        // just in case the loading screen didn't do its job
        PauseControl.GetSingleton().UnpauseGame();

        //Scale damage to the player by difficulty
        int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
        // Difficulty 0 halves the damage, 2 multiplies it by 1.25, and 1 or any other value leaves
        // it unchanged; with the int cast, a damageToPlayer of 5 becomes 2, 5 or 6.
        float damageMultiplier = 1;
        if (difficulty == 0)
        {
            damageMultiplier = 0.5f;
        }
        else if (difficulty == 2)
        {
            damageMultiplier = 1.25f;
        }
        // Only ProjectileInfo components present in the scene at this point are scaled.
        ProjectileInfo[] allProjectiles = FindObjectsOfType(typeof(ProjectileInfo)) as ProjectileInfo[];

        foreach (ProjectileInfo p in allProjectiles)
        {
            p.usedDamageToPlayer = (int)(p.damageToPlayer * damageMultiplier);
        }
		// set up the zombie layers
		Zombie.SetCharactersLayer(LayerMask.NameToLayer("Characters"));
		Zombie.SetNoCollisionLayer(LayerMask.NameToLayer("NoCollision"));
		Zombie.SetHitBoxLayer(LayerMask.NameToLayer("ZombieHitBox"));
		Zombie.SetTouchableLayer(LayerMask.NameToLayer("Touchable"));

        GameObject dropItemsGo = GameObject.Find("DropItems");
        if (dropItemsGo != null)
        {
            DropItems dropItemsScript = dropItemsGo.GetComponent<DropItems>();

            dropItemsScript.Init();
        }

        // Caps Time.deltaTime at 0.1 seconds per frame.
        Time.maximumDeltaTime = 0.1f;


        cam.SetLimits(camLeftLimit, camRightLimit, camUpLimit, camDownLimit);

        // Runs before the player is created so that ss exists for the SetInNightMode call further
        // down.
        InitializeSpawnSystem();

        // create the player.
        Vector3 spawnPos = GameObject.FindGameObjectWithTag("Spawn").transform.position;

        // Combines the ragdoll option and the stored character into a path; for example,
        // Player/NoRagdoll/Male when ragdolls are off and no character was saved.
        string withOrWithoutRagdoll = OptionsScreen.UseRagdolls() ? "WithRagdoll/" : "NoRagdoll/";
        string charChosen = PlayerPrefs.GetString("Character", "Male");
        
        string playerPath = "Player/" + withOrWithoutRagdoll + charChosen;

        GameObject playerGo = Instantiate(Resources.Load(playerPath, typeof(GameObject)) as GameObject, spawnPos, Quaternion.identity) as GameObject;

        //set caches		
        player = Player.GetPlayerScript(playerGo);

        if(nightMode)
        {
            // create flashlight
            string flashlightPrefabName = "FlashlightPerPixel";
            if (iPhoneSettings.generation != iPhoneGeneration.Unknown || forceVertexLit)//on a known iOS device use the fixed function pipeline shader
            {
                flashlightPrefabName = "FlashlightVertexLit";
            }
            Transform flashlightPrefab = Resources.Load("Flashlight/" + flashlightPrefabName, typeof(Transform)) as Transform;
            Transform flashlight = Instantiate(flashlightPrefab) as Transform;
            // Parenting to the muzzle makes the flashlight follow the player's aim.
            flashlight.position = player.muzzle.position;
            flashlight.parent = player.muzzle;
        }

        ss.SetInNightMode(nightMode);

        PlayerMovement playerMovement = playerGo.GetComponent<PlayerMovement>();
        playerMovement.SetLimits(playerLeftLimit, playerRightLimit, playerUpLimit, playerDownLimit);

        AimCoords aimCoords = GM.GetComponent<AimCoords>(GameObject.Find("AimCoords"));
        aimCoords.Init(player);

        cam.SetPlayer(playerGo.transform);


        //very special code for easter egg (code kind of invades other prefab, but its quite necessary to be done this way
        bool normalOn = PlayerPrefs.GetInt("SpawnNormals", 1) == 1;
        bool lungerOn = PlayerPrefs.GetInt("SpawnLungers", 1) == 1;
        bool bloaterOn = PlayerPrefs.GetInt("SpawnBloaters", 1) == 1;
        bool spewerOn = PlayerPrefs.GetInt("SpawnSpewers", 1) == 1;
        bool bruteOn = PlayerPrefs.GetInt("SpawnBrutes", 1) == 1;

        // The breakdance scene replaces combat music and spawns in two cases: Survival on the full
        // version with all five zombie types switched off, or the free version with normals and
        // lungers off.
        if ((Mode.currentGameMode == GameMode.Survival && Game.IsFullVersion() &&
            !normalOn && !lungerOn && !bloaterOn && !spewerOn && !bruteOn) ||
            (Game.IsFreeVersion() && !normalOn && !lungerOn))
        {
            MusicControl.GetSingleton().LoadBreakDanceMusic();
            
            Transform toSpawn = Resources.Load("EasterEggs/Breakdance", typeof(Transform)) as Transform;
            Instantiate(toSpawn, new Vector3(0, 0, 2), Quaternion.identity);
            
        }
        else
        {
        	MusicControl.GetSingleton().LoadCombatMusic();
        }

        //now look for the MenuLoadingScreen (we are expecting it to exist)
        GameObject loadingGo = GameObject.Find("MenuLoadingScreenFull");
        // Loading screens are searched for under three names in turn, and the first one found is
        // used.
        if(loadingGo == null)
        {
            loadingGo = GameObject.Find("MenuLoadingScreenFree");
        }
        if(loadingGo == null)
        {
            loadingGo = GameObject.Find("OldGameLoadingScreen");
        }
        //if found and showing, let it us know when it is done.
        if (loadingGo != null && loadingGo.GetComponent<LoadingScreen>().HasStarted())
        {
            LoadingScreen prevLS = loadingGo.GetComponent<LoadingScreen>();
            prevLS.onFinishedCallbackObject = gameObject;
            player.enabled = false;
        }
        else
        {
            Debug.LogWarning("Previous loading screen game object could not be found. Going ahead and spawning zombies now.");
            // With no showing loading screen to wait for, spawning starts at once.
            OnHideLoadingScreen();
        }
		
		//now instantiate our own loading screen
        
        if (Game.IsFreeVersion())
        {
            loadingGo = Instantiate(Resources.Load("Game/LoadingScreenFree", typeof(GameObject))) as GameObject;
        }
        else
        {
		    loadingGo = Instantiate(Resources.Load("Game/LoadingScreenFull", typeof(GameObject))) as GameObject;            
        }
        // setup this loading screen
        if (loadingGo != null)
        {
            loadingScreen = loadingGo.GetComponent<LoadingScreen>();

            if (loadingScreen == null)
            {
                Debug.LogWarning("MapInitializer: LoadingScreen component not found in " + loadingGo.name + ".");
            }

            // The new name matches the third name that the lookup above searches for.
            loadingGo.name = "OldGameLoadingScreen";

            loadingScreen.hideAds = false;
            loadingScreen.showAds = true;

            GlobalMenuAssets globalAssets = GlobalMenuAssetsLoader.GetGlobalMenuAssets();
            
            loadingScreen.SetMessageStyle(globalAssets.guiSkin.GetStyle("LoadingScreenTip"));
        }
        else
        {
            Debug.LogWarning("MapInitializer: Loading Screen not found. Make sure there are prefabs named LoadingScreenFree and LoadingScreenFull in the Assets/Resources/Game/ folder and they have the LoadingScreen component in them.");
        }

        // instantiate any barriers we have
        if (playerBarrierPrefabName != string.Empty)
        {
            string resolution = "480x320";
            // Tries the barrier made for the current resolution first, then the 480x320 one; if
            // neither loads, no barrier is created.
            GameObject barrierGo = Resources.Load("PlayerBarriers/" + playerBarrierPrefabName + "PlayerBarrier" + Game.GetResolutionUsed()) as GameObject;

            if (barrierGo == null)
            {
                barrierGo = Resources.Load("PlayerBarriers/" + playerBarrierPrefabName + "PlayerBarrier" + resolution) as GameObject;
            }

            if(barrierGo != null)
            {
                Instantiate(barrierGo);
            }
        }
        
	}
	
    /// <summary>
    /// Re-enables the player, starts its timer and the music, starts spawning (creating the spawn
    /// system first if needed) and shows the crosshair.
    /// </summary>
    public void OnHideLoadingScreen()
    {
		// invoke the start of the spawn system.
        player.enabled = true;
        player.StartTimer();
        MusicControl.GetSingleton().PlayCurrentMusic();

        if (ss == null)
        {
            InitializeSpawnSystem();
        }
		ss.StartSpawning();

        CrossHair crosshair = GM.GetComponent<CrossHair>(GameObject.Find("GameData/CrossHair"));
        crosshair.ShowCrosshair();
    }

    /// <summary>
    /// Picks the Survival or Assault spawn system under GameData by game mode, copies this map's
    /// spawn placement flags into it and calls its Init. On the iPhone player it also turns
    /// increasingLimit off and useNormalZombieCache on.
    /// </summary>
    void InitializeSpawnSystem()
    {
        // set spawner
        if (Mode.currentGameMode == GameMode.Survival)
            ss = GM.GetComponent<SpawnSystemSurvival>(GameObject.Find("GameData/SpawnSystemSurvival"));
        else
            ss = GM.GetComponent<SpawnSystemAssault>(GameObject.Find("GameData/SpawnSystemAssault"));

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ss.increasingLimit = false;
            ss.useNormalZombieCache = true;
        }

        MusicControl.GetSingleton().PlayCurrentMusic();

        ss.spawnAtSpawnAreas = this.spawnAtSpawnAreas;
        ss.spawnAtEdgeOfScreen = this.spawnAtEdgeOfScreen;

        ss.Init();
    }
}
