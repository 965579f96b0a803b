/*
 * Draws buttons that need two clicks: the first click on a button selects it, and a second click
 * on the already selected button chooses it and plays the default button sound. A button is
 * identified by its id when that is not -1, otherwise by its index in the list. Draw clears the
 * chosen value on each call, returns the clicked button's identity or -1, and stops drawing at the
 * clicked button; while disabled it only draws the textures and takes no clicks.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TwoStepButtonList {
	private List<TheButton> buttons = new List<TheButton>();
	private int selected = -1;
	private int chosen = -1;
	private bool disabled;
	
	public void Clear() {
		buttons.Clear();
	}
	
	public void Add(TheButton n) {
		n.SetCoords();	//need to do this since unity serialization does not Awake() when starting the app
		
		buttons.Add(n);
	}
	
	public int GetSelected() {
		return selected;
	}
	
	public void SetSelected(int newVal) {
		selected = newVal;
	}
	
	public void SetAsNoSelected() {
		selected = -1;
	}
	
	public int GetChosen() {
		return chosen;
	}
	
	public void SetDisabled() {
		disabled = true;
	}
	
	public void SetEnabled() {
		disabled = false;
	}
	
	public TheButton this[int idx] {
       get { return buttons[idx]; }
	}
	
	public int Count{
    	get { return buttons.Count; }
	}
	
	public int Draw() {		
		chosen = -1;
		for(int i = 0; i < buttons.Count; i++) {
			TheButton b = buttons[i];
			Texture2D tex = b.normal;
	        if((b.id != -1 && selected == b.id) || (b.id == -1 && selected == i))
				tex = b.selected;

			if(disabled) {
				GUI.DrawTexture(b.GetCoords(), tex);
			}
			else if(GUI.Button(b.GetCoords(), tex)) {
				if((b.id != -1 && selected == b.id) || (b.id == -1 && selected == i)) {
					SoundControl.GetSingleton().PlayDefaultButton();
					chosen = b.id != -1 ? b.id : i;
				}
				else {
					selected = b.id != -1 ? b.id : i;
				}

				return b.id != -1 ? b.id : i;
			}
		}
		
		return -1;
	}
}
