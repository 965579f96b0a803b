using UnityEngine;

public class MousePointer : MonoBehaviour {
	public Texture2D cursorImage; // The actual cursor image
	
	public int cursorWidth = 32; // Cursor image width
	public int cursorHeight = 32; // Cursor image height
	public int hotspotX = 12; // X hotspot
	public int hotspotY = 12; // Y hotspot
	
	public int guiDepth = -1;
	
	public int addedSize; // Added size on all sides of the cursor

	void Awake () {
		DontDestroyOnLoad(this);
	}
	
	void Start(){
		// Hidden so only the drawn image marks the pointer.
		Screen.showCursor = false;
	}
	
	private void OnGUI () {
		GUI.depth = guiDepth;
		// Mouse y counts from the bottom, GUI y from the top; the hotspot lands on the pointer,
		// and half of addedSize keeps the image centred, 5 shifting by 2.
		GUI.DrawTexture(new Rect(
			Input.mousePosition.x - hotspotX - (addedSize / 2), 
			Screen.height - Input.mousePosition.y - hotspotY - (addedSize / 2), 
			cursorWidth + addedSize, 
			cursorHeight + addedSize), 
		cursorImage);
	}
}
