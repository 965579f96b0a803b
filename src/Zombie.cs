/*
 * Drives one enemy: each frame it turns toward the player, moves through a gravity-driven
 * CharacterController and attacks when close and visible, all gated by pause, death and game-end
 * flags. Damage comes from hits or a timed continuous source; at death it plays a ragdoll or die
 * animation, scores the kill, notifies the spawn system, may drop an item, sinks after one second
 * and is destroyed or returned to the pool after two. Pooled instances are hidden by CacheInit and
 * respawned by CacheActivate with state reset. The static layer setters must be called before
 * spawning.
 */
using UnityEngine;

public class Zombie : MonoBehaviour
{
	/// <summary>
	/// Passed with the enemy type to the killer's OnKill.
	/// </summary>
	public int scoreGiven = 100;

	//=== Inspector controls === (default values shown)
	protected int HP = 100;
	public int maxHP = 100;
	public float speed = 1.0f;
	public float turnSpeed = 5.0f;
	public float followFrequency = 1.0f; // How often (in seconds) the target updates
	public float attackDistance = 1.9f; // How close to target before attacking
	public int attackDamage = 4; // How much damage per attack
	public float attackDelay = 1.0f;
	
	public bool enableAnimation = true;
	
	protected GameObject player;
	protected Player playerScript;
	protected Transform playerTransform;
	
	public EnemyType zombieType;
	
	//=== Miscellaneous class variables ===
	private CharacterState state = CharacterState.Idle;
	protected Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Shared downward acceleration applied in FollowPlayer.
	/// </summary>
	protected static float gravity = 200f;
	/// <summary>
	/// Squared distance, so 2 units, inside which the zombie backs away from the player.
	/// </summary>
	protected static float tooCloseSquared = 4.0f;
	protected float animationSpeed = 1f;
	protected float yvel;
	/// <summary>
	/// Set one second after death; Update then only sinks the body at 1 unit per second until
	/// DestroyMe runs.
	/// </summary>
	private bool goDown;

	public Animation zombieAnimation;
	
	public BoxCollider hitbox;
	public BoxCollider touchbox;
	/// <summary>
	/// Layer numbers shared by all zombies and assigned in CacheActivate and DamageZombie, so the
	/// static setters must run first.
	/// </summary>
	private static int charactersLayer;
	private static int noCollisionLayer;
	private static int zombieHitBoxLayer;
	private static int touchableLayer;

	public AudioClip[] hurtSounds;
	public AudioClip[] deathSounds;
	
	/// <summary>
	/// Set by DisableRagdoll once a child Rigidbody is found; at death it chooses ragdoll physics
	/// over the Die clip.
	/// </summary>
	private bool hasRagdoll;
	
	// used for pooling
	private bool useInCache;
	
	private Renderer zombieRenderer;
	
	/// <summary>
	/// Climbs the parent chain from a struck child object until one carries a Zombie, so limb
	/// colliders resolve to their owner; logs and returns null if even the root has none.
	/// </summary>
	public static Zombie GetZombieScript(GameObject zGo) {
		while(GM.GetComponent<Zombie>(zGo) == null && zGo.transform.parent != null)
			zGo = zGo.transform.parent.gameObject;
		Zombie zombieScript = GM.GetComponent<Zombie>(zGo);
		if(zombieScript == null) {
			Debug.LogError("Zombie: Could not find gameobject's zombie script!");
			return null;
		}
		return zombieScript;
	}
	
	public static void SetCharactersLayer(int val) {
		charactersLayer = val;
	}
	
	public static void SetNoCollisionLayer(int val) {
		noCollisionLayer = val;
	}
	
	public static void SetHitBoxLayer(int val) {
		zombieHitBoxLayer = val;
	}
	
	public static void SetTouchableLayer(int val) {
		touchableLayer = val;
	}


	/// <summary>
	/// Viewport test with a 10% margin on every side, so a zombie at x 0.95 counts as off screen.
	/// </summary>
	protected bool IsOnScreen() {
		Vector3 screenPnt = Camera.main.WorldToViewportPoint(myTransform.position);
		return screenPnt.x > 0.1f && screenPnt.x < 0.9f && screenPnt.y > 0.1f && screenPnt.y < 0.9f;
	}
	
