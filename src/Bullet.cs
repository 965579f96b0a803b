/*
 * Moves a fired bullet forward every physics step and applies weapon damage to the first zombie or
 * obstacle it hits. SetWeaponInfo must be called before Start, which reads bulletLifetime to
 * schedule destruction. FixedUpdate's raycast and trigger contacts both feed the same HitCheck.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
	WeaponInfo weaponInfo = null;
	
	Player owner = null;

	static int targetablesMask = (1 << LayerMask.NameToLayer("ZombieHitBox")) | (1 << LayerMask.NameToLayer("Obstacle"));
	
	static int obstaclesLayer = LayerMask.NameToLayer("Obstacle");
	
	public void SetWeaponInfo(WeaponInfo w)
	{
		weaponInfo = w;
	}
	
	public void SetOwner(Player newOwner)
	{
		owner = newOwner;
	}
	
	Vector3 lastPos;
	
	Vector3 velocity;
	
	// Use this for initialization
	void Start() 
	{
		Destroy(gameObject, weaponInfo.bulletLifetime);
		lastPos = transform.position;
	}
	
	bool used;
	
	void FixedUpdate()
	{
		velocity = new Vector3(0, 0, weaponInfo.bulletSpeed);
		velocity = transform.TransformDirection(velocity);
		transform.position += velocity * Time.deltaTime;
		
		Vector3 dir = velocity;
		dir.Normalize();
		
		Debug.DrawRay(lastPos, velocity * Time.deltaTime, Color.red);
		
		RaycastHit hit;
		// Casting from the previous position across one step's travel catches targets the bullet
		// crossed between steps, not just the ones it is inside.
		if (Physics.Raycast(lastPos, dir, out hit, weaponInfo.bulletSpeed * Time.deltaTime, targetablesMask))
		{
			HitCheck(hit.collider.gameObject);
		}
		lastPos = transform.position;
	}
	
	void OnTriggerEnter(Collider c)
	{
		HitCheck(c.gameObject);
	}
	
	void HitCheck(GameObject zGo)
	{
		if (zGo.layer == obstaclesLayer)
		{
			Destroy(gameObject);
			used = true;
		}
		else if (zGo.tag == "Zombie" && !used)
		{
			// Hit boxes can sit on child objects, so this climbs the parents until one carries a
			// Zombie script or the root is reached.
			while (GM.GetComponent<Zombie>(zGo) == null && zGo.transform.parent != null)
			{
				zGo = zGo.transform.parent.gameObject;
			}
			
			Zombie zMain = GM.GetComponent<Zombie>(zGo);
			
			if (zMain == null)
			{
				Debug.LogError("Bullet: Could not find zombie gameobject's zombie script!");
				return;
			}

			// Brute zombies take damageToBrute; every other type takes defaultDamage.
			if (zMain.zombieType == EnemyType.Brute)
			{
				zMain.OnHit(owner, weaponInfo.damageToBrute, transform.position, transform.rotation);
			}
			else
			{	
				zMain.OnHit(owner, weaponInfo.defaultDamage, transform.position, transform.rotation);
			}
				
			Destroy(gameObject);
			used = true;
		}
	}
}
