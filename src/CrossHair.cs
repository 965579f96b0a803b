using UnityEngine;

/// <summary>
/// Draws the crosshair around AimCoords.x and y, which count from the top of the screen.
/// </summary>
public class CrossHair : MonoBehaviour {
	public Texture2D center; // The dot in the middle of the crosshair
	public Texture2D upper; // The upper arm
	public Texture2D lower; // The lower arm
	public Texture2D left; // The left arm
	public Texture2D right; // The right arm
	
	public int xHeight = 1; // The height of the x axis arms
	public int xWidth = 13; // The width of the x axis arms
	public int yHeight = 13; // The height of the y axis arms
	public int yWidth = 1; // The width of the y axis arms
	
	public int guiDepth = -1;
	
	public int addedSize;
	
	private bool show = true;
	
	private AimCoords aim;

	void Awake () {
		// Survives scene loads and starts hidden with the system cursor showing.
		DontDestroyOnLoad(this);
		
		HideCrosshair();
	}
	
	public void ShowCrosshair(){
		show = true;
		// This object outlives scene loads, so the map's AimCoords is looked up when shown.
		aim = GM.GetComponent<AimCoords>(GameObject.Find("AimCoords"));
		
		// The system cursor is always shown opposite to the crosshair.
		Screen.showCursor = false;
	}
	
	public void HideCrosshair(){
		show = false;
		
		Screen.showCursor = true;
	}
	
	public void OnPauseGame(){
		HideCrosshair();
	}
	
	public void OnUnpauseGame(){
	}
	
	private void OnGUI () {
		if(show == false){
			return;
		}
	
		GUI.depth = guiDepth;
		GUI.DrawTexture(new Rect(aim.x - center.width / 2, aim.y - center.height / 2, center.width, center.height), center);
		
		// Left
		GUI.DrawTexture(new Rect(aim.x - xWidth - addedSize, aim.y, xWidth, xHeight), left);
		// Right
		GUI.DrawTexture(new Rect(aim.x + addedSize, aim.y, xWidth, xHeight), right);
		
		// Up
		GUI.DrawTexture(new Rect(aim.x, aim.y - yHeight - addedSize, yWidth, yHeight), upper);
		// Down
		GUI.DrawTexture(new Rect(aim.x, aim.y + 1 + addedSize, yWidth, yHeight), lower);
	}
}