	/// <summary>
	/// Renderer visibility, which also holds near the screen edges that IsOnScreen excludes.
	/// </summary>
	protected bool IsOnScreenStrict() {
		return zombieRenderer.isVisible;
	}
	
	/// <summary>
	/// Marks the zombie as pooled, so DestroyMe recycles it instead of destroying it, then
	/// deactivates the object tree and parks it at y -10.
	/// </summary>
	public void CacheInit() {
		useInCache = true;
		
		// don't hurt player when hidden away
		SetState(CharacterState.Null);
		
		gameObject.active = false;
		gameObject.SetActiveRecursively(false);
		myTransform.position = new Vector3(0, -10, 0);
	}
	
	/// <summary>
	/// Clears death, attack and continuous-damage state, restores full HP and kinematic bones, and
	/// puts back the layers death switched to noCollisionLayer so the zombie can be hit and touched
	/// again.
	/// </summary>
	public void CacheActivate(Vector3 spawnPt) {
		goDown = false;
		isDead = false;
		firstAttack = false;
		damageContinously = false;
		continousDamager = null;
		
		HP = maxHP;
		DisableRagdoll();
		
		SetState(CharacterState.Moving);
		
		gameObject.active = true;
		gameObject.SetActiveRecursively(true);
		myTransform.position = spawnPt;
		
		// let player detect zombie
		gameObject.layer = charactersLayer;
		hitbox.gameObject.layer = zombieHitBoxLayer;
		if (touchbox != null) {
			touchbox.gameObject.layer = touchableLayer;
		}
		
		PlayMoveAnimation();
	}
		
	protected CharacterState GetState() {
		return state;
	}
	
	protected bool InState(CharacterState theState) {
		return state == theState;
	}
	
	protected bool NotInState(CharacterState theState) {
		return state != theState;
	}

	/// <summary>
	/// Repeated states return early, so the per-frame SetState(Moving) in FollowPlayer doesn't
	/// restart the move clip; leaving Attacking stamps the cooldown through OnStopAttacking.
	/// </summary>
	protected void SetState(CharacterState newState) {
		if (newState == state) {
			return;
		}
		
		if (state == CharacterState.Attacking) {
			OnStopAttacking();
		}
		
		if (newState == CharacterState.Moving) {
			PlayMoveAnimation();
		}
		else if (newState == CharacterState.Idle)
		{
			if (enableAnimation && zombieAnimation["Idle"]) { // some don't have idle animations
				zombieAnimation.CrossFade("Idle");
			}
		}
		
		state = newState;
	}

	/// <summary>
	/// Restarts the cooldown when an attack ends, so the next hit waits attackDelay from now.
	/// </summary>
	protected virtual void OnStopAttacking() {
		timeSinceLastAttack = Time.time;
	}

	/// <summary>
	/// Faces the player, then sets forward speed: zero when in range on screen or mid-attack,
	/// otherwise moving; within tooCloseSquared it backs off at full speed instead.
	/// </summary>
	protected virtual void FollowPlayer() {
		if(IsDead() || PauseControl.isPaused)
			return;
		
		myTransform.LookAt(playerTransform);	
	
		// fix x axis rotation
		Vector3 curRotation = myTransform.localEulerAngles;
		// LookAt pitches toward the player's height; zeroing x keeps the body upright.
		curRotation.x = 0f;
		myTransform.localEulerAngles = curRotation;
		
		velocity = new Vector3(0, 0, speed);
		// && binds tighter than ||, so a zombie in the Attacking state stops even when off screen.
		if (IsOnScreen() && InAttackRange() || InState(CharacterState.Attacking)) {
			velocity.z = 0;
		}
		else {
			SetState(CharacterState.Moving);
		}
		
		float diffSqr = (myTransform.position - playerTransform.position).sqrMagnitude;
		if (diffSqr < tooCloseSquared) {  // if too dang close
			velocity.z = -speed;
		}

		// Converts the local forward motion to world space before adding the vertical part, so
		// gravity isn't rotated.
		velocity = myTransform.TransformDirection(velocity);
		// In the air yvel falls by gravity each second, about 3.33 per frame at 60 fps; on the
		// ground a full -gravity push keeps the controller pressed to the floor.
		if (!controller.isGrounded) {
			yvel -= gravity * Time.deltaTime;
		}
		else {
			yvel = -gravity;
		}
		velocity.y = yvel;
		controller.Move(velocity * Time.deltaTime);
	}
	
