/*
 * Shows the player's grenades in a swipe carousel, each item drawing the grenade icon, its name
 * beneath and its ammo count in the lower-left corner, all read from the Player given to
 * SetPlayer, which must be set before the list counts or draws. A tap toggles throw-grenade mode,
 * and each finished snap jumps back to the equipped grenade if another one is shown.
 */
using UnityEngine;

[System.Serializable]
public class EquippedGrenadeSwipeList : SwipeList {
	
	private Player				player;
	private GUIStyle 			ammoLabelStyle, grenadeLabelStyle;
	
	public void SetPlayer(Player p) {
		player = p;
	}
	
	public void SetAmmoLabelStyle(GUIStyle s) {
		ammoLabelStyle = s;
	}
	
	public void SetGrenadeLabelStyle(GUIStyle s) {
		grenadeLabelStyle = s;
	}
	
	protected override int GetListCount() {
		return player.GetGrenadeList().Count;
	}
	
	protected override void DrawListItem (Rect r, int idx) {
		ProjectileInfo		grenade = player.GetGrenadeInfo(idx);
		GUI.DrawTexture(r, grenade.icon);

		GUI.Label(new Rect(r.x, r.y + r.height + 2, itemWidth, 48),
			grenade.grenadeName,
			grenadeLabelStyle);
		
		GUI.Label(new Rect(r.x + 2, r.y + r.height - 12, 32, 8),
			player.GetGrenadeAmmo(idx).ToString(),
			ammoLabelStyle);
	}
	
	protected override void OnClicked () {
		player.ToggleThrowGrenadeMode();
	}
	
	protected override void OnSnap () {
		if(player.GetGrenadeList()[selectedIdx] != player.GetEquippedGrenadeType()) {
			Debug.LogError("EquippedGrenadeSwipeList.OnSnap() wrong grenade displayed");
			SetFastSelected(player.GetEquippedGrenadeIdx());
		}
	}
}
