/*
 * Runs the assault settings screen, which shows a character button and a difficulty button, each
 * with a caption, plus instructions and Start and Back buttons. OnAppear reads the saved
 * "Difficulty" and "CharacterIdx" preferences every time the screen is shown, including when
 * GoBack returns to it, so the icons match whatever was last stored. Start picks the free or full
 * loading screen once. StartGame sets the mode, clears the results, resets the assault campaign
 * and hands its next stage to that loading screen.
 */
using UnityEngine;

public class AssaultSettings : GuiScreen {
	public LoadingScreen loadingScreenFree;
	public LoadingScreen loadingScreenFull;
	
	private LoadingScreen loadingScreen;
	
	public string settingsInstructions;
	
	
	private Texture2D whichDifficulty;
	private string difficultyLabel;
	public DifficultySelect difficultySelectScreen;
	
	private Texture2D whichCharacter;
	private string characterLabel;
	public CharacterSelect characterSelectScreen;
	
	/// <summary>
	/// A loading screen that may still be playing when the menu opens straight into this screen.
	/// While it reports unfinished, presses are dropped; null means presses are never held back.
	/// </summary>
	private LoadingScreen oldLoadingScreen;
	
	public void SetOldLoadingScreen(LoadingScreen l) {
		oldLoadingScreen = l;
	}
	
	public override void Start() {
		base.Start();
		if(Game.IsFreeVersion()) {
			loadingScreen = loadingScreenFree;
		}
		else {
			loadingScreen = loadingScreenFull;
		}
	}
	
	public override void OnAppear() {
		// Get difficulty from PlayerPrefs
		int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
		// Stored values 0, 1 and 2 select easy, normal and hard. Any other value, say 5, is
		// logged, rewritten as 1 and shown as normal, so later reads find a valid value.
		if (difficulty == 0) {
			whichDifficulty = m.easy.normal;
			difficultyLabel = difficultySelectScreen.easyDescription;
		} else if (difficulty == 1) {
			whichDifficulty = m.normal.normal;
			difficultyLabel = difficultySelectScreen.normalDescription;
		} else if (difficulty == 2) {
			whichDifficulty = m.hard.normal;
			difficultyLabel = difficultySelectScreen.hardDescription;
		} else {
			Debug.LogError("Unknown difficulty value from PlayerPrefs: " + difficulty);
			PlayerPrefs.SetInt("Difficulty", 1);
			whichDifficulty = m.normal.normal;
			difficultyLabel = difficultySelectScreen.normalDescription;
		}
		
		int selectedCharacter = PlayerPrefs.GetInt("CharacterIdx", 0);
		whichCharacter = characterSelectScreen.characters[selectedCharacter].portrait.normal;
		characterLabel = characterSelectScreen.characters[selectedCharacter].name;
	}
	
