/*
 * Lets the player pick a game mode and opens that mode's settings screen rather than storing a
 * value. In the full version the assault button is added first and survival second. Otherwise only
 * survival is added, centered on screen, and a note about the full version is drawn. DrawGUI shows
 * the description for the selected index and sends a chosen or confirmed index to SelectMode.
 */
using UnityEngine;

public class ModeSelect : GuiScreen
{
	public string assaultDescription;
	public string survivalDescription;
	public AssaultSettings assaultSettingsScreen;
	public SurvivalSettings survivalSettingsScreen;

	private TwoStepButtonList modes = new TwoStepButtonList();

	public override void Start ()
	{
		base.Start ();
		modes.Clear();
		// disable assault if this is a demo version
		if(Game.IsFullVersion())
		{
			modes.Add(m.assault);

		}
		else
		{
			// With a single button, survival is moved to the horizontal center.
			m.survival.SetX((Screen.width - m.survival.normal.width) / 2);
		}
		modes.Add(m.survival);
	}

	public override void OnAppear()
	{
		// Clears the selection on each appearance, so the description stays empty until a mode is
		// tapped.
		modes.SetAsNoSelected();
	}

	public override void DrawGUI ()
	{
		base.DrawGUI ();

		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(), Screen.width, Screen.height));
			GUI.DrawTexture(new Rect((Screen.width - m.titleMode.width) / 2, 3, m.titleMode.width, m.titleMode.height), m.titleMode);

			modes.Draw();

			// draw description
			string description = string.Empty;
			if(modes.GetSelected() == 0)
			{
				description = assaultDescription;
			}
			else if(modes.GetSelected() == 1)
			{
				description = survivalDescription;
			}

			GUI.Label(new Rect((Screen.width - 279) / 2, Screen.height - 109, 279, 47), description, GUI.skin.GetStyle("Text-Normal-Center"));

		GUI.EndGroup();

		if(Game.IsFreeVersion())
		{
			GUI.Label(new Rect(8, Screen.height - 35, 200, 31), "More modes are available on the full version of the game.", GUI.skin.GetStyle("Text-Normal-Left"));
		}
    
		// chosen mode?
		int chosen = modes.GetChosen();
		// SelectMode ignores any value other than 0 or 1, including -1 when nothing is chosen.
		SelectMode(chosen);

		// buttons
		int okWidth = GUI.skin.GetStyle("Button-Ok").normal.background.width;
		int okHeight = GUI.skin.GetStyle("Button-Ok").normal.background.height;

		int backWidth = GUI.skin.GetStyle("Button-Back").normal.background.width;
		int backHeight = GUI.skin.GetStyle("Button-Back").normal.background.height;

		// OK sits directly above the back button, raised by backHeight.
		if(GUI.Button(new Rect(Screen.width - okWidth, Screen.height - okHeight - backHeight, okWidth, okHeight), string.Empty, GUI.skin.GetStyle("Button-Ok")) == true)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			SelectMode(modes.GetSelected());
		}

		// back button
		if(GUI.Button(new Rect(Screen.width - backWidth, Screen.height - backHeight, backWidth, backHeight), string.Empty, GUI.skin.GetStyle("Button-Back")) == true)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			GoBack();
		}
	}

	private void SelectMode(int mode)
	{
		// chosen!
		if(mode == 0)
		{
			// Moves to the settings screen for the mode instead of going back.
			SetScreen(assaultSettingsScreen);
		}
		else if(mode == 1)
		{
			SetScreen(survivalSettingsScreen);
		}
	}
}
