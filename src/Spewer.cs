using UnityEngine;

/// <summary>
/// Stationary zombie that shoots green projectiles at a player.
/// </summary>
public class Spewer : Zombie 
{
 	/// <summary>
	/// How many times the Shoot animation is played.
	/// </summary>
	public int burstCount = 1;

	/// <summary>
	/// How long to wait before playing the Shoot animation again.
	/// </summary>
	public float burstInterval = 0.5F;
	/// <summary>
	/// Bursts started in the current attack, compared with burstCount.
	/// </summary>
	private int currentBurstCount;
	private float timeSinceLastBurst;
	
	/// <summary>
	/// Where the projectile should spawn from.
	/// </summary>
	public Transform mouth;
	
	/// <summary>
	/// How long projectile should travel.
	/// </summary>
	public float projectileTravelDuration = 1.0F;
	
	/// <summary>
	/// The spline path.
	/// </summary>
	public GameObject projectileSplinePath;
	private SplinePathMover projectileSplineMover;
	
	/// <summary>
	/// The name of the information file.
	/// </summary>
	public string projectileInfoName = "Spewer";
	
	/// <summary>
	/// Weapon info object for projectiles.
	/// </summary>
	private ProjectileInfo projectileInfo;
	/// <summary>
	/// Ensures one shot per playback of the Shoot animation.
	/// </summary>
	private bool madeShotInThisAnim;
	
	/// <summary>
	/// Initialize.
	/// </summary>
	public override void Start() 
	{
		base.Start();
		projectileSplineMover = GM.GetComponent<SplinePathMover>(projectileSplinePath);
		if (projectileSplinePath == null)
		{
			Debug.LogError ("Spewer: projectileSplinePath not found.");
		}
		if (projectileSplineMover == null)
		{
			Debug.LogError ("Spewer: projectileSplineMover not found.");
		}
		if (enableAnimation)
		{
			zombieAnimation["Shoot"].wrapMode = WrapMode.Once;
		}
		projectileInfo = GM.GetComponent<ProjectileInfo>(GameObject.Find ("GameData/CombatData/Zombie/" + projectileInfoName));
	}
	
	/// <summary>
	/// Reset the burst state so the next attack starts a fresh burst.
	/// </summary>
	protected override void OnStopAttacking()
	{
		base.OnStopAttacking();
		currentBurstCount = 0;
		madeShotInThisAnim = false;
	}
	
	/// <summary>
	/// Spewer-specific attack.
	/// </summary>
	protected override void ProcessAttack()
	{
		// if already dead, stop attacking
		if (IsDead()) 
		{
			return;
		}
		
		bool startedAttack = false;
		
		// give zombie their first attack
		if (IsOnScreen() && InAttackRange())
		{
			// if delay between attacks has passed
			if (CanAttackNow() || !firstAttack)
			{
				if (NotInState(CharacterState.Attacking))
				{
					firstAttack = true;
					SetState(CharacterState.Attacking);
					// Holds the start time of this attack for the cooldown check.
					timeSinceLastAttack = Time.time;
					startedAttack = true;
				}
			}
		}
		// Player on screen and in range, but no attack started because of the cooldown, so idle.
		if (!startedAttack && IsOnScreen() && InAttackRange() && NotInState(CharacterState.Attacking))
		{
			SetState(CharacterState.Idle);
		}
		
		// Animation management
		bool isTimePassed = Mathf.Abs(Time.time - timeSinceLastBurst) >= burstInterval;
		
		if (InState(CharacterState.Attacking))
		{
			// Bursts start at least burstInterval apart, until burstCount bursts have begun.
			if (isTimePassed && currentBurstCount < burstCount)
			{
				// The previous playback started but never reached its shot point. Fire the missed
				// shot before restarting the animation.
				if (zombieAnimation["Shoot"].normalizedTime > 0F 
				    && !madeShotInThisAnim)
				{
					LaunchProjectile(player.transform.position);
				}
				
				timeSinceLastBurst = Time.time;
				currentBurstCount++;
				madeShotInThisAnim = false;
				
				// if it has animations, use the animation to control the number of shots
				// if not, play loop for animationBurstCount 
				if (enableAnimation)
				{
					zombieAnimation.Rewind("Shoot");
					zombieAnimation.CrossFade("Shoot");
				}
				else
				{
					// Without animation, each burst fires exactly one shot here.
					LaunchProjectile(player.transform.position);
				}
			}
			// With animation, the shot fires once normalizedTime passes 0.32, about a third of the
			// way in.
			if (enableAnimation)
			{
				// fire the shot partway through the animation
				if (zombieAnimation["Shoot"].normalizedTime > 0.32F
				    && !madeShotInThisAnim)
				{
					madeShotInThisAnim = true;
					LaunchProjectile(player.transform.position);
				}
				// stop shooting at the end of the last animation
				if (!zombieAnimation["Shoot"].enabled
				    && currentBurstCount == burstCount)
				{
					// The attack ends only after the last burst's animation has stopped.
					currentBurstCount = 0;
					madeShotInThisAnim = false;
					SetState(CharacterState.Idle);
				}
			}
			// Without animation, the attack ends with the last burst's shot; leaving Attacking
			// resets the burst count.
			else if (currentBurstCount == burstCount)
			{
				SetState(CharacterState.Idle);
			}
		}
	}
	
	#region Utility
	/// <summary>
	/// Launch projectile.
	/// </summary>
	private void LaunchProjectile(Vector3 target)
	{
		// Every shot reuses one spline path, so it is re-aimed before the projectile reads it.
		projectileSplineMover.UpdateOrigin(mouth.position);
		projectileSplineMover.UpdateTarget(target);	
		
		Rigidbody rb = Instantiate(projectileInfo.prefab, mouth.position, mouth.rotation) as Rigidbody;
		GM.GetComponent<GrenadeObject>(rb).SetProjectileInfo(projectileInfo);

		// The projectile must not collide with its own shooter as it spawns.
		Physics.IgnoreCollision(hitbox, rb.collider);
		Physics.IgnoreCollision(controller, rb.collider);
		
		SplineController sc = GM.GetComponent<SplineController>(rb);
		if (sc == null)
		{
			Debug.LogError ("Spewer: Projectile needs to have a SplineController component in it!");
			return;
		}
		sc.splineRoot = projectileSplinePath;
		// Travel time scales with distance, with 0.7 as the lowest factor. With a 1 s duration,
		// half the initial distance takes 0.7 s and double the distance takes 2 s.
		sc.duration = Mathf.Max(projectileSplineMover.GetNormalizedLength(), 0.7F) * projectileTravelDuration;
		// Start is called right after the root and duration are set, before following begins.
		sc.Start ();		
		sc.FollowSpline();	
	}
	#endregion
}
