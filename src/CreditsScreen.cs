/*
 * Runs the credits screen. It sizes the scrolling credits to the whole screen on Start and
 * restarts their scrolling each time the screen appears. It draws them on every GUI pass and
 * returns to the previous screen through a bottom-right Back button.
 */
using UnityEngine;


public class CreditsScreen : GuiScreen {
	
	public Texture2D backButton;
	
	
	public ScrollingGuiCredits credits;
	
	public override void Start() {
		base.Start();
		
		credits.drawCoords = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	public override void OnAppear() {
		credits.StartScrolling();
	}
	
	public override void DrawGUI()
	{
		base.DrawGUI();
		
		credits.DrawGUI();
		
	int backW = GUI.skin.GetStyle("Button-Back").normal.background.width;
	int backH = GUI.skin.GetStyle("Button-Back").normal.background.height;
		
		if (GUI.Button(
			new Rect(Screen.width - backW, Screen.height - backH, backW, backH),
			string.Empty,
			GUI.skin.GetStyle("Button-Back")
			))
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			GoBack();
		}
	}
}
