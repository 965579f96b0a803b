/*
 * Draws a set of buttons where the selected one shows its selected texture. Draw returns true on
 * the frame a button is clicked, making that button the selected one, and returns at once, so the
 * buttons after it are not drawn on that frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleButtonList {
	private List<TheButton> buttons = new List<TheButton>();
	public int selected = -1;
	
	public void Clear() {
		buttons.Clear();
	}
	
	public void Add(TheButton n) {
		buttons.Add(n);
	}
	
	public int GetSelected() {
		return selected;
	}
	
	public void SetAsNoSelected() {
		selected = -1;
	}
	
	public void SetAsSelected(int newSelected) {
		selected = newSelected;
	}
	
	public bool Draw() {		
		for(int i = 0; i < buttons.Count; i++) {
			TheButton b = buttons[i];
			Texture2D tex = b.normal;
	        if(selected == i)
				tex = b.selected;

	        if(GUI.Button(b.GetCoords(), tex)) {
				selected = i;
				return true;
			}
		}
		
		return false;
	}
}
