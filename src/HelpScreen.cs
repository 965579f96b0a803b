/*
 * Runs a paged help viewer. Start picks the free or full image list, fits it to the screen and
 * precomputes arrow rectangles that are centred vertically, 7 px in from each side. OnAppear
 * refreshes the list, and DrawGUI draws the current page with arrows that step through it.
 */
using UnityEngine;

public class HelpScreen : GuiScreen {
	private ImageList contents;
	
	public ImageList contentsFree;
	public ImageList contentsFull;
	
	public Texture2D leftArrow;
	public Texture2D rightArrow;
	
	private Rect leftArrowRect;
	private Rect rightArrowRect;
	
	public override void Start() {
		
		base.Start();
		
		if(Game.IsFreeVersion()) {
			contents = contentsFree;
		}
		else {
			contents = contentsFull;
		}
		
		contents.displayRect = new Rect(0, 0, Screen.width, Screen.height);
		
		contents.Start();
		
		leftArrowRect = new UnityEngine.Rect(7, (Screen.height - leftArrow.height) / 2, leftArrow.width, leftArrow.height);
		rightArrowRect = new UnityEngine.Rect(Screen.width - rightArrow.width - 7, (Screen.height - rightArrow.height) / 2, rightArrow.width, rightArrow.height);
	}
	
	public override void OnAppear() {
		contents.Refresh();
	}
	
	public override void DrawGUI()
	{
		base.DrawGUI();
		
		// When forceUseUpperArea is set, the page starts at y 0 even if the ad space is in use.
		// Otherwise it starts at 0 when the upper area is free, or at the ad height when it is
		// not.
		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(0, forceUseUpperArea), Screen.width, Screen.height));
		
		contents.DrawGUI();
		
		GUI.EndGroup();
	
		if(GUI.Button(leftArrowRect, leftArrow)) {
			contents.GoToPreviousItem();
		}
		if(GUI.Button(rightArrowRect, rightArrow)) {
			contents.GoToNextItem();
		}
		
		int backW = GUI.skin.GetStyle("Button-Back").normal.background.width;
		int backH = GUI.skin.GetStyle("Button-Back").normal.background.height;
		
		if (GUI.Button(
			new Rect(Screen.width - backW, Screen.height - backH, backW, backH),
			string.Empty,
			GUI.skin.GetStyle("Button-Back")
			))
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			// Back clears isUsed, empties the list and then unloads assets that are no longer
			// referenced. After that it runs onBackCallback if one is set, and uses the
			// history-based GoBack only when none is.
			isUsed = false;
			contents.Clear();
			Resources.UnloadUnusedAssets();
			if(onBackCallback != null)
				onBackCallback();
			else
				GoBack();
		}
	}
}
