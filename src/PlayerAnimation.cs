/*
 * Drives the player's legacy Animation clips, whose names join a base name with a stance
 * ("Handgun" or "Shoulder") or a grenade kind ("Grenade" or "Landmine"). Start sets wrap modes,
 * layers and blending, with movement on layer 0 and shoot and ready clips on layer 1. SetStance
 * picks the clip family for move, idle and shoot calls, while the grenade calls record the last
 * kind in grenadeStanceName for Update and the stop and query methods. With a ragdoll, death
 * switches to physics instead of a clip.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {
	public Animation characterAnimation;
	public Transform spine;

	/// <summary>
	/// Stays false if Start aborts because enableAnimation is off, so death then plays neither
	/// ragdoll nor clip.
	/// </summary>
	private bool hasRagdoll;
	public bool enableAnimation = true;
	
	private string stanceName = "Handgun";
	/// <summary>
	/// Empty until the first grenade call; each reader checks this before looking up a clip name
	/// built from it.
	/// </summary>
	private string grenadeStanceName = string.Empty;
	
	// Use this for initialization
	void Start () {
		if(!enableAnimation) {
			Debug.Log("PlayerAnimation.Start() Aborted END");
			return;
		}
		
		string[] stances = {"Handgun", "Shoulder"};
		
		// loop twice because we have two stances
		for(int i = 0; i < 2; ++i) {
			string stance = stances[i];
			// set stance for one-handed and two-handed
			characterAnimation["Idle"+stance].wrapMode = WrapMode.ClampForever;
			characterAnimation["MoveBack"+stance].wrapMode = WrapMode.Loop;
			characterAnimation["MoveBackLeft"+stance].wrapMode = WrapMode.Loop;
			characterAnimation["MoveBackRight"+stance].wrapMode = WrapMode.Loop;
			characterAnimation["MoveForward"+stance].wrapMode = WrapMode.Loop;
			characterAnimation["MoveLeft"+stance].wrapMode = WrapMode.Loop;
			characterAnimation["MoveRight"+stance].wrapMode = WrapMode.Loop;
			
			characterAnimation["Idle"+stance].layer = 0;
			characterAnimation["MoveBack"+stance].layer = 0;
			characterAnimation["MoveBackLeft"+stance].layer = 0;
			characterAnimation["MoveBackRight"+stance].layer = 0;
			characterAnimation["MoveForward"+stance].layer = 0;
			characterAnimation["MoveLeft"+stance].layer = 0;
			characterAnimation["MoveRight"+stance].layer = 0;
			
			// set fire animation settings
			characterAnimation["Shoot"+stance].wrapMode = WrapMode.Once;
			// Layer 1 sits above the layer-0 movement clips, and additive blending adds the firing
			// motion onto the current walk or idle pose instead of replacing it.
			characterAnimation["Shoot"+stance].layer = 1;
			characterAnimation["Shoot"+stance].blendMode = AnimationBlendMode.Additive;
		}
		
		string[] grenades = {"Grenade", "Landmine"};
		// do it twice for both grenade and landmine
		for(int i = 0; i < 2; ++i) {
			string name = grenades[i];
			
			// set ready grenade animation settings
			characterAnimation[name+"Ready"].wrapMode = WrapMode.ClampForever;
			characterAnimation[name+"Ready"].layer = 1;
			characterAnimation[name+"Ready"].blendMode = AnimationBlendMode.Additive;
			// Mixing on the spine keeps the legs following the layer-0 movement clips.
			characterAnimation[name+"Ready"].AddMixingTransform(spine);
			
			// set throw grenade animation setings
			characterAnimation[name+"Throw"].wrapMode = WrapMode.Once;
			characterAnimation[name+"Throw"].layer = 0;
			characterAnimation[name+"Throw"].AddMixingTransform(spine);
		}
		
		hasRagdoll = UtilRagdoll.Disable(gameObject);
	}
		
	/// <summary>
	/// Only the six directional move clips of both stances change speed; PlayerMovement passes
	/// speed/6, so a speed of 6 plays at 1x.
	/// </summary>
	public void SetMoveAnimationSpeed(float normalizedSpeed) {
		string[] stances = {"Handgun", "Shoulder"};
		for(int i = 0; i < 2; ++i) {
			string stance = stances[i];
			characterAnimation["MoveBack"+stance].speed = normalizedSpeed;
			characterAnimation["MoveBackLeft"+stance].speed = normalizedSpeed;
			characterAnimation["MoveBackRight"+stance].speed = normalizedSpeed;
			characterAnimation["MoveForward"+stance].speed = normalizedSpeed;
			characterAnimation["MoveLeft"+stance].speed = normalizedSpeed;
			characterAnimation["MoveRight"+stance].speed = normalizedSpeed;
		}
	}
	
	/// <summary>
	/// Every weapon other than Handgun and Revolver uses the two-handed "Shoulder" clips.
	/// </summary>
	public void SetStance(WeaponType weaponType) {
		stanceName = "Shoulder";
		if(weaponType == WeaponType.Handgun || weaponType == WeaponType.Revolver) {
			stanceName = "Handgun";
		}
	}
	
	public void PlayMoveAnimation(Vector3 moveDirection) {
		if(!enableAnimation) return;
		
		// Each axis picks a clip and its magnitude becomes that clip's weight; e.g. local
		// direction (0.6, 0, 0.8) cross-fades MoveForward at weight 0.8 and blends MoveRight at
		// weight 0.6.
		if(moveDirection.z > 0) {
			characterAnimation.CrossFade("MoveForward"+stanceName);
			characterAnimation["MoveForward"+stanceName].weight = moveDirection.z;
		}
		else if(moveDirection.z < 0) {
			characterAnimation.CrossFade("MoveBack"+stanceName);
			characterAnimation["MoveBack"+stanceName].weight = -moveDirection.z;
		}
		else if(moveDirection.z == 0) {
			characterAnimation["MoveForward"+stanceName].enabled = false;
			characterAnimation["MoveBack"+stanceName].enabled = false;
		}
		
		// Backward motion uses the diagonal back clips for sideways input; otherwise, including
		// zero z, plain left and right clips are used.
		if(moveDirection.z < 0) {
			if(moveDirection.x > 0) {
				characterAnimation.Blend("MoveBackRight"+stanceName);
				characterAnimation["MoveBackRight"+stanceName].weight = moveDirection.x;
			}
			else if(moveDirection.x < 0) {
				characterAnimation.Blend("MoveBackLeft"+stanceName);
				characterAnimation["MoveBackLeft"+stanceName].weight = -moveDirection.x;
			}
			else if(moveDirection.x == 0) {
				characterAnimation["MoveRight"+stanceName].enabled = false;
				characterAnimation["MoveLeft"+stanceName].enabled = false;
				characterAnimation["MoveBackRight"+stanceName].enabled = false;
				characterAnimation["MoveBackLeft"+stanceName].enabled = false;
			}
		} 
		else {
			if(moveDirection.x > 0) {
				characterAnimation.Blend("MoveRight"+stanceName);
				characterAnimation["MoveRight"+stanceName].weight = moveDirection.x;
			}
			else if(moveDirection.x < 0) {
				characterAnimation.Blend("MoveLeft"+stanceName);
				characterAnimation["MoveLeft"+stanceName].weight = -moveDirection.x;
			}
			else if(moveDirection.x == 0) {
				characterAnimation["MoveRight"+stanceName].enabled = false;
				characterAnimation["MoveLeft"+stanceName].enabled = false;
				characterAnimation["MoveBackRight"+stanceName].enabled = false;
				characterAnimation["MoveBackLeft"+stanceName].enabled = false;
			}	
		}
		
	}
	
	public void PlayIdleAnimation() {
		// Idle is held off during the first half of a throw so the throw is not cross-faded away.
		if(!enableAnimation || InGrenadeThrowAnimation()) return;
		characterAnimation.CrossFade("Idle"+stanceName);
	}
	
	public void PlayShootAnimation(string animName) {
		if(!enableAnimation) return;
		// rewind so it always starts at the right frame,
		// make the fire look in sync with bullet launch
		characterAnimation.Rewind(animName+stanceName);
		characterAnimation.Play(animName+stanceName);
	}
	
	public void PlayGrenadeReadyAnimation(GrenadeType t) {
		string name = "Grenade";
		if(t == GrenadeType.Landmine) name = "Landmine";
		
		grenadeStanceName = name;
		characterAnimation.Play(name+"Ready");
		// Ready restarts from its first frame, and Blend makes it replace rather than add onto the
		// lower layer.
		characterAnimation[name+"Ready"].normalizedTime = 0;
		characterAnimation[name+"Ready"].speed = 1;
		characterAnimation[name+"Ready"].blendMode = AnimationBlendMode.Blend;
	}
	
	public void PlayGrenadeUnreadyAnimation(GrenadeType t) {
		string name = "Grenade";
		if(t == GrenadeType.Landmine) name = "Landmine";
		
		grenadeStanceName = name;
		characterAnimation.Play(name+"Ready");
		// Unready plays the Ready clip backwards from its end; Update stops it once its time
		// reaches zero.
		characterAnimation[name+"Ready"].normalizedTime = 1;
		characterAnimation[name+"Ready"].speed = -1;
		characterAnimation[name+"Ready"].blendMode = AnimationBlendMode.Additive;
	}
	
	public void PlayGrenadeThrowAnimation(GrenadeType t) {
		string name = "Grenade";
		if(t == GrenadeType.Landmine) name = "Landmine";
		
		grenadeStanceName = name;
		characterAnimation.Play(name+"Throw", PlayMode.StopAll);
	}
	
	public void StopGrenadeReadyAnimation() {
		if(grenadeStanceName == string.Empty) return;
		// stop all clips immediately except autoRewind and less than max play count ones
		characterAnimation.Stop(grenadeStanceName+"Ready");
		characterAnimation[grenadeStanceName+"Ready"].enabled = false;
	}
	
	public bool InGrenadeThrowAnimation() {
		if(grenadeStanceName == string.Empty) return false;
		// True only while the throw clip is enabled and under halfway; e.g. normalizedTime 0.3
		// gives true, 0.6 false.
		return characterAnimation[grenadeStanceName+"Throw"].enabled && characterAnimation[grenadeStanceName+"Throw"].normalizedTime < 0.5f;
	}
	
	void Update() {
		if(grenadeStanceName != string.Empty && characterAnimation[grenadeStanceName+"Ready"].enabled && characterAnimation[grenadeStanceName+"Ready"].speed == -1 && characterAnimation[grenadeStanceName+"Ready"].normalizedTime <= 0) {
			characterAnimation.Stop(grenadeStanceName+"Ready");
		}
	}
	
	public void PlayDeathAnimation(Vector3 explodeForce) {
		// With a ragdoll, all clips stop so physics drives the bones, and explodeForce goes to
		// UtilRagdoll.Enable.
		if(hasRagdoll) {
			characterAnimation.Stop();
			UtilRagdoll.Enable(gameObject, explodeForce);
		}
		else {
			if(enableAnimation) {
				// The Die clip is cross-faded over 0.2 seconds only if it exists.
				if(characterAnimation["Die"]) {
					characterAnimation.CrossFade("Die", .2f, PlayMode.StopAll);
				}
			}
		}
		
	}
}
