using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// damageStart and damageEnd are normalized animation times (0 to 1). They bound the window in
/// which an attack can hit.
/// </summary>
[System.Serializable]
public class Attack
{
	public string animationName = string.Empty;
	public float damageStart = 0.0f;
	public float damageEnd = 1.0f;
}

/// <summary>
/// Has two attacks to use on players. Slower than Normals.
/// </summary>
public class Brute : Zombie {

	#region AI
	/// <summary>
	/// List of attacks this Brute can use.
	/// </summary>
	public List<Attack> attacks = new List<Attack>();
	
	/// <summary>
	/// Current animation being used.
	/// </summary>
	Attack currentAttack;

	/// <summary>
	/// List of objects that have been damaged by current attack.
	/// </summary>
	List<int> damagedObjects = new List<int>();
	#endregion

	/// <summary>
	/// Detect difficulty level and adjust to harder values.
	/// </summary>
	public override void Start() 
	{
		// Fixes for only spawning brutes
		int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
		// Each spawn flag counts as allowed when the preference is unset.
		bool canSpawnNormals = PlayerPrefs.GetInt("SpawnNormals", 1) == 1 ? true : false;
		bool canSpawnLungers = PlayerPrefs.GetInt("SpawnLungers", 1) == 1 ? true : false;
		bool canSpawnBloaters = PlayerPrefs.GetInt("SpawnBloaters", 1) == 1 ? true : false;
		bool canSpawnSpewers = PlayerPrefs.GetInt("SpawnSpewers", 1) == 1 ? true : false;		
		
		// Values are only raised when brutes spawn alone, and on difficulty 2. Difficulty 2
		// doubles speed in general and multiplies it by six when brutes are alone.
		if (difficulty == 1)
		{
			if (!canSpawnNormals && !canSpawnLungers && !canSpawnBloaters && !canSpawnSpewers)
			{
				speed *= 2.0F; 
				animationSpeed = 2.0F;
				attackDistance = 5.0F;
			}
		}
		else if (difficulty == 2)
		{
			if (!canSpawnNormals && !canSpawnLungers && !canSpawnBloaters && !canSpawnSpewers)
			{
				speed *= 6.0F; 
				animationSpeed = 2.0F;
				attackDistance = 5.0F;
			}
			else
			{
				speed *= 2.0F;
				animationSpeed = 2.0F;
			}
		}
		
		base.Start ();
		
		// make sure all attack animations play only once
		foreach (Attack a in attacks)
		{
			// A Once animation disables itself when it ends. That is how ProcessAttack knows the
			// swing is over.
			zombieAnimation[a.animationName].wrapMode = WrapMode.Once;
		}
	}
	
	/// <summary>
	/// Brute-specific attack.
	/// </summary>
	protected override void ProcessAttack()
	{
		// if already dead, stop attacking
		if (IsDead()) 
		{
			return;
		}
		
		if (IsOnScreenStrict() && InAttackRange())
		{
			// if delay between attacks has passed
			if (CanAttackNow() || !firstAttack)
			{
				// !firstAttack lets the very first attack skip the cooldown.
				if (NotInState(CharacterState.Attacking))
				{
					firstAttack = true;
					SetState(CharacterState.Attacking);
					// The integer Range excludes the upper bound. An empty attacks list throws on
					// the next line.
					int randomAnimationIndex = Random.Range(0, attacks.Count);
					currentAttack = attacks[randomAnimationIndex];
					zombieAnimation.CrossFade(currentAttack.animationName);
					zombieAnimation[currentAttack.animationName].speed = animationSpeed;
					// Reset for each swing, so one swing hits the player at most once.
					damagedObjects.Clear();
				}
			}
		}
	
		if (InState(CharacterState.Attacking) && InAttackRange())
		{
			// check for damage in the current zombieAnimation
			if (zombieAnimation[currentAttack.animationName].normalizedTime >= currentAttack.damageStart
			    && zombieAnimation[currentAttack.animationName].normalizedTime <= currentAttack.damageEnd
			    && !IsDamagedObject(player.GetInstanceID()))
			{
				// Knockback of 900 horizontally, away from the brute, plus 900 upward whatever the
				// distance.
				Vector3 push = playerScript.transform.position - transform.position;
				push.Normalize();
				push *= 900.0F;
				push.y = 900;
				playerScript.Damage(attackDamage, transform.position, push);
				// also mark this player as already damaged
				damagedObjects.Add(player.GetInstanceID());
			}
		}
		
		// The cooldown is measured from the moment the swing animation ends.
		if (InState(CharacterState.Attacking) && currentAttack != null && !zombieAnimation[currentAttack.animationName].enabled)
		{
			SetState(CharacterState.Idle);
			timeSinceLastAttack = Time.time;
		}
	}
	
	#region Utility
	/// <summary>
	/// Check if object was already damaged by current attack.
	/// </summary>
	private bool IsDamagedObject(int instanceID)
	{
		foreach (int i in damagedObjects)
		{
			if (instanceID == i)
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