	public override void DrawGUI() {
		base.DrawGUI();
		
		// Each condition below evaluates GUI.Button before canClick, so the buttons are always
		// drawn and only their presses are dropped. Putting canClick first would stop the buttons
		// being drawn at all.
		bool canClick = (oldLoadingScreen == null || oldLoadingScreen.IsFinished());
		
		// Coordinates up to EndGroup are shifted down by the upper area usage, which is 10 or the
		// ad height. The instructions and the Start and Back buttons are placed after EndGroup, in
		// full-screen coordinates.
		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(), Screen.width, Screen.height));
		
		GUI.DrawTexture(new Rect(0, 0, m.titleAssault.width, m.titleAssault.height), m.titleAssault);
		
		GUIStyle settingLabelStyle = GUI.skin.GetStyle("Label-Normal-Center");
		
		int iconLabelY = m.iconListY - m.labelHeight;
		
		// Character
		
		int labelCharX = m.settingsButtonsX - 12;
		// The caption is 25 px wider than the icon and starts 12 px to its left, so centred text
		// can overhang it. The description is 18 px wider and starts 9 px to the left.
		int labelCharWidth = whichCharacter.width + 25;
		int descCharY = m.iconListY + whichCharacter.height + 4;
		int descCharWidth = whichCharacter.width + 18;
		
		GUI.Label(new Rect(labelCharX, iconLabelY, labelCharWidth, m.labelHeight), "CHARACTER", settingLabelStyle);
		
		if(GUI.Button(new Rect(m.settingsButtonsX, m.iconListY, whichCharacter.width, whichCharacter.height), whichCharacter)
				&& canClick) {
			SoundControl.GetSingleton().PlayDefaultButton();
			GuiScreen.SetScreen(characterSelectScreen);
		}
		
		GUI.Label(new Rect(m.settingsButtonsX - 9, descCharY, descCharWidth, 27), characterLabel, GUI.skin.GetStyle("Text-Normal-Center"));
		
		// Difficulty
		
		int diffX = m.settingsButtonsX + (whichCharacter.width + m.settingsButtonPadding); 
		
		// The difficulty column starts one character icon width plus padding to the right of the
		// first column; with the defaults that is 20 + w + 15. Its caption and description widths
		// also use the character icon, while the button uses the difficulty texture's own size.
		int labelDiffX = diffX - 12;
		int labelDiffWidth = whichCharacter.width + 25;
		int descDiffY = m.iconListY + whichCharacter.height + 4;
		int descDiffWidth = whichCharacter.width + 18;
		
		GUI.Label(new Rect(labelDiffX, iconLabelY, labelDiffWidth, m.labelHeight), "DIFFICULTY", settingLabelStyle);
		
		if(GUI.Button(
				new Rect(diffX, m.iconListY, whichDifficulty.width, whichDifficulty.height),
				whichDifficulty)
				&& canClick) {
			SoundControl.GetSingleton().PlayDefaultButton();
				GuiScreen.SetScreen(difficultySelectScreen);
			}
		
		GUI.Label(new Rect(diffX - 9, descDiffY, descDiffWidth, 27), difficultyLabel, GUI.skin.GetStyle("Text-Normal-Center"));
		
		
		GUI.EndGroup();
		
		GUIStyle instStyle = GUI.skin.GetStyle("Text-Normal-Left");
		// The height is measured for the text wrapped at settingsDescWidth, so none of it is
		// clipped. The top is fixed settingsDescBottomY pixels (default 70) above the bottom, so
		// longer text grows downward.
		float instH = instStyle.CalcHeight(new GUIContent(settingsInstructions), m.settingsDescWidth);
		GUI.Label(new Rect(41, Screen.height - m.settingsDescBottomY, m.settingsDescWidth, instH), settingsInstructions, instStyle);
		
		// Button sizes come from each style's background texture, and Start is stacked directly
		// above Back at the right edge.
		int startW = GUI.skin.GetStyle("Button-Start").normal.background.width;
		int startH = GUI.skin.GetStyle("Button-Start").normal.background.height;
		int backW = GUI.skin.GetStyle("Button-Back").normal.background.width;
		int backH = GUI.skin.GetStyle("Button-Back").normal.background.height;
		
		if (GUI.Button(
				new Rect(Screen.width - startW, Screen.height - backH - startH, startW, startH),
				string.Empty,
				GUI.skin.GetStyle("Button-Start")) && canClick)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			StartGame();
		}
		
		if (GUI.Button(
				new Rect(Screen.width - backW, Screen.height - backH, backW, backH),
				string.Empty,
				GUI.skin.GetStyle("Button-Back")) && canClick)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			GoBack();
		}
	}
	
	/// <summary>
	/// PlayerResults and AssaultCampaign are found by object name. The campaign is reset before
	/// LoadNextStage runs, and the tip style is set before StartSplash begins.
	/// </summary>
	private void StartGame() {
		Mode.currentGameMode = GameMode.Assault;
		
		PlayerResults pr = GM.GetComponent<PlayerResults>(GameObject.Find("PlayerResults"));
		pr.ClearResults();
		
		Campaign c = GM.GetComponent<Campaign>(GameObject.Find("AssaultCampaign"));
		c.ResetCurrentStage();
		
		loadingScreen.SetMessageStyle(m.guiSkin.GetStyle("LoadingScreenTip"));
		loadingScreen.StartSplash(c.LoadNextStage());
	}
}
