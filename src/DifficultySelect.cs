/*
 * Shows three difficulty buttons with captions, saves the chosen index to PlayerPrefs under
 * Difficulty and then goes back. Start adds easy, normal and hard in that order, so they are
 * indices 0, 1 and 2. OnAppear restores the saved index, defaulting to 1.
 */
using UnityEngine;

public class DifficultySelect : GuiScreen
{
	public string easyDescription;
	public string normalDescription;
	public string hardDescription;

	private TwoStepButtonList difficulties = new TwoStepButtonList();

	public override void Start ()
	{
		base.Start ();
		difficulties.Clear();
		difficulties.Add(m.easy);
		difficulties.Add(m.normal);
		difficulties.Add(m.hard);
	}
   
	public override void OnAppear()
	{
		int selected = PlayerPrefs.GetInt("Difficulty", 1);
		difficulties.SetSelected(selected);
	}

	public override void DrawGUI ()
	{
		base.DrawGUI ();
   
		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(), Screen.width, Screen.height));
			GUI.DrawTexture(new Rect(0, 0, m.titleDifficulty.width, m.titleDifficulty.height), m.titleDifficulty);

			difficulties.Draw();

			// chosen difficulty?
			int chosen = difficulties.GetChosen();
			// SelectDifficulty returns on -1, so this is a no-op until a choice is made.
			SelectDifficulty(chosen);

			// descriptions
			GUI.Label(new Rect(m.easy.GetCoords().x - 9, m.easy.GetCoords().y + m.easy.GetCoords().height + 4, m.easy.GetCoords().width + 18, 27), easyDescription, GUI.skin.GetStyle("Text-Normal-Center"));
			GUI.Label(new Rect(m.normal.GetCoords().x - 9, m.normal.GetCoords().y + m.normal.GetCoords().height + 4, m.normal.GetCoords().width + 18, 27), normalDescription, GUI.skin.GetStyle("Text-Normal-Center"));
			GUI.Label(new Rect(m.hard.GetCoords().x - 9, m.hard.GetCoords().y + m.hard.GetCoords().height + 4, m.hard.GetCoords().width + 18, 27), hardDescription, GUI.skin.GetStyle("Text-Normal-Center"));

		GUI.EndGroup();

		// ok button
		int okWidth = GUI.skin.GetStyle("Button-Ok").normal.background.width;
		int okHeight = GUI.skin.GetStyle("Button-Ok").normal.background.height;
    
		if(GUI.Button(new Rect(Screen.width - okWidth, Screen.height - okHeight, okWidth, okHeight), string.Empty, GUI.skin.GetStyle("Button-Ok")) == true)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			// OK commits the current selection through the same path as a chosen button.
			SelectDifficulty(difficulties.GetSelected());
		}
	}

	private void SelectDifficulty (int diff)
	{
		// no selection made
		if(diff == -1)
		{
			return;
		}

		// chosen!
		PlayerPrefs.SetInt("Difficulty", diff);
		
		GoBack();
	}
}
