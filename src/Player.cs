/*
 * Runs the player character of a zombie shooter: each frame it aims, reads weapon and grenade
 * input, fires, reloads, tracks health, and at the end of a stage it shows the results screen.
 * Start fills the weapon and grenade dictionaries that nearly every other method indexes, so
 * little here works before Start has run. Owned items are kept as two ordered lists of types over
 * those fixed dictionaries, and the lists are mirrored by the swipe-list widgets through
 * OnListChanged and SetSelected. Update calls UpdateAim before HandleShooting, so bullets leave
 * along the muzzle direction computed in the same frame. On death or win, ComputeResultData fills
 * the stage result, a coroutine fades in the results, and OnGUI draws them together with local
 * top-score submission.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	private PlayerAnimation anim;
	private PlayerMovement movement;
	private CrossHair crosshair;
	private bool autoSwitchWeapon;
	/// <summary>
	/// Seconds that a weapon's movementModifier stays on after the last trigger pull;
	/// UpdateMovementModifier turns it off once this much time has passed.
	/// </summary>
	private float movementModifierDuration = 0.2f;
	/// <summary>
	/// Holds the Time.time of the last trigger pull with a modifier weapon, not an elapsed time.
	/// </summary>
	private float timeSinceLastMovementModifierApplied;
	private SpawnSystem zombieSpawn;
	/// <summary>
	/// Set once in Start; while true, HandleShooting returns at once, so neither guns nor grenades
	/// can be used.
	/// </summary>
	private bool zBoyMode;
	
	public AudioClip[] healSounds;
	public AudioClip[] hurtSounds;
	public AudioClip[] deathSounds;
	public string tauntFolder = string.Empty;
	public string[] startTaunts;
	public string[] shotgunTaunts;
	public string[] shotgunEquipTaunts;
	public string[] autoFireTaunts;
	public string[] throwGrenadeTaunts;
	public string[] explodeTaunts;
	public string[] molotovTaunts;
	public string[] winTaunts;
	public string[] lowHealthTaunts;
	
	private bool saidLowHealthTaunt;
	/// <summary>
	/// Lets the auto-fire taunt play at most once per burst; FireWeapon sets it when the spread
	/// first reaches its maximum, and UpdateWeaponShotSpread clears it once any owned weapon's
	/// spread decays back to zero.
	/// </summary>
	private bool saidAutoFireTaunt;
	
	public Transform weaponMount;
	/// <summary>
	/// The mesh instance currently held at weaponMount, either a gun or a grenade; MountWeapon and
	/// MountGrenade destroy it before creating the next one.
	/// </summary>
	private Transform weaponMesh;
	private Transform myTransform;
	/// <summary>
	/// Point the gun aims at: a zombie's bounds center when the aim ray hits one, otherwise the hit
	/// on layer 11.
	/// </summary>
	private Vector3 aimTarget;
	/// <summary>
	/// Point a grenade is thrown toward, taken from the touch ray: a zombie's bounds center,
	/// otherwise the hit on layer 8.
	/// </summary>
	private Vector3 groundAimTarget;
	public Transform muzzle;
	private AimCoords aim;
	
	private WeaponType equippedWeaponType;
	private PlayerEquippedWeapon equippedWeapon;
	private WeaponInfo equippedWeaponInfo;
	/// <summary>
	/// Per-type ammo and reload state for every weapon type, filled in Start whether or not the
	/// weapon is owned; cycleWeaponList holds which types the player owns, in pickup order.
	/// </summary>
	private Dictionary<WeaponType, PlayerEquippedWeapon> weapon = new Dictionary<WeaponType, PlayerEquippedWeapon>();
	private Dictionary<WeaponType, WeaponInfo> weaponInfo = new Dictionary<WeaponType, WeaponInfo>();
	private List<WeaponType> cycleWeaponList = new List<WeaponType>();
	/// <summary>
	/// Computed at the end of UpdateAim from aimTarget and the muzzle; FireWeapon multiplies it by
	/// a random spread rotation for each bullet.
	/// </summary>
	private Quaternion muzzleDirection = Quaternion.identity;
	/// <summary>
	/// Index into cycleWeaponList of the equipped weapon; CycleWeapon advances it and wraps it to
	/// 0.
	/// </summary>
	private int cycleWeaponIdx = 0;
	private EquippedWeaponSwipeList weaponSwipeList = new EquippedWeaponSwipeList();
	
	private int bulletsFired = 0;
	private int bulletsThatHit = 0;
	
	private GrenadeType equippedGrenadeType = GrenadeType.None;
	private ProjectileInfo equippedGrenadeInfo;
	/// <summary>
	/// Has one entry per grenade type, including None, which stays at 0 so lookups with the None
	/// type never throw; a type is in cycleGrenadeList only while its count is above zero.
	/// </summary>
	private Dictionary<GrenadeType, int> grenadeAmmo = new Dictionary<GrenadeType, int>();
	private Dictionary<GrenadeType, ProjectileInfo> grenadeInfo = new Dictionary<GrenadeType, ProjectileInfo>();
	private List<GrenadeType> cycleGrenadeList = new List<GrenadeType>();
	private int cycleGrenadeIdx = 0;
	private EquippedGrenadeSwipeList grenadeSwipeList = new EquippedGrenadeSwipeList();
	/// <summary>
	/// Set when a throw is attempted in grenade mode; HandleShooting leaves grenade mode once this
	/// is set and the touch has been released.
	/// </summary>
	private bool threwGrenade = false;
	private bool inThrowGrenadeMode = false;
	/// <summary>
	/// Time.time of the last throw, compared with the equipped grenade's throwingDelay.
	/// </summary>
	private float timeSinceLastGrenade = 0.0f;
	private GameObject projectileSplinePath;
	private SplinePathMover projectileSplineMover;
	
	public int maxHP = 100;
	/// <summary>
	/// Time.time of the last continuous-damage tick, not an elapsed time.
	/// </summary>
	private float timeSinceLastHurt = 0.0f;
	private bool damageContinously = false;
	private int continousDamage = 0;
	private float hurtDelay = 0.0f;
	/// <summary>
	/// Starts at 100 but Start overwrites it with maxHP.
	/// </summary>
	private int HP = 100;
	
	private GlobalMenuAssets g;
	private CombatGuiAssets c;

	private Campaign assault;
	/// <summary>
	/// HP value that the health bar shows; UpdateHpDisplay eases it toward HP so the bar slides
	/// instead of jumping.
	/// </summary>
	private int visibleHP;
	
	private string submittedName = string.Empty;
	private bool submitScoreClicked = false;
	private bool submitScoreSuccessful = false;
	private bool showResults = false;
	/// <summary>
	/// Rank returned by localTopScores.Add after submitting; -1 means no rank link is drawn and a
	/// plain confirmation is shown instead.
	/// </summary>
	private int gotRank = -1;

	private TopScoresScreen topScoresScreen;
	/// <summary>
	/// Time.time stamps in start/stop pairs: StartTimer adds the first, pause and unpause add one
	/// each, and ComputeTimeSpent sums the pairs.
	/// </summary>
	private List<float> times = new List<float>();

	// temporal variable, reset every campaign stage, this is not the actual compiled result data
	private ResultData currentResult = new ResultData();
	
	private bool showDebug = false;
	
	// these are used for the results GUI
	private float alpha;
	private PlayerResults playerResults;
	/// <summary>
	/// Campaign-wide result, set only in Assault on the final stage or on death; DrawResultsData
	/// and DrawSubmitScore use it in those cases instead of currentResult.
	/// </summary>
	private ResultData totalResult = null;
	
	private int zombiesAliveDuringDeath;
	
	private LocalTopScores localTopScores;
	/// <summary>
	/// Progress from 0 to 1 of the health bar animation; Damage and Heal reset it to 0 so
	/// UpdateHpDisplay starts easing again.
	/// </summary>
	private float hpChangeT;

	public void OnPickUpItem()
	{
		// Counted into the current stage only and reported by the pick-up score bonus and the
		// results screen.
		currentResult.itemsPickedUp++;
	}
	
	// this is used by any game object that is stand-alone (such as explosive weapons) but is still the property of the player
	public static Player GetPlayerScript(GameObject pGo)
	{
		// Climbs the transform hierarchy one parent at a time until a Player component is found or
		// the root is reached; the lookup at the end then logs an error and returns null if even
		// the root has none.
		if(pGo == null) return null;
		while(GM.GetComponent<Player>(pGo) == null && pGo.transform.parent != null)
		{
			pGo = pGo.transform.parent.gameObject;
		}
		
		Player player = GM.GetComponent<Player>(pGo);
		if(player == null) 
		{
			Debug.LogError("Player: Could not find gameobject's player script!");
			return null;
		}
		
		return player;
	}
	
	/// <summary>
	/// Plays only when the player's own AudioSource is idle, sounds and taunts are both allowed and
	/// the list is not empty, so a taunt never cuts off another. Random.Range(0, 11) returns 0 to
	/// 10, so the chance is (r + 1) / 11: r = 5 plays about 6 times in 11 and r = 10 always plays.
	/// The clip is loaded from Resources under Taunts/tauntFolder/name, and the return value tells
	/// Damage whether to skip the hurt sound.
	/// </summary>
	private bool PlayTaunt(string[] taunts, int r) // range of 0 - 10  
	{
		if(audio.isPlaying == false && OptionsScreen.IsSoundsAllowed() && OptionsScreen.IsTauntsAllowed() && taunts.Length > 0 && 
		   UnityEngine.Random.Range(0, 11) <= r)
		{
			string tauntName = taunts[UnityEngine.Random.Range(0, taunts.Length)];
			AudioClip audioClip = Resources.Load("Taunts/" + tauntFolder + "/" + tauntName, typeof(AudioClip)) as AudioClip;
			audio.clip = audioClip;
			audio.Play();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Frag and Landmine share the explosion taunts; other grenade types play nothing here.
	/// </summary>
	public void OnGrenadeExplode(GrenadeType t)
	{
		if(t == GrenadeType.Frag || t == GrenadeType.Landmine)
			PlayTaunt(explodeTaunts, 5);
		else if(t == GrenadeType.Molotov)
			PlayTaunt(molotovTaunts, 5);
	}
	
	// this is call by Mode when player got all the things in the level
	public void OnWin()
	{
		PlayTaunt(winTaunts, 5);
	}
	
	/// <summary>
	/// Replaces the held mesh with a new copy of the given gun prefab parented to weaponMount, and
	/// points muzzle at the prefab's Armature/Muzzle child, which FireWeapon and the reload sounds
	/// then use as their position.
	/// </summary>
	private void MountWeapon(Transform obj)
	{
		if(weaponMesh != null) Destroy(weaponMesh.gameObject);
		
		weaponMesh = Instantiate(obj, weaponMount.position, weaponMount.rotation) as Transform;
		weaponMesh.Rotate(90.0f, 0.0f, 0.0f);
		weaponMesh.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		weaponMesh.parent = weaponMount;
		muzzle = weaponMesh.Find("Armature/Muzzle");
	}
	
	/// <summary>
	/// Same as MountWeapon but at a larger scale, and since a grenade mesh has no muzzle child,
	/// muzzle becomes weaponMount itself.
	/// </summary>
	private void MountGrenade(Transform obj)
	{
		if(weaponMesh != null) Destroy(weaponMesh.gameObject);
		
		weaponMesh = Instantiate(obj, weaponMount.position, weaponMount.rotation) as Transform;
		weaponMesh.Rotate(90.0f, 0.0f, 0.0f);
		weaponMesh.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		weaponMesh.parent = weaponMount;
		muzzle = weaponMount;
	}
	
	// called externally by other scripts
	public void OnHitZombie()
	{
		// Counts hits that bullets report back; ComputeAccuracy divides it by bulletsFired.
		bulletsThatHit++;
	}
	
	#region Weapon Swipe List
	public int GetWeaponFingerId()
	{
		return weaponSwipeList.fingerId;
	}
	#endregion
	
	#region Weapon Stuff
	public WeaponType GetEquippedWeaponType()
	{
		return equippedWeaponType;
	}
	
	public List<WeaponType> GetWeaponList()
	{
		return cycleWeaponList;
	}
	
	/// <summary>
	/// idx indexes cycleWeaponList, the owned weapons in their current order, not the WeaponType
	/// enum.
	/// </summary>
	public PlayerEquippedWeapon GetEquippedWeaponInfo(int idx)
	{
		return weapon[cycleWeaponList[idx]];
	}
	
	public WeaponInfo GetWeaponInfo(int idx)
	{
		return weaponInfo[cycleWeaponList[idx]];
	}
	
	/// <summary>
	/// A first pickup loads the magazine from the pickup amount, puts the rest in reserve and
	/// appends the type to the owned list. Example: magazineSize 30 and ammoAmountPerPickUp 45 give
	/// 30 loaded and 15 in reserve, while a pickup of 20 gives 20 loaded and 0 reserve. Later
	/// pickups add only to reserve and cap it at maximumAmmoCarryable, so reserve 80 plus 45 with a
	/// cap of 100 gives 100. Auto-switch moves to the new weapon only if the player is holding the
	/// handgun or revolver.
	/// </summary>
	public void PickUpWeapon(WeaponType whichWeapon)
	{
		if(weapon[whichWeapon].HasAmmo() == false)
		{
			// when the player does not have ammo yet
			int currentAmmo = Mathf.Min(weaponInfo[whichWeapon].magazineSize,
										weaponInfo[whichWeapon].ammoAmountPerPickUp);
			weapon[whichWeapon].currentAmmo = currentAmmo;
			weapon[whichWeapon].reserveAmmo = weaponInfo[whichWeapon].ammoAmountPerPickUp - currentAmmo;
			cycleWeaponList.Add(whichWeapon);
			weaponSwipeList.OnListChanged();
		}
		else
		{
			if(weapon[whichWeapon].reserveAmmo + weaponInfo[whichWeapon].ammoAmountPerPickUp >
				weaponInfo[whichWeapon].maximumAmmoCarryable)
			{
				weapon[whichWeapon].reserveAmmo = weaponInfo[whichWeapon].maximumAmmoCarryable;
			}
			else
			{
				weapon[whichWeapon].reserveAmmo += weaponInfo[whichWeapon].ammoAmountPerPickUp;
			}
		}
			
		if(OptionsScreen.IsSoundsAllowed())
			AudioSource.PlayClipAtPoint(weaponInfo[whichWeapon].reloadSound, muzzle.position, 1.0f);
		
		if(autoSwitchWeapon)
		{
			if(equippedWeaponType == WeaponType.Handgun ||
				equippedWeaponType == WeaponType.Revolver)
				EquipWeapon(whichWeapon);
		}
	}
	
	/// <summary>
	/// Changes the equipped weapon without touching cycleWeaponIdx or the swipe list, which is why
	/// OnSwipeWeapon can call it directly. In grenade mode the grenade mesh stays mounted, and the
	/// gun mesh is mounted later when the player leaves grenade mode or throws.
	/// </summary>
	private void SetEquippedWeapon(WeaponType whichWeapon)
	{
		equippedWeaponType = whichWeapon;
		equippedWeaponInfo = weaponInfo[whichWeapon];
		equippedWeapon = weapon[whichWeapon];
		anim.SetStance(whichWeapon);
		
		if(whichWeapon == WeaponType.PumpShotgun)
			PlayTaunt(shotgunEquipTaunts, 4);
		
		if(inThrowGrenadeMode == false) MountWeapon(equippedWeaponInfo.mesh);
	}
	
	/// <summary>
	/// Refuses weapons not in the owned list, so the number keys and CycleWeapon cannot equip
	/// unowned types, then brings cycleWeaponIdx and the swipe list's selection in line with the
	/// choice.
	/// </summary>
	private void EquipWeapon(WeaponType whichWeapon)
	{
		if(cycleWeaponList.IndexOf(whichWeapon) == -1)
		{
			Debug.LogWarning("EquipWeapon: \"" + whichWeapon.ToString() + "\" not in inventory");
			return;
		}
		
		SetEquippedWeapon(whichWeapon);
	
		// update the cycle weapon idx
		for(int i = 0; i < cycleWeaponList.Count; i++)
		{
			if(whichWeapon == cycleWeaponList[i])
			{
				cycleWeaponIdx = i;
				break;
			}
		}
		
		weaponSwipeList.SetSelected(cycleWeaponList.IndexOf(whichWeapon));
	}
	
	/// <summary>
	/// Called by the weapon swipe list before it snaps to an item, so the list's own selection is
	/// already right and only the player state needs setting.
	/// </summary>
	public void OnSwipeWeapon(int idx)
	{
		SetEquippedWeapon(cycleWeaponList[idx]);
		cycleWeaponIdx = idx;
	}
	
	private void HandleWeaponSwitching()
	{
		if(Input.GetKeyDown("1"))
			EquipWeapon(WeaponType.Handgun);
		else if(Input.GetKeyDown("2"))
			EquipWeapon(WeaponType.Revolver);
		else if(Input.GetKeyDown("3"))
			EquipWeapon(WeaponType.PumpShotgun);
		else if(Input.GetKeyDown("4"))
			EquipWeapon(WeaponType.Ak47AssaultRifle);
	}
	
	private void HandleWeaponCycling()
	{
		if(Input.GetKeyDown("z"))
		{
			CycleWeapon();
		}
	}
	
	/// <summary>
	/// Moves to the next owned weapon that has ammo, wrapping from the last back to index 0. The
	/// first pass over the list ensures at least one such weapon exists, which is what lets the
	/// while loop end. Example: owned [Handgun, Shotgun, Ak47] at index 2 checks index 0 next. If
	/// nothing has ammo, it falls back to the handgun.
	/// </summary>
	public void CycleWeapon()
	{
		bool noAmmo = true;
		foreach(WeaponType w in cycleWeaponList)
		{
			if(weapon[w].HasAmmo()) noAmmo = false;
		}
		
		if(noAmmo)
		{
			EquipWeapon(WeaponType.Handgun);
		}
		else
		{
			WeaponType t = WeaponType.Handgun;
			while(true)
			{
				cycleWeaponIdx++;
				if(cycleWeaponIdx == cycleWeaponList.Count) cycleWeaponIdx = 0;
				t = cycleWeaponList[cycleWeaponIdx];
				if(weapon[t].HasAmmo()) break;
			}
			
			EquipWeapon(t);
		}
	}
	
	/// <summary>
	/// Only starts a reload timer; UpdateReloading moves the ammo once reloadTime has passed. It
	/// does nothing while a reload is running, when the magazine is full or when reserve is 0. The
	/// handgun's reserve is set to 1 in Start and is never reduced by reloading, so this check
	/// never blocks the handgun.
	/// </summary>
	public void ReloadWeapon()
	{
		if(equippedWeapon.isReloading || 
		   equippedWeapon.currentAmmo >= equippedWeaponInfo.magazineSize ||
		   equippedWeapon.reserveAmmo == 0)
			return;
		
		equippedWeapon.isReloading = true;
		equippedWeapon.timeReloadStarted = Time.time;
	}
	
	// how much ammo do we need to take from the reserves
	// for the handgun (special weapon), calculate the max ammo it can hold
	private int CalculateAmmoToLoad()
	{
		// The handgun refills to a full magazine without drawing on reserve.
		if(equippedWeaponType == WeaponType.Handgun)
			return equippedWeaponInfo.magazineSize - equippedWeapon.currentAmmo;
		
		// Takes at most one magazine from reserve, then trims it so current plus loaded never
		// exceeds the magazine. Example: magazine 8, current 3, reserve 20 gives min(8, 20) = 8,
		// and 8 + 3 > 8 trims it by 3 to 5. With reserve 2 it loads 2.
		int ammoToLoad = Mathf.Min(equippedWeaponInfo.magazineSize, equippedWeapon.reserveAmmo);
		if(ammoToLoad + equippedWeapon.currentAmmo > equippedWeaponInfo.magazineSize)
		{
			ammoToLoad -= (ammoToLoad + equippedWeapon.currentAmmo) - equippedWeaponInfo.magazineSize;
		}
		return ammoToLoad;
	}
	
	/// <summary>
	/// Same calculation as the private overload, but for the owned weapon at index n of
	/// cycleWeaponList rather than the equipped one, so callers can query a weapon that is not
	/// held.
	/// </summary>
	public int CalculateAmmoToLoad(int n)
	{
		PlayerEquippedWeapon eWeapon = weapon[cycleWeaponList[n]];
		WeaponInfo eWeaponInfo = weaponInfo[cycleWeaponList[n]];
		if(cycleWeaponList[n] == WeaponType.Handgun)
			return eWeaponInfo.magazineSize - eWeapon.currentAmmo;
		
		int ammoToLoad = Mathf.Min(eWeaponInfo.magazineSize, eWeapon.reserveAmmo);
		if(ammoToLoad + eWeapon.currentAmmo > eWeaponInfo.magazineSize)
		{
			ammoToLoad -= (ammoToLoad + eWeapon.currentAmmo) - eWeaponInfo.magazineSize;
		}
		return ammoToLoad;
	}
	
	/// <summary>
	/// Completes a pending reload once reloadTime has passed since it started; Update calls this
	/// every unpaused frame.
	/// </summary>
	private void UpdateReloading()
	{
		if(equippedWeapon.isReloading)
		{
			if(Time.time - equippedWeapon.timeReloadStarted >= equippedWeaponInfo.reloadTime)
			{
				equippedWeapon.isReloading = false;
				if(equippedWeaponType == WeaponType.Handgun)
				{
					// the handgun (the special weapon) is the only weapon that was an infinite amount of reserve ammo
					equippedWeapon.currentAmmo = equippedWeaponInfo.magazineSize;
				}
				else
				{
					int ammoToLoad = CalculateAmmoToLoad();
					equippedWeapon.currentAmmo += ammoToLoad;
					equippedWeapon.reserveAmmo -= ammoToLoad;
				}
				
				if(OptionsScreen.IsSoundsAllowed())
					AudioSource.PlayClipAtPoint(equippedWeaponInfo.reloadSound, muzzle.position, 1.0f);
			}
		}
	}
	
	private void HandleReloadWeapon()
	{
		if(Input.GetKeyDown("r"))
		{
			ReloadWeapon();
		}
	}
	#endregion
	
	#region Grenade Stuff
	public List<GrenadeType> GetGrenadeList()
	{
		return cycleGrenadeList;
	}
	
	public GrenadeType GetEquippedGrenadeType()
	{
		return equippedGrenadeType;
	}
	
	public int GetEquippedGrenadeIdx()
	{
		return cycleGrenadeIdx;
	}
	
	// this is used by WeaponSwipeController, we have to block input that are in the bottom-right part of the screen
	public int GetGrenadeFingerId()
	{
		return grenadeSwipeList.fingerId;
	}
	
	public ProjectileInfo GetGrenadeInfo(int n)
	{
		return grenadeInfo[cycleGrenadeList[n]];
	}
	
	public int GetGrenadeAmmo(int n)
	{
		return grenadeAmmo[cycleGrenadeList[n]];
	}

	/// <summary>
	/// Does nothing while no grenade is equipped. Entering the mode mounts the grenade and plays
	/// the ready animation; leaving it remounts the equipped gun and plays the unready animation.
	/// </summary>
	public void ToggleThrowGrenadeMode()
	{
		if(equippedGrenadeType != GrenadeType.None)
		{
			inThrowGrenadeMode = !inThrowGrenadeMode;
			if(inThrowGrenadeMode)
			{
				GoToGrenadeMode();
			}
			else
			{
				MountWeapon(equippedWeaponInfo.mesh);
				anim.PlayGrenadeUnreadyAnimation(equippedGrenadeType);
			}
		}
	}
	
	public void GoToGrenadeMode()
	{
		MountGrenade(grenadeInfo[equippedGrenadeType].mesh);
		anim.PlayGrenadeReadyAnimation(equippedGrenadeType);
	}
	
	/// <summary>
	/// Adds the type to the owned list only when its count goes from zero, so repeat pickups do not
	/// duplicate it. If nothing was equipped, cycling selects the first grenade with ammo; Start
	/// relies on this to equip the starting frag grenade.
	/// </summary>
	public void PickUpGrenade(GrenadeType whichGrenade)
	{
		if(grenadeAmmo[whichGrenade] == 0)
		{
			cycleGrenadeList.Add(whichGrenade);
		}
		grenadeAmmo[whichGrenade] += grenadeInfo[whichGrenade].amountPerPickUp;
		grenadeSwipeList.OnListChanged();
		
		// for first use
		if(equippedGrenadeType == GrenadeType.None)
			CycleGrenadeEquipped();
		
		if(OptionsScreen.IsSoundsAllowed())
			AudioSource.PlayClipAtPoint(grenadeInfo[whichGrenade].pickUpSound, myTransform.position);
	}
	
	/// <summary>
	/// If the grenade changes while in throw mode, the new mesh is mounted at once, except during a
	/// throw animation, where remounting would replace the weapon mesh that ThrowGrenade just put
	/// back.
	/// </summary>
	private void SetEquippedGrenade(GrenadeType whichGrenade)
	{
		equippedGrenadeInfo = grenadeInfo[whichGrenade];
		equippedGrenadeType = whichGrenade;
		if(inThrowGrenadeMode && anim.InGrenadeThrowAnimation() == false) GoToGrenadeMode();
	}
	
	/// <summary>
	/// Refuses types not in the owned list, then brings cycleGrenadeIdx and the grenade swipe list
	/// in line with the choice.
	/// </summary>
	private void EquipGrenade(GrenadeType whichGrenade)
	{
		// this is valid, don't limit to inventory
		if(whichGrenade == GrenadeType.None)
		{
			SetEquippedGrenade(whichGrenade);
			return;
		}
		
		if(cycleGrenadeList.IndexOf(whichGrenade) == -1)
		{
			Debug.LogWarning("EquipGrenade: \"" + whichGrenade.ToString() + "\" not in inventory");
			return;
		}
		
		SetEquippedGrenade(whichGrenade);
		
		// update the cycle weapon idx
		for(int i = 0; i < cycleGrenadeList.Count; i++)
		{
			if(whichGrenade == cycleGrenadeList[i])
			{
				cycleGrenadeIdx = i;
				break;
			}
		}
		
		grenadeSwipeList.SetSelected(cycleGrenadeList.IndexOf(whichGrenade));
	}
	
	private void HandleGrenadeCycling()
	{
		if(Input.GetKeyDown("x"))
		{
			CycleGrenadeEquipped();
		}
	}
	
	/// <summary>
	/// Works like CycleWeapon but for grenades: the loop may only run because at least one grenade
	/// has a count above zero, and when none does, None is equipped.
	/// </summary>
	private void CycleGrenadeEquipped()
	{
		bool noAmmo = true;
		foreach(GrenadeType grenade in cycleGrenadeList)
		{
			if(grenadeAmmo[grenade] > 0) noAmmo = false;
		}
		
		if(noAmmo)
		{
			EquipGrenade(GrenadeType.None);
		}
		else
		{
			GrenadeType t = GrenadeType.None;
			while(true)
			{
				cycleGrenadeIdx++;
				if(cycleGrenadeIdx == cycleGrenadeList.Count) cycleGrenadeIdx = 0;
				t = cycleGrenadeList[cycleGrenadeIdx];
				if(grenadeAmmo[t] > 0) break;
			}
			
			EquipGrenade(t);
		}
	}
	
	/// <summary>
	/// Returns early on an empty list because idx would not index anything.
	/// </summary>
	public void OnSwipeGrenade(int idx)
	{
		if(cycleGrenadeList.Count == 0) return;
		
		SetEquippedGrenade(cycleGrenadeList[idx]);
		cycleGrenadeIdx = idx;
	}
	#endregion
	
	#region Combat Mechanics
	/// <summary>
	/// A held mouse or fire input shoots the gun only outside grenade mode, while a touch in
	/// grenade mode throws. Grenade mode ends on the touch release that follows a throw attempt,
	/// even if that attempt was blocked by the throwing delay.
	/// </summary>
	private void HandleShooting()
	{
		if(zBoyMode) return;
		
		if(aim.fire && inThrowGrenadeMode == false)
		{
			FireWeapon();
		}
		
		if(aim.touchFire  && inThrowGrenadeMode == true)
		{
			ThrowGrenade();
			threwGrenade = true;
		}
		
		if(inThrowGrenadeMode && threwGrenade && aim.releasedTouchFire)
		{
			threwGrenade = false;
			inThrowGrenadeMode = false;
		}
	}
	
	/// <summary>
	/// With an empty magazine or during a reload, a dry-fire click plays at most once per 0.3 s,
	/// using timeSinceLastFire as its timer.
	/// </summary>
	private void FireWeapon()
	{
		if(equippedWeapon.currentAmmo == 0 || equippedWeapon.isReloading)
		{
			if(Time.time - equippedWeapon.timeSinceLastFire >= 0.3f)
			{
				equippedWeapon.timeSinceLastFire = Time.time;
				if(OptionsScreen.IsSoundsAllowed())
					AudioSource.PlayClipAtPoint(equippedWeaponInfo.fireNoAmmoSound, muzzle.position, 1.0f);
			}
			return;
		}
		
		// The slow-down is applied before the firing-delay check, so holding the trigger between
		// shots keeps renewing it.
		if(equippedWeaponInfo.movementModifier != 1.0f)
		{
			timeSinceLastMovementModifierApplied = Time.time;
			movement.SetIsSpeedModified(true);
			movement.SetSpeedModifier(equippedWeaponInfo.movementModifier);
		}
		
		if(Time.time - equippedWeapon.timeSinceLastFire < equippedWeaponInfo.firingDelay) return;
		
		anim.PlayShootAnimation("Shoot");
		
		// Spread grows by shotSpreadIncrease with each shot and is capped at maxShotSpread; the
		// auto-fire taunt is tried only on the shot that first goes over the cap.
		if(equippedWeapon.shotSpread < equippedWeaponInfo.maxShotSpread)
		{
			equippedWeapon.shotSpread += equippedWeaponInfo.shotSpreadIncrease;
			if(equippedWeapon.shotSpread > equippedWeaponInfo.maxShotSpread)
			{
				equippedWeapon.shotSpread = equippedWeaponInfo.maxShotSpread;
				
				if(saidAutoFireTaunt == false)
				{
					PlayTaunt(autoFireTaunts, 4);
					saidAutoFireTaunt = true;
				}
			}
		}
		
		// Each pellet gets a random Euler offset in degrees, with the x range a quarter of the
		// others. Example: ss = 4 gives x in [-1, 1] and y and z in [-4, 4]. A weapon whose
		// shotAmount is above 1 spawns that many bullets but uses one round of ammo.
		float ss = equippedWeapon.shotSpread;
		for(int i = 0; i < equippedWeaponInfo.shotAmount; i++)
		{
			// spawn a bullet
			Vector3 dir = Vector3.zero;
			dir.x = UnityEngine.Random.Range(-ss / 4.0f, ss / 4.0f);
			dir.y = UnityEngine.Random.Range(-ss, ss);
			dir.z = UnityEngine.Random.Range(-ss, ss);
			
			Quaternion direction = Quaternion.Euler(dir);

			Transform bulletObj = Instantiate(equippedWeaponInfo.bullet, muzzle.position, muzzleDirection * direction) as Transform;
			
			Bullet bullet = GM.GetComponent<Bullet>(bulletObj);
			bullet.SetWeaponInfo(equippedWeaponInfo);
			bullet.SetOwner(this);
			
			if(OptionsScreen.IsSoundsAllowed())
			{
				// For the pump shotgun the shot sound plays once, on the second pellet, rather
				// than once per pellet.
				if(i == 1 || equippedWeaponType != WeaponType.PumpShotgun)
					AudioSource.PlayClipAtPoint(equippedWeaponInfo.gunShotSound, muzzle.position, 1.0f);
			}
			
			bulletsFired++;
		}
		
		equippedWeapon.timeSinceLastFire = Time.time;
		equippedWeapon.currentAmmo--;
		
		// An emptied magazine reloads from reserve. With no reserve left, the weapon is removed
		// from the owned list, its spread is reset (equippedWeapon still refers to it at that
		// point), and the handgun is equipped. The handgun's last-fire time is then set to now, so
		// a held trigger waits a full firingDelay before it fires.
		if(equippedWeapon.currentAmmo == 0)
		{
			if(equippedWeapon.reserveAmmo > 0)
			{
				ReloadWeapon();
			}
			else
			{
				cycleWeaponList.Remove(equippedWeaponType);
				weaponSwipeList.OnListChanged();
				equippedWeapon.shotSpread = 0.0f;
				EquipWeapon(WeaponType.Handgun);
				equippedWeapon.timeSinceLastFire = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Nothing is thrown with no grenade equipped or before throwingDelay has passed since the last
	/// throw. The gun mesh is remounted first, which also moves muzzle back to the gun's muzzle,
	/// and that is where the grenade spawns.
	/// </summary>
	private void ThrowGrenade()
	{
		if(equippedGrenadeType == GrenadeType.None) return;
		
		if(Time.time - timeSinceLastGrenade < equippedGrenadeInfo.throwingDelay) return;

		anim.StopGrenadeReadyAnimation();
		anim.PlayGrenadeThrowAnimation(equippedGrenadeType);
		
		MountWeapon(equippedWeaponInfo.mesh);

		Rigidbody grenadeRigidbody = Instantiate(equippedGrenadeInfo.prefab, muzzle.position, Quaternion.Euler(1.0f, 1.0f, 1.0f)) as Rigidbody;
		// Landmines only get their data and owner. Other grenades also get a spin and follow a
		// spline from the muzzle to groundAimTarget.
		if(equippedGrenadeType == GrenadeType.Landmine)
		{
			GM.GetComponent<LandmineObjectHelper>(grenadeRigidbody).SetProjectileInfo(equippedGrenadeInfo);
			GM.GetComponent<LandmineObjectHelper>(grenadeRigidbody).SetOwner(this);
		}
		else
		{
			PlayTaunt(throwGrenadeTaunts, 4);
			
			GM.GetComponent<GrenadeObject>(grenadeRigidbody).SetProjectileInfo(equippedGrenadeInfo);
			GM.GetComponent<GrenadeObject>(grenadeRigidbody).SetProjectileType(equippedGrenadeType);
			GM.GetComponent<GrenadeObject>(grenadeRigidbody).SetOwner(this);
			
			// give some angular velocity
			Vector3 torque = new Vector3(10.0f, 0.0f, 10.0f);
			grenadeRigidbody.AddRelativeTorque(torque);
			
			// set initial point and target
			if(projectileSplineMover == null)
				Debug.LogError("Player: projectileSplineMover missing.");
			if(projectileSplinePath == null)
				Debug.LogError("Player: projectileSplinePath missing.");
			
			projectileSplineMover.UpdateOrigin(muzzle.position);
			projectileSplineMover.UpdateTarget(groundAimTarget);
			
			SplineController splineController = GM.GetComponent<SplineController>(grenadeRigidbody);
			splineController.splineRoot = projectileSplinePath;
			// Flight time grows with the path length but has a floor. Example: a normalized length
			// of 0.2 is raised to 0.4 and gives 0.6 s, while a length of 1.0 gives 1.5 s.
			splineController.duration = Mathf.Max(projectileSplineMover.GetNormalizedLength(), 0.4f) * 1.5f;
			splineController.Start();
			splineController.FollowSpline();
		}
		
		timeSinceLastGrenade = Time.time;
		grenadeAmmo[equippedGrenadeType]--;
		// When a type runs out it leaves the list, and the index steps back so the cycle's
		// increment lands on the item that moved into its slot. Example: [Frag, Molotov] at index
		// 0 with Frag empty becomes [Molotov] at -1, which cycles to 0, Molotov.
		if(grenadeAmmo[equippedGrenadeType] <= 0)
		{
			cycleGrenadeList.Remove(equippedGrenadeType);
			cycleGrenadeIdx--;
			CycleGrenadeEquipped();
		}
	}
	#endregion

	public bool IsDead()
	{
		return HP <= 0;
	}
	
	public bool IsAlive()
	{
		return HP > 0;
	}
	
	// health stuff
	public void Damage(int damageValue, Vector3 pos, Vector3 explodeForce)
	{
		// if player already died, then no need to do more
		if(HP <= 0) return;
		
		// Restarts the health bar animation from the currently shown value.
		hpChangeT = 0.0f;
		
		// create a hit particle at some height 1 meters above the ground
		Vector3 hitParticlePos = pos - myTransform.position;
		hitParticlePos.Normalize();
		hitParticlePos *= 0.3f;
		hitParticlePos += myTransform.position;
		hitParticlePos.y = 1.0f;
		Instantiate(Resources.Load("FX/Hit", typeof(GameObject)) as GameObject, hitParticlePos, myTransform.rotation);
		
		// A lethal hit clamps HP to 0 and runs the death sequence once: it ends the round, stops
		// the active mode's spawner, plays the death animation and sound, computes results, hides
		// the crosshair and starts the results fade. The early return on HP <= 0 keeps later hits
		// from repeating it.
		if(HP > 0 && HP - damageValue <= 0)
		{
			HP = 0;
			
			Mode.OnPlayerLose();
			
			SpawnSystem ss = null;
			if(Mode.currentGameMode == GameMode.Survival)
			{
				ss = GM.GetComponent<SpawnSystemSurvival>(GameObject.Find("GameData/SpawnSystemSurvival"));
			}
			else
			{
				ss = GM.GetComponent<SpawnSystemAssault>(GameObject.Find("GameData/SpawnSystemAssault"));
			}
			ss.StopSpawning();

			anim.PlayDeathAnimation(explodeForce);
			
			if(OptionsScreen.IsSoundsAllowed() && deathSounds.Length > 0)
			{
				AudioClip deathSound = deathSounds[UnityEngine.Random.Range(0, deathSounds.Length)];
				AudioSource.PlayClipAtPoint(deathSound, myTransform.position, 4.0f);
			}
			
			ComputeResultData();
			
			crosshair.HideCrosshair();
			
			StartCoroutine(StartFadeIn());
		}
		else
		{
			HP -= damageValue;
			
			// low health taunt has precedence over the hurt sounds
			bool playedTaunt = false;
			// The low-health taunt is tried once per dip to 25% or below. Example: with maxHP 100,
			// a hit that leaves 25 HP tries it. Heal re-arms it once HP goes back above 25%.
			if(saidLowHealthTaunt == false && ((float) HP / (float) maxHP) <= 0.25f)
			{
				saidLowHealthTaunt = true;
				playedTaunt = PlayTaunt(lowHealthTaunts, 5);
			}
			
			if(playedTaunt == false)
			{	
				if(OptionsScreen.IsSoundsAllowed() && hurtSounds.Length > 0)
				{
					AudioClip hurtSound = hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)];
					AudioSource.PlayClipAtPoint(hurtSound, myTransform.position);
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps dealing damage every damageDelay seconds from UpdateContinousDamage until
	/// StopContinousDamage; calling it again replaces the amount and delay.
	/// </summary>
	public void DamageContinously(int damage, float damageDelay)
	{
		damageContinously = true;
		continousDamage = damage;
		hurtDelay = damageDelay;
	}
	
	public void StopContinousDamage()
	{
		damageContinously = false;
	}
	
	private void UpdateContinousDamage()
	{	
		// With no earlier tick, timeSinceLastHurt is 0, so the first tick lands on the first frame
		// after this is turned on.
		if(damageContinously && Time.time - timeSinceLastHurt >= hurtDelay)
		{
			Damage(continousDamage, Vector3.zero, Vector3.zero);
			
			timeSinceLastHurt = Time.time;
		}
	}
	
	public void Heal(int healAmount)
	{
		hpChangeT = 0.0f;
		// Clamps to maxHP. Example: 90 + 25 with maxHP 100 gives 100.
		if(HP + healAmount > maxHP) HP = maxHP;
		else HP += healAmount;
		
		if((float) HP / (float) maxHP > 0.25f)
		{
			saidLowHealthTaunt = false;
		}
	}

	public void ShowDebug(bool val)
	{
		showDebug = val;
	}
	
	#region GUI
	/// <summary>
	/// Draws over the game in this order: the swipe lists, the health bar, the score, then either
	/// the results or the top-scores screen, and the debug panel last. Results are shown only in
	/// Assault on a win with showResults set, and always after death.
	/// </summary>
	private void OnGUI()
	{
		if(PauseControl.isPaused) return;
		
		if(g.guiSkin)
		{
			GUI.skin = g.guiSkin;
		}
		else
		{
			Debug.Log("Player: GUI Skin object missing!");
		}
		
		weaponSwipeList.DrawGUI();
		
		if(inThrowGrenadeMode)
		{
			// In grenade mode a texture is drawn behind the grenade swipe list's hit area.
			GUI.DrawTexture(grenadeSwipeList.hitRect, c.reloadTexture);
		}
		grenadeSwipeList.DrawGUI();
		
		
		DrawBar(35, 7, 178, 15, c.healthBgImage, c.healthFgImage, (float) visibleHP / maxHP);
		
		GUI.Label(new Rect(46, 26, 144, 20), currentResult.killScore.ToString(), GUI.skin.GetStyle("Text-Normal-Left")); // score
		
		if(IsAlive()) // win
		{		
			if(Mode.currentGameMode == GameMode.Assault)
			{	
				if(showResults)
				{
					if(topScoresScreen != null && topScoresScreen.isUsed)
					{
						GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), g.bg);
						topScoresScreen.DrawGUI();
					}
					else
					{
						DrawAssaultResults();
					}
				}
			}
		}
		else // died
		{
			// display top scores
			if(topScoresScreen != null && topScoresScreen.isUsed)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), g.bg);
				topScoresScreen.DrawGUI();
			}
			else
			{
				DrawLoseResults();
			}
		}		
		
		if(showDebug)
		{
			Color temp = GUI.color;
			temp.a = 1.0f;
			GUI.color = temp;
			
			// Recomputes accuracy every GUI pass so the debug panel shows a live figure.
			ComputeAccuracy();
			
			string equippedGrenadeLabel = equippedGrenadeType == GrenadeType.None ? "None" : equippedGrenadeInfo.grenadeName;
			
			int reloadProgress = 0;
			if(equippedWeapon.isReloading)
			{
				reloadProgress = (int)(((Time.time - equippedWeapon.timeReloadStarted) / equippedWeaponInfo.reloadTime) * 100);
			}
			
			GUI.Box(new Rect(5, 50, 200, 250), string.Empty);
			GUI.Label(new Rect(10, 55, 300, 300), 
				"HP: " + HP + "/" + maxHP + // life
				"\n\n" +
				"kill count: " + currentResult.killCount + // total number of zombies killed
				"\ntime spent: " + currentResult.GetTime() + // total time spent in seconds
				"\nitems picked up: " + currentResult.itemsPickedUp + // total number of power ups picked up
				"\n\n" +
				"equipped weapon: " + equippedWeaponInfo.weaponName + // name of equipped weapon
				"\ncurrent ammo: " + equippedWeapon.currentAmmo + "/" + weaponInfo[equippedWeaponType].magazineSize + // current ammo in weapon
				"\nreserve ammo: " + equippedWeapon.reserveAmmo + // total reserve ammo left
				"\nshot spread: " + equippedWeapon.shotSpread + // shot spread
				"\n" + (equippedWeapon.isReloading ? "reload progress: " + reloadProgress + "%" : string.Empty) + // reload progress
				"\n\n" +
				"equipped grenade: " + equippedGrenadeLabel + // name of equipped grenade
				"\ngrenade ammo: " + grenadeAmmo[equippedGrenadeType] + // total of that equipped grenade
				"\n\n" +
				"bullets fired: " + bulletsFired + // total bullets fire
				"\nbullets that hit: " + bulletsThatHit + // total bullets that hit
				"\naccuracy: " + currentResult.accuracy + "%" + // accuracy in %
				"\n\n" +
				"life score bonus: " + currentResult.ComputeLifeBonus((float)HP / (float)maxHP) + // the life score bonus
				"\naccuracy score bonus: " + currentResult.ComputeAccuracyBonus() + // the accuracy score bonus
				"\npick up score bonus: " + currentResult.ComputePickUpBonus() + // the pick up score bonus
				"\ntime bonus: " + currentResult.ComputeTimeBonus(),
				GUI.skin.GetStyle("DebugText")
				); 
		}
		
	}
	
	// x is fixed and starts on the left-side, y is also fixed
	public static void DrawBar(int x, int y, int w, int h, Texture2D bg, Texture2D fg, float val)
	{
		GUI.BeginGroup(new Rect(x, y, w, h));

		if(bg != null) GUI.DrawTexture(new Rect(0, 0, w, h), bg);
		GUI.BeginGroup(new Rect(0, 0, (int) (val * w), h));
		GUI.DrawTexture(new Rect(0, 0, w, h), fg);
		GUI.EndGroup();
		GUI.EndGroup();
	}

	/// <summary>
	/// Raises alpha over about 3 seconds of scaled time, using an ease-in curve, then clears the
	/// active spawner's normal-zombie cache and pins alpha at exactly 1 so the results buttons
	/// respond.
	/// </summary>
	private IEnumerator StartFadeIn()
	{		
		float t = 0.0f;
		while(t < 1.0f)
		{
			t += Time.deltaTime * (Time.timeScale / 3.0f);
			alpha = Mathf.Lerp(0.0f, 1.0f, Fade.Ease(t, Fade.EaseType.In));
			yield return 0;
		}

		SpawnSystem ss = null;
		if(Mode.currentGameMode == GameMode.Survival)
		{
			ss = GM.GetComponent<SpawnSystemSurvival>(GameObject.Find("GameData/SpawnSystemSurvival"));
		}
		else
		{
			ss = GM.GetComponent<SpawnSystemAssault>(GameObject.Find("GameData/SpawnSystemAssault"));
		}
		ss.ClearNormalZombieCache();
		
		alpha = 1.0f;
	}
	
	/// <summary>
	/// Between stages it offers the next stage; after the last stage it offers score submission and
	/// a way back to the main menu. Each button reacts only once the fade is complete.
	/// </summary>
	private void DrawAssaultResults()
	{
		Color tempColor = GUI.color;
		tempColor.a = alpha;
		GUI.color = tempColor;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), g.bg); // black bg
	
		DrawResultsData();
		
		if(assault.MoreStages())
		{
			GUI.DrawTexture(new Rect((Screen.width - c.assaultWinTitle.width) / 2, 
				c.resultsTitleY,
				c.assaultWinTitle.width,
				c.assaultWinTitle.height), c.assaultWinTitle);

			Texture2D nextAreaTexture = GUI.skin.GetStyle("Button-NextArea").normal.background;
			if(GUI.Button(new Rect(Screen.width - nextAreaTexture.width, 
					Screen.height - nextAreaTexture.height,
					nextAreaTexture.width,
					nextAreaTexture.height), 
					string.Empty, 
					GUI.skin.GetStyle("Button-NextArea")) && alpha >= 1.0f)
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				MapInitializer.loadingScreen.StartSplash(assault.LoadNextStage());
			}
		}
		else
		{
			GUI.DrawTexture(new Rect((Screen.width - c.assaultWinCompleteTitle.width) / 2, 
				c.resultsTitleY,
				c.assaultWinCompleteTitle.width,
				c.assaultWinCompleteTitle.height), c.assaultWinCompleteTitle);
			
			DrawSubmitScore();
			
			Texture2D quitTexture = GUI.skin.GetStyle("Button-Quit").normal.background;
			if(GUI.Button(new Rect(Screen.width - quitTexture.width, 
					Screen.height - quitTexture.height,
					quitTexture.width,
					quitTexture.height), 
					string.Empty, 
					GUI.skin.GetStyle("Button-Quit")) && alpha >= 1.0f)
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				MapInitializer.loadingScreen.StartSplash("3-MainMenu");
			}
		}
	}
	
	/// <summary>
	/// Restart in Assault clears the stored stage results and reloads the current stage; in
	/// Survival it writes a PlayerPrefs flag and returns to the main menu.
	/// </summary>
	private void DrawLoseResults()
	{
		Color tempColor = GUI.color;
		tempColor.a = alpha;
		GUI.color = tempColor;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), g.bg); // black bg
		
		GUI.DrawTexture(new Rect((Screen.width - c.loseTitle.width) / 2, 
				c.resultsTitleY,
				c.loseTitle.width,
				c.loseTitle.height), c.loseTitle);
		
		DrawResultsData();
		
		DrawSubmitScore();
		
		Texture2D tryAgainTexture = GUI.skin.GetStyle("Button-Restart").normal.background;
		Texture2D quitTexture = GUI.skin.GetStyle("Button-Quit").normal.background;
		if(GUI.Button(new Rect(Screen.width - tryAgainTexture.width, 
				Screen.height - quitTexture.height - tryAgainTexture.height,
				tryAgainTexture.width,
				tryAgainTexture.height), 
				string.Empty, 
				GUI.skin.GetStyle("Button-Restart")) && alpha >= 1.0f)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			if(Mode.currentGameMode == GameMode.Assault)
			{
				playerResults.ClearResults();
				MapInitializer.loadingScreen.StartSplash(assault.LoadCurrentStage());
			}
			else if(Mode.currentGameMode == GameMode.Survival)
			{
				PlayerPrefs.SetInt("GoToPlaySettings", 2);
				MapInitializer.loadingScreen.StartSplash("3-MainMenu");
			}
		}
		if(GUI.Button(new Rect(Screen.width - quitTexture.width, 
				Screen.height - quitTexture.height,
				quitTexture.width,
				quitTexture.height), 
				string.Empty, 
				GUI.skin.GetStyle("Button-Quit")) && alpha >= 1.0f)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			MapInitializer.loadingScreen.StartSplash("3-MainMenu");
		}
	}
	
	/// <summary>
	/// In Assault, once the final stage is reached or the player is dead, the campaign totals from
	/// totalResult are shown under "TOTAL" and "AVERAGE" labels; otherwise the current stage's data
	/// is shown. Rows sit at multiples of resultsDataHeight, with the total row pushed down an
	/// extra 10 pixels. The remaining-life row is left out in Survival, and the time bonus reads
	/// N/A in Assault.
	/// </summary>
	private void DrawResultsData()
	{
		string killCountLabel = "KILL COUNT: ";
		string accuracyLabel = "ACCURACY: ";
		string itemsPickedUpLabel = "ITEMS PICKED UP: ";
		string timePlayedLabel = "TIME PLAYED: ";
		string remainingLifeLabel = "REMAINING LIFE: ";
		
		ResultData showResult = currentResult;
		
		if(Mode.currentGameMode == GameMode.Assault)
		{
			if(assault.AtFinalStage() || IsDead())
			{
				killCountLabel = "TOTAL KILL COUNT: ";
				accuracyLabel = "AVERAGE ACCURACY: ";
				itemsPickedUpLabel = "TOTAL ITEMS PICKED UP: ";
				timePlayedLabel = "TOTAL TIME PLAYED: ";
				remainingLifeLabel = "AVERAGE REMAINING LIFE: ";
				
				showResult = totalResult;
			}
		}
		
		GUI.BeginGroup(new Rect(c.resultsLabelsX, c.resultsDataY, c.resultsLabelsWidth, 500));
		
		GUI.Label(new Rect(0, 0, c.resultsLabelsWidth, 15), killCountLabel, GUI.skin.GetStyle("Label-Normal-Right"));
		GUI.Label(new Rect(0, c.resultsDataHeight, c.resultsLabelsWidth, 15), accuracyLabel, GUI.skin.GetStyle("Label-Normal-Right"));
		GUI.Label(new Rect(0, c.resultsDataHeight + c.resultsDataHeight, c.resultsLabelsWidth, 15), itemsPickedUpLabel, GUI.skin.GetStyle("Label-Normal-Right"));
		GUI.Label(new Rect(0, c.resultsDataHeight + c.resultsDataHeight + c.resultsDataHeight, c.resultsLabelsWidth, 15), timePlayedLabel, GUI.skin.GetStyle("Label-Normal-Right"));
		if(Mode.currentGameMode != GameMode.Survival)
			GUI.Label(new Rect(0, c.resultsDataHeight * 4, c.resultsLabelsWidth, 15), remainingLifeLabel, GUI.skin.GetStyle("Label-Normal-Right"));
		GUI.Label(new Rect(0, c.resultsDataHeight * 5 + 10, c.resultsLabelsWidth, 15), "TOTAL SCORE:", GUI.skin.GetStyle("Label-Normal-Right"));
		
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(c.resultsValuesX, c.resultsDataY, 500, 500));
		
		GUI.Label(new Rect(0, 0, 500, 15), showResult.killCount.ToString("#,##0"), GUI.skin.GetStyle("ResultsValues"));
		GUI.Label(new Rect(0, c.resultsDataHeight, 500, 15), showResult.accuracy + "%", GUI.skin.GetStyle("ResultsValues"));
		GUI.Label(new Rect(0, c.resultsDataHeight + c.resultsDataHeight, 500, 15), showResult.itemsPickedUp.ToString("#,##0"), GUI.skin.GetStyle("ResultsValues"));
		GUI.Label(new Rect(0, c.resultsDataHeight + c.resultsDataHeight + c.resultsDataHeight, 500, 15), showResult.GetTime(), GUI.skin.GetStyle("ResultsValues"));
		if(Mode.currentGameMode != GameMode.Survival)
			GUI.Label(new Rect(0, c.resultsDataHeight * 4, 500, 15), showResult.remainingLife + "/" + maxHP, GUI.skin.GetStyle("ResultsValues"));
		
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(c.resultsScoresX, c.resultsDataY, c.resultsScoresWidth, 500));
		
		GUI.Label(new Rect(0, 0, c.resultsScoresWidth, 15), showResult.killScore.ToString("#,##0"), GUI.skin.GetStyle("ResultsScores"));
		GUI.Label(new Rect(0, c.resultsDataHeight, c.resultsScoresWidth, 15), showResult.accuracyScoreBonus.ToString("#,##0"), GUI.skin.GetStyle("ResultsScores"));
		GUI.Label(new Rect(0, c.resultsDataHeight + c.resultsDataHeight, c.resultsScoresWidth, 15), showResult.itemsPickedUpScoreBonus.ToString("#,##0"), GUI.skin.GetStyle("ResultsScores"));
		GUI.Label(new Rect(0, c.resultsDataHeight + c.resultsDataHeight + c.resultsDataHeight, c.resultsScoresWidth, 15), Mode.currentGameMode == GameMode.Assault ? "N/A" : showResult.timeScoreBonus.ToString("#,##0"), GUI.skin.GetStyle("ResultsScores"));
		if(Mode.currentGameMode != GameMode.Survival)
			GUI.Label(new Rect(0, c.resultsDataHeight * 4, c.resultsScoresWidth, 15), showResult.remainingLifeScoreBonus.ToString("#,##0"), GUI.skin.GetStyle("ResultsScores"));
		GUI.Label(new Rect(0, c.resultsDataHeight * 5 + 10, c.resultsScoresWidth, 15), showResult.totalScore.ToString("#,##0"), GUI.skin.GetStyle("ResultsScores"));
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Hidden while an Assault campaign still has stages and the player is alive. The name field is
	/// saved to PlayerPrefs on every GUI pass. Submitting records the score by category, and the
	/// time too in Survival or on an Assault win, then sets both flags so the button is not shown
	/// again. A rank other than -1 shows a button that opens the top-scores screen with entry
	/// gotRank - 1 highlighted, because the rank counts from 1.
	/// </summary>
	private void DrawSubmitScore()
	{
		if(Mode.currentGameMode == GameMode.Assault && assault.MoreStages() && IsAlive()) return;
		
		if(submitScoreSuccessful)
		{
			// register if we got top 10
			if(gotRank != -1)
			{			
				string gotRankLabel = "YOU GOT TO RANK " + gotRank + " IN THE TOP SCORES! TAP HERE TO SEE";
				if(GUI.Button(new Rect((Screen.width - 300) / 2, c.submittedNameY, 300, 100), gotRankLabel, GUI.skin.GetStyle("Label-Medium-Center")))
				{
					SoundControl.GetSingleton().PlayDefaultButton();
					int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
					topScoresScreen.SetMode(Mode.currentGameMode);
					topScoresScreen.SetCategory(TopScoreCategory.ByScore);
					topScoresScreen.SetDifficulty(difficulty);
					topScoresScreen.SetHighlightedEntryIdx(gotRank - 1);
					topScoresScreen.RestartScrolling();
					topScoresScreen.isUsed = true;
				}
			}
			else
			{
				GUI.Label(new Rect(0, c.submittedNameY + 15, Screen.width, 100), "SCORE SUBMITTED!", GUI.skin.GetStyle("Label-Medium-Center"));
			}
		}
		else
		{
			GUI.Label(new Rect(c.submittedNameX, c.submittedNameY, c.submittedNameLabelWidth, c.submittedNameHeight), "NAME:", GUI.skin.GetStyle("Label-Medium-Right"));
			submittedName = GUI.TextField(new Rect(c.submittedNameX + c.submittedNameLabelWidth + 3, c.submittedNameY, c.submittedNameTextBoxWidth, c.submittedNameHeight), submittedName);
			PlayerPrefs.SetString("ScoreName", submittedName);
			
			if(submitScoreClicked == false) 
			{
				Texture2D submitScoreTexture = GUI.skin.GetStyle("Button-SubmitScore").normal.background;
				if(GUI.Button(new Rect(c.submittedNameX + c.submittedNameLabelWidth + 3 + ((c.submittedNameTextBoxWidth - submitScoreTexture.width) / 2),
					c.submittedNameY + c.submittedNameHeight + 2, 
					submitScoreTexture.width, 
					submitScoreTexture.height), 
					string.Empty, 
					GUI.skin.GetStyle("Button-SubmitScore")))
				{
					SoundControl.GetSingleton().PlayDefaultButton();
					// An empty name is submitted as "Anonymous".
					if(submittedName == string.Empty) submittedName = "Anonymous";
					int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
					ResultData scoreData = currentResult;
					if(Mode.currentGameMode == GameMode.Assault)
					{
						if(assault.AtFinalStage() || IsDead())
						{
							scoreData = totalResult;
						}
					}
					gotRank = localTopScores.Add(Mode.currentGameMode, TopScoreCategory.ByScore, difficulty, submittedName, scoreData.totalScore);
					// register for time for survival, register only on win for assault
					if(Mode.currentGameMode == GameMode.Survival || (Mode.currentGameMode == GameMode.Assault && IsAlive()))
						localTopScores.Add(Mode.currentGameMode, TopScoreCategory.ByTime, difficulty, submittedName, scoreData.timeSpentTotalSec);
					submitScoreClicked = true;
					submitScoreSuccessful = true;
				}
			}
			else
			{
				GUI.Label(new Rect((Screen.width - 130) / 2, c.submittedNameY + c.submittedNameHeight + 2, 130, 100), "SUBMITTING...", GUI.skin.GetStyle("Label-Big-Center"));
			}
		}
	}
	#endregion
	
	// called by crosshair
	public void OnKill(EnemyType zombieType, int score)
	{
		// Kills after a win or after death are ignored, so they cannot change a score that is
		// already shown.
		if(Mode.playerWins || IsDead()) return;
		
		currentResult.killCount++;
		currentResult.killScore += score;
	}
	
	/// <summary>
	/// Appends the current time as a temporary stop stamp and sums each start/stop pair. Example:
	/// stamps [10, 40, 50] plus now at 70 give (40 - 10) + (70 - 50) = 50 seconds, stored as 0 min
	/// 50 s. The temporary stamp is removed afterwards, so calling this every frame for the debug
	/// panel does not add stamps.
	/// </summary>
	private void ComputeTimeSpent()
	{
		times.Add(Time.time);
		
		// An odd count means a pause or unpause stamp is missing or StartTimer was never called,
		// and the loop below then leaves the unpaired last stamp out.
		if(times.Count % 2 != 0)
			Debug.LogError("times.Count not even: " + times.Count);
		
		float totalSeconds = 0.0f;
		// This loop reads times[i + 1], so it stops before an unpaired last stamp.
		for(int i = 0; i + 1 < times.Count; i += 2)
		{
			totalSeconds += times[i + 1] - times[i];
		}
		
		// before saving the total seconds, remove the last element since its incorrect
		times.RemoveAt(times.Count - 1);
		
		currentResult.timeSpentTotalSec = (int) totalSeconds;
        currentResult.timeSpentMin = (int) (totalSeconds / 60);
        currentResult.timeSpentSec = (int) (totalSeconds % 60);
	}
	
	/// <summary>
	/// Rounds to a whole percent and caps it at 100. Example: 7 hits from 9 bullets gives 77.8,
	/// rounded to 78.
	/// </summary>
	private void ComputeAccuracy()
	{
		if(bulletsFired != 0)
		{
			currentResult.accuracy = ((float) bulletsThatHit / bulletsFired) * 100.0f;
			currentResult.accuracy = Mathf.Round(currentResult.accuracy);
			if(currentResult.accuracy > 100.0f) currentResult.accuracy = 100.0f;
		}
		else
		{
			currentResult.accuracy = 0.0f;
		}
	}
	
	/// <summary>
	/// Time spent and accuracy must be computed before ComputeTotalScore, which uses them along
	/// with the HP fraction. In Assault each stage result is appended to playerResults, and the
	/// campaign total is built only on the final stage or on death.
	/// </summary>
	private void ComputeResultData()
	{
		ComputeTimeSpent();
		ComputeAccuracy();
		
		currentResult.remainingLife = HP;
		currentResult.ComputeTotalScore((float)HP / (float)maxHP);
		
		if(zombieSpawn)
		{
			zombiesAliveDuringDeath = zombieSpawn.GetNumberZombiesAlive();
		}
		
		// will only handle assault, since survival only has 1 level
		if(Mode.currentGameMode == GameMode.Assault)
		{
			playerResults.AddResult(currentResult);
			if(assault.AtFinalStage() || IsDead()) // only when winning all the levels or when died (considered also level completion)
				totalResult = playerResults.ComputeTotalResult();
		}
	}
	
	#region Pause
	private void HandlePause()
	{
		// Pausing is blocked after death or a win.
		if(IsDead() || Mode.playerWins) return;
		
		if(Input.GetKeyDown("p"))
		{
			PauseControl.GetSingleton().TogglePauseGame();
		}
	}

	/// <summary>
	/// Each pause and unpause adds a stamp, so paused time falls between two pairs and is left out
	/// of ComputeTimeSpent.
	/// </summary>
	private void OnPauseGame()
	{		
		times.Add(Time.time);
	}
	
	private void OnUnpauseGame()
	{
		times.Add(Time.time);
	}
	#endregion 
	
	void Awake()
	{
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start()
	{
		c = CombatGuiAssetsLoader.GetCombatGuiAssets();
		g = GlobalMenuAssetsLoader.GetGlobalMenuAssets();
		
		// A missing PlayerPrefs key counts as true, so every zombie type spawns by default.
		bool spawnNormals = PlayerPrefs.GetInt("SpawnNormals", Convert.ToInt32(true)) == Convert.ToInt32(true);
		bool spawnLungers = PlayerPrefs.GetInt("SpawnLungers", Convert.ToInt32(true)) == Convert.ToInt32(true);
		bool spawnBloaters = PlayerPrefs.GetInt("SpawnBloaters", Convert.ToInt32(true)) == Convert.ToInt32(true);
		bool spawnSpewers = PlayerPrefs.GetInt("SpawnSpewers", Convert.ToInt32(true)) == Convert.ToInt32(true);
		bool spawnBrutes = PlayerPrefs.GetInt("SpawnBrutes", Convert.ToInt32(true)) == Convert.ToInt32(true);
		
		// This mode turns shooting off altogether. It is on only in Survival when every zombie
		// type is disabled in the prefs.
		zBoyMode = Mode.currentGameMode == GameMode.Survival && !spawnNormals && !spawnLungers && !spawnBloaters && !spawnSpewers && !spawnBrutes;
		
		HP = maxHP;
		visibleHP = HP;
		
		anim = GM.GetComponent<PlayerAnimation>(this);
		movement = GM.GetComponent<PlayerMovement>(this);
		autoSwitchWeapon = PlayerPrefs.GetInt("Auto-switch", Convert.ToInt32(true)) == Convert.ToInt32(true);

		// Every weapon and grenade type gets a dictionary entry here, and other methods index
		// these dictionaries without checking, so these Adds must run before any equip, pickup or
		// GUI call. Adding the same key again would throw, so this setup must run only once.
		weaponInfo.Add(WeaponType.Handgun, GM.GetComponent<WeaponInfo>(GameObject.Find("GameData/CombatData/Weapons/Handgun")));
		weaponInfo.Add(WeaponType.Revolver, GM.GetComponent<WeaponInfo>(GameObject.Find("GameData/CombatData/Weapons/Revolver")));
		weaponInfo.Add(WeaponType.PumpShotgun, GM.GetComponent<WeaponInfo>(GameObject.Find("GameData/CombatData/Weapons/Shotgun")));
		weaponInfo.Add(WeaponType.MP5SubmachineGun, GM.GetComponent<WeaponInfo>(GameObject.Find("GameData/CombatData/Weapons/MP5 Submachine Gun")));
		weaponInfo.Add(WeaponType.M4AssaultRifle, GM.GetComponent<WeaponInfo>(GameObject.Find("GameData/CombatData/Weapons/M4 Assault Rifle")));
		weaponInfo.Add(WeaponType.Ak47AssaultRifle, GM.GetComponent<WeaponInfo>(GameObject.Find("GameData/CombatData/Weapons/Ak47 Assault Rifle")));
		
		// weapon status (for the status window)
		weapon.Add(WeaponType.Handgun, new PlayerEquippedWeapon());
		weapon.Add(WeaponType.Revolver, new PlayerEquippedWeapon());
		weapon.Add(WeaponType.PumpShotgun, new PlayerEquippedWeapon());
		weapon.Add(WeaponType.MP5SubmachineGun, new PlayerEquippedWeapon());
		weapon.Add(WeaponType.M4AssaultRifle, new PlayerEquippedWeapon());
		weapon.Add(WeaponType.Ak47AssaultRifle, new PlayerEquippedWeapon());
		
		weapon[WeaponType.Handgun].currentAmmo = weaponInfo[WeaponType.Handgun].magazineSize;
		// The handgun's reserve is never consumed, because UpdateReloading refills it directly;
		// this 1 only keeps ReloadWeapon's reserve check from blocking it.
		weapon[WeaponType.Handgun].reserveAmmo = 1;
		
		cycleWeaponList.Add(WeaponType.Handgun);
		
		// grenade information
		grenadeInfo.Add(GrenadeType.None, null);
		grenadeInfo.Add(GrenadeType.Frag, GM.GetComponent<ProjectileInfo>(GameObject.Find("GameData/CombatData/Grenades/Frag")));
		grenadeInfo.Add(GrenadeType.Molotov, GM.GetComponent<ProjectileInfo>(GameObject.Find("GameData/CombatData/Grenades/Molotov")));
		grenadeInfo.Add(GrenadeType.Landmine, GM.GetComponent<ProjectileInfo>(GameObject.Find("GameData/CombatData/Grenades/Landmine")));
		
		grenadeAmmo.Add(GrenadeType.None, 0);
		grenadeAmmo.Add(GrenadeType.Frag, 0);
		grenadeAmmo.Add(GrenadeType.Molotov, 0);
		grenadeAmmo.Add(GrenadeType.Landmine, 0);
		
		crosshair = GM.GetComponent<CrossHair>(GameObject.Find("GameData/CrossHair"));
		
		aim = GM.GetComponent<AimCoords>(GameObject.Find("AimCoords"));
		
		projectileSplinePath = transform.Find("ProjectileSplinePath").gameObject;
		projectileSplineMover = GM.GetComponent<SplinePathMover>(projectileSplinePath);
		
		if(projectileSplinePath == null)
			Debug.LogError("Player: projectileSplinePath not found.");
		if(projectileSplineMover == null)
			Debug.LogError("Player: projectileSplineMover not found.");
		
		GameObject pr = GameObject.Find("PlayerResults");
		if(pr != null)
		{
			playerResults = GM.GetComponent<PlayerResults>(pr);
		}
		
		showResults = false;
		if(Mode.currentGameMode == GameMode.Assault)
		{
			zombieSpawn = GM.GetComponent<SpawnSystemAssault>(GameObject.Find("GameData/SpawnSystemAssault"));
		}
		else if(Mode.currentGameMode == GameMode.Survival)
		{
			zombieSpawn = GM.GetComponent<SpawnSystemSurvival>(GameObject.Find("GameData/SpawnSystemSurvival"));
		}
		
		GameObject sacGo = GameObject.Find("AssaultCampaign");
		if(sacGo != null)
		{
			assault = GM.GetComponent<Campaign>(sacGo);
		}
		
		GUIStyle ammoLabelStyle = g.guiSkin.GetStyle("AmmoLabel");
		GUIStyle weaponLabelStyle = g.guiSkin.GetStyle("WeaponLabel");
		weaponSwipeList.SetAmmoLabelStyle(ammoLabelStyle);
		weaponSwipeList.SetWeaponLabelStyle(weaponLabelStyle);
		weaponSwipeList.SetPlayer(this);
		
		grenadeSwipeList.SetAmmoLabelStyle(ammoLabelStyle);
		grenadeSwipeList.SetGrenadeLabelStyle(weaponLabelStyle);
		grenadeSwipeList.SetPlayer(this);

		// Both swipe lists are sized from the handgun and frag icons and placed at the top right
		// of the screen, with the weapon list just to the left of the grenade list. Their pre-snap
		// callbacks call OnSwipeWeapon and OnSwipeGrenade.
		int weaponWidth = weaponInfo[WeaponType.Handgun].icon.width;
		int weaponHeight = weaponInfo[WeaponType.Handgun].icon.height;
		int grenadeWidth = grenadeInfo[GrenadeType.Frag].icon.width;
		int grenadeHeight = grenadeInfo[GrenadeType.Frag].icon.height;
		
		weaponSwipeList.itemWidth = weaponWidth;
		weaponSwipeList.itemHeight = weaponHeight;
		weaponSwipeList.displayRect = new Rect(Screen.width - weaponWidth - grenadeWidth - 4, 5, weaponWidth, weaponHeight + 48);
		weaponSwipeList.hitRect = new Rect(weaponSwipeList.displayRect.x, weaponSwipeList.displayRect.y, weaponWidth, weaponHeight);
		weaponSwipeList.snapDuration = 0.25f;
		weaponSwipeList.Start();
		weaponSwipeList.SetPreSnapCallback(OnSwipeWeapon);
		
		grenadeSwipeList.itemWidth = grenadeWidth;
		grenadeSwipeList.itemHeight = grenadeHeight;
		grenadeSwipeList.displayRect = new Rect(Screen.width - grenadeWidth - 4, 5, grenadeWidth, grenadeHeight + 48);
		grenadeSwipeList.hitRect = new Rect(Screen.width - grenadeWidth - 4, 5, grenadeWidth, grenadeHeight);
		grenadeSwipeList.snapDuration = 0.25f;
		grenadeSwipeList.Start();
		grenadeSwipeList.SetPreSnapCallback(OnSwipeGrenade);
		
		// Equipping must come after the swipe lists are set up, since EquipWeapon and EquipGrenade
		// update their selection.
		EquipWeapon(WeaponType.Handgun);
		EquipGrenade(GrenadeType.None);
		
		submittedName = PlayerPrefs.GetString("ScoreName", GetDefaultScoreName());
			
		GameObject lts = GameObject.Find("TopScores");
		if(lts != null)
		{
			localTopScores = lts.GetComponent<LocalTopScores>();
			if(localTopScores == null)
			{
				Debug.LogWarning("Player: LocalTopScores component not found in TopScores game object.");
			}
		}
		else
		{
			Debug.LogWarning("Player: TopScores game object not found.");
		}
		
		topScoresScreen = FindObjectOfType(typeof(TopScoresScreen)) as TopScoresScreen;

		// Makes the CharacterController ignore collisions with every other collider on the
		// player's children, so the character does not collide with its own parts.
		CharacterController cc = GM.GetComponent<CharacterController>(this);
		Collider mySelf = cc;
		Component[] childrenColliders = GetComponentsInChildren(typeof(Collider));
		foreach(Component coll in childrenColliders)
		{
			Collider childCollider = coll as Collider;
			if(childCollider != mySelf)
			{
				Physics.IgnoreCollision(childCollider, mySelf);
			}
		}
		
		// The starting frag grenade also equips it, through PickUpGrenade's first-use cycle.
		PickUpGrenade(GrenadeType.Frag);
		
		PlayTaunt(startTaunts, 7);
	}
	
	public static string GetDefaultScoreName()
	{
		return iPhoneSettings.name;
	}
	
	/// <summary>
	/// Restarts stage time tracking; the stamp added here is the start of the first pair that
	/// ComputeTimeSpent sums.
	/// </summary>
	public void StartTimer()
	{
		times.Clear();
		times.Add(Time.time);
	}

	
	private void UpdateHpDisplay()
	{
		// hpChangeT advances at twice the scaled frame time, so the animation lasts about 0.5 s.
		// Each frame, the lerp moves the shown value part of the way toward HP from where it
		// already is.
		if(hpChangeT < 1.0f)
		{
			hpChangeT += Time.deltaTime * (Time.timeScale / 0.5f);
			if(hpChangeT > 1.0f) hpChangeT = 1.0f;
			
			visibleHP = (int) Mathf.Round(Mathf.Lerp(visibleHP, HP, Fade.Ease(hpChangeT, Fade.EaseType.In)));
		}
	}
	
	/// <summary>
	/// Spread decays for every owned weapon, not just the equipped one, at shotSpreadDecrease per
	/// second, and is clamped at zero.
	/// </summary>
	private void UpdateWeaponShotSpread()
	{
		for(int i = 0; i < cycleWeaponList.Count; i++)
		{
			PlayerEquippedWeapon eWeapon = weapon[cycleWeaponList[i]];
			if(eWeapon.shotSpread > 0.0f)
			{
				WeaponInfo eWeaponInfo = weaponInfo[cycleWeaponList[i]];
				eWeapon.shotSpread -= eWeaponInfo.shotSpreadDecrease * Time.deltaTime;
				if(eWeapon.shotSpread < 0.0f)
				{
					eWeapon.shotSpread = 0.0f;
					saidAutoFireTaunt = false;
				}
			}
		}
	}
	
	// the crosshair has also a size feedback on firing a weapon
	private void UpdateCrosshairAddedSize()
	{
		if(crosshair == null || equippedWeaponInfo == null) return;
		
		// Crosshair growth is ten times the current spread. Example: a spread of 1.5 adds 15.
		if(equippedWeaponInfo.crosshairShotSpreadFeedback)
			crosshair.addedSize = (int) (equippedWeapon.shotSpread * 10.0f);
		else // turn off
			crosshair.addedSize = 0;
	}
	
	private void UpdateMovementModifier()
	{
		if(Time.time >= timeSinceLastMovementModifierApplied + movementModifierDuration)
		{
			movement.SetIsSpeedModified(false);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// The debug panel and the forced results view are read before the death and win checks, so
		// they work on the results screen too.
		if(Input.GetKeyDown("`"))
		{
			showDebug = !showDebug;
		}
		
		// force display the results
		if(Input.GetKeyDown("o"))
		{
			showResults = !showResults;
			alpha = 1.0f;  // if it's already displayed
		}
		
		// A win is handled once: showResults guards it, and from then on the same fade and result
		// computation as the death path run.
		if(Mode.playerWins && showResults == false)
		{
			showResults = true;
			
			crosshair.HideCrosshair();
			
			ComputeResultData();
			
			StartCoroutine(StartFadeIn());
		}

		// Kept before the dead/win return so the health bar still slides down after the fatal hit.
		UpdateHpDisplay();
	
		if(IsDead() || Mode.playerWins) return;
		
		UpdateMovementModifier();
		
		// compute time spent for this life only
		if(showDebug)
		{
			ComputeTimeSpent();
		}
		
		HandlePause();
		if(PauseControl.isPaused) return;
				
		UpdateWeaponShotSpread();
		UpdateCrosshairAddedSize();
		
		weaponSwipeList.Update();
		grenadeSwipeList.Update();

		// Aim must be updated before HandleShooting so bullets and grenades use this frame's
		// targets.
		UpdateAim();
		UpdateReloading();
        
		HandleWeaponSwitching();
		HandleWeaponCycling();
		HandleGrenadeCycling();
		HandleReloadWeapon();
		
		HandleShooting();
		UpdateContinousDamage();
	}

	/// <summary>
	/// Casts the aim ray against layers 10 and 12 for objects tagged Zombie, then against layer 11
	/// to turn the player, keeping only the yaw, and to give the fallback aim point. Turning is
	/// skipped during a throw animation. A second ray from the touch position finds the grenade
	/// target on a zombie or layer 8. The muzzle direction is built last, from the muzzle's current
	/// position toward aimTarget.
	/// </summary>
	private void UpdateAim()
	{
		Ray ray = Camera.main.ScreenPointToRay(aim.GetForScreenPointToRay());
		RaycastHit hit;
		bool hitZombie = false;
		
		int layerMask = (1 << 10) | (1 << 12);
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			if(hit.collider.gameObject.tag == "Zombie")
			{
				hitZombie = true;
				aimTarget = hit.collider.bounds.center;
			}
		}
		
		layerMask = 1 << 11;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			if(anim.InGrenadeThrowAnimation() == false)
			{
				myTransform.LookAt(hit.point);
				Vector3 euler = myTransform.localEulerAngles;
				euler.x = 0.0f;
				myTransform.localEulerAngles = euler;
			}
			
			if(hitZombie == false)
				aimTarget = hit.point;
		}
		else
		{
			Debug.LogError("Aim Plane not found");
		}
		
		// for throwing grenades, keep aiming at ground
		ray = Camera.main.ScreenPointToRay(aim.GetTouchForScreenPointToRay());
		
		layerMask = (1 << 10) | (1 << 12);
		hitZombie = false;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
		{
			if(hit.collider.gameObject.tag == "Zombie")
			{
				hitZombie = true;
				groundAimTarget = hit.collider.bounds.center;
			}
		}
		
		if(hitZombie == false)
		{
			layerMask = 1 << 8;
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
			{
				groundAimTarget = hit.point;
			}
		}
		
		// While a throw is aimed or playing, the player faces the grenade target instead,
		// overriding the turn toward layer 11 above.
		if((aim.touchFire && inThrowGrenadeMode) || anim.InGrenadeThrowAnimation())
		{
			myTransform.LookAt(groundAimTarget);
			Vector3 euler = myTransform.localEulerAngles;
			euler.x = 0.0f;
			myTransform.localEulerAngles = euler;
		}

		Vector3 fwd = aimTarget - muzzle.position;
		fwd.Normalize();
		muzzleDirection.SetLookRotation(fwd);
	}
}
