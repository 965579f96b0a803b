using UnityEngine;

/// <summary>
/// A suicide zombie that goes after players.
/// </summary>
public class Bloater : Zombie
{
	/// <summary>
	/// Projectile info object for the explosion.
	/// </summary>
	private ProjectileInfo explosionInfo;

	/// <summary>
	/// The name of the information file.
	/// </summary>
	public string explosionInfoName = "Bloater";

	/// <summary>
	/// Scaler of Move animations.
	/// </summary>
	public float moveAnimationSpeed = 1.0F;

	/// <summary>
	/// The explosion count down time.
	/// </summary>
	public float explosionCountDown = 3.0F;


	/// <summary>
	/// The explosive object.
	/// </summary>
	public Transform explosionPrefab;

	/// <summary>
	/// If explosion was triggered or not.
	/// </summary>
	private bool explosionTriggered;

	/// <summary>
	/// At what time was explosion triggered.
	/// </summary>
	private float timeExplosionTriggered;
	
	/// <summary>
	/// Initialize.
	/// </summary>
	public override void Start() 
	{
		base.Start ();
		// Looked up by its scene path. If it is missing, this only logs an error and Start carries
		// on.
		explosionInfo = GM.GetComponent<ProjectileInfo>(GameObject.Find ("GameData/CombatData/Zombie/" + explosionInfoName));
		if (explosionInfo == null)
		{
			Debug.LogError ("Projectile Info for bloater not found");
		}
		zombieAnimation["Move"].normalizedSpeed = moveAnimationSpeed;
	}
	
	/// <summary>
	/// Bloater-specific AI.
	/// </summary>
	protected override void FollowPlayer() 
	{
		// Once the countdown starts, the bloater stops moving and turning. Only ProcessAttack acts
		// after that.
		if (explosionTriggered)
		{
			return;
		}
		if (InAttackRange()) 
		{
			explosionTriggered = true;
			timeExplosionTriggered = Time.time;
			zombieAnimation.CrossFade("Countdown");
			return;
		}

		transform.LookAt(player.transform);
		Vector3 ea = transform.localEulerAngles;
		// Zero the pitch so a player higher or lower doesn't tilt the body.
		ea.x = 0;
		transform.localEulerAngles = ea;
		Vector3 directionVector = new Vector3(0, 0, speed);		
		directionVector = transform.TransformDirection(directionVector);
		
		//gravity
		if (!controller.isGrounded) 
		{
			// Falling speed builds while airborne and resets on landing.
			yvel -= gravity*Time.deltaTime;
		} 
		else 
		{
			yvel = 0;
		}
		directionVector.y = yvel;
		
		controller.Move(directionVector * Time.deltaTime);
	}

	/// <summary>
	/// Bloater attack.
	/// </summary>
	protected override void ProcessAttack()
	{
		// With the default 3 second countdown, a trigger at 10 s fires at 13 s.
		if (explosionTriggered && Time.time >= timeExplosionTriggered + explosionCountDown)
		{
			// The bloater deals its own full HP to itself rather than exploding directly.
			DamageZombie(null, HP, transform.position, transform.rotation, new Vector3(0, 30, 0));
		}
	}
	
	/// <summary>
	/// When Bloater dies, explode and damage other players.
	/// </summary>
	protected override void OnDeath(Player damager)
	{
		// Try the lookup again, in case Start didn't find the info.
		if (explosionInfo == null)
		{
			Debug.LogWarning("Bloater.OnDeath() Projectile Info not initialized. Attempting to initialize...");
			explosionInfo = GM.GetComponent<ProjectileInfo>(GameObject.Find ("GameData/CombatData/Zombie/" + explosionInfoName));
			if (explosionInfo == null)
			{
				Debug.LogError ("Bloater.OnDeath() Projectile Info still not found.");
			}
			else
			{
				Debug.Log ("Bloater.OnDeath() Initialization attempt successful.");
			}
		}

		// instantiate explosive prefab
		Transform exp = Instantiate(explosionPrefab, new Vector3(transform.position.x, 1.9F, transform.position.z), Quaternion.identity) as Transform;
		ExplosionDamage ed = exp.GetComponent<ExplosionDamage>();
		// explosionInfo can still be null here if both lookups failed.
		ed.SetProjectileInfo(explosionInfo);
		ed.SetOwner (damager);

        if (OptionsScreen.IsSoundsAllowed())
			AudioSource.PlayClipAtPoint(explosionInfo.explodeSound, transform.position, 4f);
	}
}