	/// <summary>
	/// Normal enemies pick Move1 to Move3 and lungers Move1 or Move2, since Random.Range's int
	/// maximum is exclusive; others use Move. A random start time keeps zombies spawned together
	/// out of step.
	/// </summary>
	protected void PlayMoveAnimation() {
		if (!enableAnimation) {
			return;
		}
			
		string animName = "Move";
		if (zombieType == EnemyType.Normal) {
			int r = Random.Range(0, 3);
			if (r == 0) {
				animName = "Move1";
			}
			else if (r == 1) {
				animName = "Move2";
			}
			else {
				animName = "Move3";
			}
		}
		else if (zombieType == EnemyType.Lunger) {
			int r = Random.Range(0, 2);
			if (r == 0) {
				animName = "Move1";
			}
			else {
				animName = "Move2";
			}
		}
		zombieAnimation.CrossFade(animName);
		zombieAnimation[animName].normalizedTime = Random.Range(0f, 1f);
		zombieAnimation[animName].speed = animationSpeed;
	}
	
	protected bool InAttackRange() {
		float diffSqr = (myTransform.position - playerTransform.position).sqrMagnitude;
		// Squared lengths avoid a square root; with attackDistance 1.9 the limit is 3.61.
		return diffSqr <= attackDistance * attackDistance;
	}
	
	protected bool CanAttackNow() {
		return (Time.time - timeSinceLastAttack) >= attackDelay;
	}
	
	/// <summary>
	/// False after spawn, so the first attack in range lands without waiting for the cooldown.
	/// </summary>
	protected bool firstAttack;
	protected float timeSinceLastAttack;
	
	protected virtual void ProcessAttack() {
		if(IsDead() || PauseControl.isPaused)
			return;
		
		// Each landed hit damages the player and restarts the cooldown.
		if (IsOnScreenStrict() && InAttackRange()) {  // if will attack
			if (CanAttackNow() || !firstAttack) {  // attack now
				// trigger attack
				firstAttack = true;
				SetState(CharacterState.Attacking);
				playerScript.Damage(attackDamage, myTransform.position, Vector3.zero);
				timeSinceLastAttack = Time.time;
			}
		}
		// Uses the stricter viewport test, so a zombie near the screen edge returns to Moving even
		// right after attacking.
		if (!IsOnScreen() || !InAttackRange()) {
			SetState(CharacterState.Moving);
		}
	}
	
	protected CharacterController controller;

	protected Transform myTransform; // cached transform
	
	private float timeSinceLastHurt;
	private bool damageContinously;
	private Player continousDamager;
	private int continousDamage;
	private float hurtDelay;

	private SpawnSystem zombieSpawn;
	
	public void Awake() {
		zombieRenderer = GetComponentInChildren<Renderer>();
		
		controller = GM.GetComponent<CharacterController>(this);
		myTransform = transform;
	}

	protected bool isInitialized;

