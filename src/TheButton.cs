/*
 * Holds a button's normal and selected textures and its position; SetCoords must run before
 * GetCoords is used, since it builds the rect from the position and the normal texture's size.
 */
using UnityEngine;

[System.Serializable]
public class TheButton {
	public Texture2D 	normal;
	public Texture2D 	selected;
	public Vector2		pos;
	
	private	Rect 	coords;
	
	public int id = -1;
	
	public void SetCoords() {
		coords = new Rect(pos.x, pos.y, normal.width, normal.height);
	}
	
	public void SetX(float newX) {
		coords.x = newX;
	}
	
	public Rect GetCoords() {
		return coords;
	}
}
