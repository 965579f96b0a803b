/*
 * Holds the settings for each weapon, with an icon loaded in Awake for the current resolution,
 * plus the per-player state of an equipped weapon: ammo counts, fire timing, spread and reload
 * status.
 */
using UnityEngine;

public class WeaponInfo : MonoBehaviour 
{
	[System.NonSerialized]
	public Texture2D icon;
    public string iconName;
	public string weaponName = string.Empty;
	public float movementModifier = 1.0f;
	public Transform mesh = null;
	public Transform bullet = null;
    public float reloadTime = 1;
	public int magazineSize = 5;
	public int ammoAmountPerPickUp = 1;
	public int maximumAmmoCarryable = 5;
	public AudioClip gunShotSound;
	public AudioClip fireNoAmmoSound;
	public AudioClip reloadSound;
	public float firingDelay = 0.5f;
    public float shotSpreadIncrease = 0.0f;
    public float shotSpreadDecrease = 0.0f;
    public float maxShotSpread = 0.0f;
    public bool crosshairShotSpreadFeedback = true;
	public int shotAmount = 1;
	/// <summary>
	/// Units per second; Bullet also uses it to size each step's raycast.
	/// </summary>
	public float bulletSpeed = 50;
	public float bulletLifetime = 3;
	/// <summary>
	/// Bullet applies damageToBrute to Brute zombies and defaultDamage to all others.
	/// </summary>
	public int defaultDamage = 50;
	public int damageToBrute = 50;

    void Awake()
    {
        Game.Init();

        icon = Resources.Load("Gui/" + Game.GetResolutionUsed() + "/Weapons/" + iconName, typeof(Texture2D)) as Texture2D;
    }
}

public class PlayerEquippedWeapon
{
	public int reserveAmmo = 0;
	public int currentAmmo = 0;
	public float timeSinceLastFire = 0.0f;
    public float shotSpread = 0.0f;

	public bool isReloading = false;
	public float timeReloadStarted = 0.0f;
	
	public bool HasAmmo()
	{
		// True while either the loaded magazine or the reserve still holds a round.
		return reserveAmmo > 0 || currentAmmo > 0;
	}
}