	/// <summary>
	/// Guarded by isInitialized because DamageZombie may call it for a zombie that dies before its
	/// own Start has run.
	/// </summary>
	public virtual void Start() {
		if(isInitialized) return;
		
		HP = maxHP;
		// Default difficulty is 1; easy halves damage with integer division (4 becomes 2), hard
		// multiplies by 1.25 and truncates (4 becomes 5).
		int diff = PlayerPrefs.GetInt("Difficulty", 1);
		if(diff == 0) // easy
			attackDamage /= 2;
		else if(diff == 2) // hard
			attackDamage = (int) (attackDamage * 1.25f);
			
		// Find the player
		if(player == null) {
			player = GameObject.FindWithTag("Player");
			if(player == null) {
				// isInitialized stays false, so Update does nothing before the object goes.
				Destroy(gameObject);
				return;
			}
			playerTransform = player.transform;
		}
		playerScript = Player.GetPlayerScript(player);


		// Found by path under GameData; for any other mode it stays null and death and cleanup
		// notices are skipped.
		if(Mode.currentGameMode == GameMode.Assault) {
			zombieSpawn = GM.GetComponent<SpawnSystemAssault>(GameObject.Find("GameData/SpawnSystemAssault"));
		}
		else if(Mode.currentGameMode == GameMode.Survival) {
			zombieSpawn = GM.GetComponent<SpawnSystemSurvival>(GameObject.Find("GameData/SpawnSystemSurvival"));
		}


		dropItems = GM.GetComponent<DropItems>(GameObject.FindWithTag("DropItems"));
		
		//========
		zombieAnimation.wrapMode = WrapMode.Loop;
		// Every clip loops except Die, which plays once.
		if(zombieAnimation["Die"]) {
			zombieAnimation["Die"].wrapMode = WrapMode.Once;
			zombieAnimation["Die"].layer = 1; // add 1 so that "Die" animation has a higher priority than other animations
		}
		
		SetState(CharacterState.Moving);

		// Also records whether child rigidbodies exist.
		DisableRagdoll();
		
		// don't collide with anything else (eg: zombies shouln't collide with each other)
		Collider thisCollider = controller;
		// Each child collider, such as the hitbox, ignores the controller's own collider.
		foreach (Collider childCollider in GetComponentsInChildren(typeof(Collider))) {
			if (childCollider != thisCollider) {
				Physics.IgnoreCollision(childCollider, thisCollider);
			}
		}

		isInitialized = true;
	}

	/// <summary>
	/// Order each frame: move, then attack, then continuous damage. Skipped while sinking, dead,
	/// paused, without a player, or after game end on builds; in the editor zombies keep acting
	/// after the game ends.
	/// </summary>
	void Update() {
		if(!isInitialized) return;
		if(goDown) {
			this.myTransform.Translate(0, -1 * Time.deltaTime, 0);
			return;
		}
		
		if(IsDead() || PauseControl.isPaused || playerScript == null
			|| (Mode.gameEnded 
				&& Application.platform != RuntimePlatform.WindowsEditor
				&& Application.platform != RuntimePlatform.OSXEditor
				))
			return;	
		
		FollowPlayer();
		ProcessAttack();
		UpdateContinousDamage();
	}
	
	private bool isDead;
	protected bool IsDead() {
		return isDead;
	}

	/// <summary>
	/// The ragdoll force points from the zombie's origin toward the bullet position.
	/// </summary>
	public void OnHit(Player owner, int damage, Vector3 bulletPos, Quaternion bulletRot) {
		DamageZombie(owner, damage, bulletPos, bulletRot, bulletPos - myTransform.position);
		playerScript.OnHitZombie();
	}
	
	public void DamageZombie(Player damager, int damage, Vector3 pos, Quaternion rot, Vector3 explodeForce) {
		// FX
		Instantiate(Resources.Load("FX/Hit", typeof(GameObject)) as GameObject, pos, rot);
		
		
		// The HP > 0 test makes death fire once; e.g. HP 30 and damage 40 kills, while later hits
		// on a dead zombie only subtract HP and play hurt sounds.
		if(HP > 0 && HP - damage <= 0) {
			// Dies!			
			HP = 0;
			isDead = true;
			
			if(!this.isInitialized) {
				Debug.LogWarning("Zombie.DamageZombie() Did not have a chance to initialize self upon death. Initializing.");
				Start();
			}
			
			if(hasRagdoll) {
				zombieAnimation.Stop();
				EnableRagdoll(explodeForce);
			}
			else {
				if(enableAnimation && zombieAnimation["Die"]) {
					zombieAnimation.CrossFade("Die", 0.2f, PlayMode.StopAll);
				}
			}
			
			if (OptionsScreen.IsSoundsAllowed() && deathSounds.Length > 0) {
				AudioClip sound = deathSounds[Random.Range(0, deathSounds.Length)];
				AudioSource.PlayClipAtPoint(sound, myTransform.position);
			} 
			
			// Unpooled zombies lose controller and colliders for good; pooled ones keep them on a
			// layer that collides with nothing until CacheActivate restores it.
			if (!useInCache) {
				Destroy(GM.GetComponent<CharacterController>(this));
				Destroy(this.hitbox);
				if (touchbox != null) {
					Destroy(touchbox);
				}
			} else {
				// collidable with nothing [same as "Ragdoll" layer]
				gameObject.layer = noCollisionLayer;
				hitbox.gameObject.layer = noCollisionLayer;
				if (touchbox != null) {
					touchbox.gameObject.layer = noCollisionLayer;
				}
			}
			
			// Subclass hook, run before scoring and spawn notices.
			OnDeath(damager);
			if(damager != null)
				damager.OnKill(zombieType, scoreGiven);
			
			if(zombieSpawn != null)
				zombieSpawn.OnDeadZombie();
			
			SpawnDropItem();
			
			// After 1 s Update starts sinking the body; after 2 s DestroyMe cleans up.
			Invoke("GoDown", 1f);			
			Invoke("DestroyMe", 2f);
		}
		else {
			HP -= damage;
			
			if (OptionsScreen.IsSoundsAllowed() && hurtSounds.Length > 0) {
				AudioClip sound = hurtSounds[Random.Range(0, hurtSounds.Length)];
				AudioSource.PlayClipAtPoint(sound, myTransform.position);
			}
		}
	}
	
