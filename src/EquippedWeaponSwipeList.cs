/*
 * Shows the player's weapons in a swipe carousel, drawing for each an ammo bar behind the weapon
 * icon, the weapon name below and a current / reserve ammo label. Start must run before any
 * drawing, since it fetches the assets holding the bar texture, and SetPlayer must be called
 * before the list counts or draws. A tap reloads the player's weapon.
 */
using UnityEngine;

[System.Serializable]
public class EquippedWeaponSwipeList : SwipeList {
	
	private CombatGuiAssets	c;
	private Player			player;
	private GUIStyle 		ammoLabelStyle, weaponLabelStyle;
	
	public void SetPlayer(Player p) {
		player = p;
	}
	
	public void SetAmmoLabelStyle(GUIStyle s) {
		ammoLabelStyle = s;
	}
	
	public void SetWeaponLabelStyle(GUIStyle s) {
		weaponLabelStyle = s;
	}
	
	public override void Start () {
		base.Start();
		c = CombatGuiAssetsLoader.GetCombatGuiAssets();
	}
	
	protected override int GetListCount() {
		return player.GetWeaponList().Count;
	}
	
	protected override void DrawListItem (Rect r, int idx) {
		PlayerEquippedWeapon	pew		= player.GetEquippedWeaponInfo(idx);
		WeaponInfo 				info 	= player.GetWeaponInfo(idx);
		
		// The float cast avoids integer division, so 6 rounds in a 12-round magazine gives 0.5
		// rather than 0.
		float normalValue = pew.currentAmmo / (float) info.magazineSize;
				
		if(pew.isReloading) {
			float reloadingValue = (pew.currentAmmo + player.CalculateAmmoToLoad(idx)) / (float) info.magazineSize;
			
			// While reloading, the bar moves linearly from the current fill toward the fill after
			// loading, with t going from 0 at reload start to 1 after reloadTime seconds; e.g.
			// 6/12 rising to 12/12 shows 0.75 halfway through.
			float t = (Time.time - pew.timeReloadStarted) / info.reloadTime;
			float final = normalValue + (reloadingValue - normalValue) * t;
			
			Player.DrawBar((int) r.x, (int) r.y, (int) r.width, (int) r.height, null, c.reloadTexture, final);
		}
		else {
			Player.DrawBar((int) r.x, (int) r.y, (int) r.width, (int) r.height, null, c.reloadTexture, normalValue);
		}
		
		GUI.DrawTexture(r, info.icon);

		GUI.Label(new Rect(r.x + 2, r.y + r.height + 2, itemWidth - 3, 48),
			info.weaponName,
			weaponLabelStyle);
		
		// The handgun shows only its current ammo, with no reserve count.
		string ownedAmmoString = player.GetWeaponList()[idx] == WeaponType.Handgun ?
			string.Empty :
			" / " + pew.reserveAmmo;
		GUI.Label(new Rect(r.x + 5, r.y + r.height - 12, itemWidth - 5, 8),
			pew.currentAmmo + ownedAmmoString,
			ammoLabelStyle);
	}
	
	protected override void OnClicked () {
		player.ReloadWeapon();
	}
}