	private void PutBloodSplatter() {
		
	}
	
	private void GoDown() {
		goDown = true;
	}
	
	/// <summary>
	/// Notifies the spawn system first, then re-parks a pooled zombie with its clip stopped or
	/// destroys the object.
	/// </summary>
	private void DestroyMe() {
		if(zombieSpawn != null) {
			zombieSpawn.OnCorpseCleanup();
		}
		
		if (useInCache) {
			CacheInit();
			zombieAnimation.Stop();
		} else {
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Update applies this damage every damageDelay seconds until StopContinousDamage; the first
	/// tick can fire at once if the last hurt is old.
	/// </summary>
	public void DamageZombieContinously(Player owner, int damage, float damageDelay) {
		this.damageContinously = true;
		this.continousDamager = owner;
		this.continousDamage = damage;
		hurtDelay = damageDelay;
	}
	
	public void StopContinousDamage() {
		this.damageContinously = false;
	}
	
	private void UpdateContinousDamage() {
		// E.g. damage 5 every 0.5 s kills a 100 HP zombie on the 20th tick, about 9.5 s after the
		// first; once dead, Update stops ticking.
		if(damageContinously && Time.time - timeSinceLastHurt >= hurtDelay) {
			DamageZombie(continousDamager, continousDamage, myTransform.position, myTransform.rotation, Vector3.zero);
			timeSinceLastHurt = Time.time;
		}
	}
	
	// called when the zombie has died
	protected virtual void OnDeath(Player damager) {
		// if derived class implement this, must be sure to call this base method
	}
	
	
	private DropItems dropItems;
	
	/// <summary>
	/// Random.Range(0, 100) yields 0 to 99, so 26 of the 100 values spawn an item.
	/// </summary>
	private void SpawnDropItem() {
		if(Random.Range(0, 100) <= 25)
			Instantiate(dropItems.PickDropItemToSpawn(), myTransform.position, Quaternion.identity);
	}
	
	private void SureSpawnDropItem() {
		Instantiate(dropItems.PickDropItemToSpawn(), myTransform.position, Quaternion.identity);
	}
	
	/// <summary>
	/// Kinematic, gravity-free bodies leave the bones to the animation; hasRagdoll becomes true
	/// only if at least one body exists.
	/// </summary>
	private void DisableRagdoll() {
		foreach (Rigidbody body in GetComponentsInChildren(typeof(Rigidbody))) {
			hasRagdoll = true;
			body.isKinematic = true;
			body.useGravity = false;
		}
	}
	
	/// <summary>
	/// Hands the bones to physics and applies the death force to each body.
	/// </summary>
	private void EnableRagdoll(Vector3 explodeForce) {
		foreach (Rigidbody body in GetComponentsInChildren(typeof(Rigidbody))) {
			body.isKinematic = false;
			body.useGravity = true;
			body.AddForce(explodeForce);
			
		}
	}
}
