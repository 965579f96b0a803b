/*
 * Runs the pause overlay during play. Start builds the mode and difficulty labels from saved
 * preferences, wires the options and help screens to restore the pause button, and hides the
 * shooting joystick unless a joystick scheme is saved. Pausing and unpausing hide and restore the
 * listed HUD objects. While paused, OnGUI draws either the active sub-screen or three stacked
 * buttons. The exit button forfeits the round, stops spawning, frees the music and starts the
 * loading splash for the main menu.
 */
using UnityEngine;

public class InGameMenuGui : MonoBehaviour
{
	private GlobalMenuAssets g;

	private HelpScreen helpScreen = null;
	private OptionsScreen optionsScreen = null;
	
	public GameObject pauseButton;
	public GameObject[] toHide;
	public GameObject[] shootJoystickGui;
	
	private string modeLabel = string.Empty;
	private string difficultyLabel = string.Empty;

	private bool exiting = false;
	
	private CrossHair crosshair;
	void Start()
	{
		g = GlobalMenuAssetsLoader.GetGlobalMenuAssets();

		// The default is 1, shown as "Normal". Any value outside 0 to 2 leaves the label empty.
		int difficulty = PlayerPrefs.GetInt("Difficulty", 1);
		switch(difficulty)
		{
			case 0:
				difficultyLabel = "Easy";
				break;
			case 1:
				difficultyLabel = "Normal";
				break;
			case 2:
				difficultyLabel = "Hard";
				break;
		}
		
		modeLabel = Mode.currentGameMode.ToString() + " Mode";
		
		optionsScreen = GetComponent<OptionsScreen>();
		// Leaving options or help calls RestorePauseButton, which brings back the pause button
		// that opening either screen hides.
		optionsScreen.SetOnBackCallback(RestorePauseButton);
	
		if(GameObject.Find("HelpScreen"))
		{
			helpScreen = GameObject.Find("HelpScreen").GetComponent<HelpScreen>();
			helpScreen.SetOnBackCallback(RestorePauseButton);
			helpScreen.forceUseUpperArea = true;
		}
		
		crosshair = GM.GetComponent<CrossHair>(GameObject.Find("GameData/CrossHair"));	
		
		bool normalsOn = (PlayerPrefs.GetInt("SpawnNormals", 1) == 1);
		bool lungersOn = (PlayerPrefs.GetInt("SpawnLungers", 1) == 1);
		bool bloatersOn = (PlayerPrefs.GetInt("SpawnBloaters", 1) == 1);
		bool spewersOn = (PlayerPrefs.GetInt("SpawnSpewers", 1) == 1 );
		bool brutesOn = (PlayerPrefs.GetInt("SpawnBrutes", 1) == 1);
		// In Survival, when every zombie type is switched off in the spawn settings, the label
		// shows "Z-Boy Mode" instead of the game mode.
		if(Mode.currentGameMode == GameMode.Survival && normalsOn == false && lungersOn == false && bloatersOn == false && spewersOn == false && brutesOn == false)
		{
			modeLabel = "Z-Boy Mode";
		}
		
		int controlScheme = PlayerPrefs.GetInt("ControlScheme", (int)ControlScheme.Tappable);
		// Only the two joystick schemes use the shooting stick; for tappable or any other value,
		// it starts hidden.
		if(controlScheme != (int)ControlScheme.AbsoluteJoystick
			&& controlScheme != (int)ControlScheme.RelativeJoystick)
		{
			foreach(GameObject shootJoystick in shootJoystickGui)
				shootJoystick.active = false;
		}
	}
		
	public void TogglePauseGame()
	{
		if(Mode.gameEnded)
			return;
		
		// The check uses the state before the toggle: if the game is paused now, it is about to
		// resume, so the crosshair comes back.
		if(PauseControl.isPaused == true)
		{
			crosshair.ShowCrosshair();
		}
		else
		{
			crosshair.HideCrosshair();
		}
		
		PauseControl.GetSingleton().TogglePauseGame();
	}
	
	void OnPauseGame()
	{
		foreach(GameObject obj in toHide)
		{
			obj.active = false;
		}
		
		foreach(GameObject shootJoystick in shootJoystickGui)
			shootJoystick.active = false;
	}
		
	void OnUnpauseGame()
	{
		foreach(GameObject obj in toHide)
		{
			obj.active = true;
		}
		
		// The control scheme is read again here, so a change made in options while paused decides
		// whether the joystick returns.
		int controlScheme = PlayerPrefs.GetInt("ControlScheme", (int)ControlScheme.Tappable);
		if(controlScheme == (int)ControlScheme.AbsoluteJoystick
			|| controlScheme == (int)ControlScheme.RelativeJoystick)
		{
			foreach(GameObject shootJoystick in shootJoystickGui)
				shootJoystick.active = true;
		}
	}
		
	void RestorePauseButton()
	{		
		pauseButton.SetActiveRecursively(true);
		AimCoords aimCoords = GM.GetComponent<AimCoords>(GameObject.Find("AimCoords"));
		// The aim coordinates reread the control scheme here, since it may have changed on the
		// options screen.
		aimCoords.UpdateControlScheme();
	}

	void OnGUI()
	{
		if(g == null)
			return;
		
		// if the "exiting" flag is up, we need to draw the last frame of the menu
		// as it fades out. Otherwise, the rest of this function isn't needed.
		if(PauseControl.isPaused == false && exiting == false)
			return;
		
		if(g.guiSkin)
		{
			GUI.skin = g.guiSkin;
		}
		else
		{
			Debug.Log("InGameMenuGui: GUI Skin object missing!");
		}
		
		// This semi-transparent layer is drawn beneath whichever screen follows.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), g.bgTransp);
		
		// if we are showing the options screen or the help screen, don't draw the regular main buttons
		// insert your custom screens here
		if(optionsScreen.isUsed)
		{
			optionsScreen.DrawGUI();
		}
		else if(helpScreen != null && helpScreen.isUsed)
		{		
			helpScreen.DrawGUI();		
		}
		else
		{
			GUI.Label(new Rect(16, 16, 400, 200), modeLabel, GUI.skin.GetStyle("Label-Big-Left"));
			GUI.Label(new Rect(16, 16 + GUI.skin.GetStyle("Label-Big-Left").lineHeight, 200, 200), difficultyLabel, GUI.skin.GetStyle("Label-Normal-Left"));
			
			GUIStyle optionsStyle = GUI.skin.GetStyle("Button-Options");
			GUIStyle helpStyle = GUI.skin.GetStyle("Button-Help");
			GUIStyle exitStyle = GUI.skin.GetStyle("Button-ExitToMainMenu");
			
			// Button slots are spaced by menuHeight + menuYPadding. With inGameMenuY 50,
			// menuHeight 40 and padding 10, options sits at y 50, help at 100 and exit at 150.
			// Each button's x is menuRightEdge minus its texture width.
			if(GUI.Button(new Rect(g.menuRightEdge - optionsStyle.normal.background.width, g.inGameMenuY, optionsStyle.normal.background.width, optionsStyle.normal.background.height), string.Empty, optionsStyle))
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				
				optionsScreen.isUsed = true;
				optionsScreen.OnAppear();
				pauseButton.SetActiveRecursively(false);
			}
		
			if(helpScreen != null && GUI.Button(new Rect(g.menuRightEdge - helpStyle.normal.background.width, g.inGameMenuY + g.menuHeight + g.menuYPadding, helpStyle.normal.background.width, helpStyle.normal.background.height), string.Empty, helpStyle))
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				
				helpScreen.isUsed = true;
				helpScreen.OnAppear();
			
				pauseButton.SetActiveRecursively(false);
			}
		
			// Exit Button to Main Menu
			if(GUI.Button(new Rect(g.menuRightEdge - exitStyle.normal.background.width, g.inGameMenuY + (g.menuHeight + g.menuYPadding) * 2, exitStyle.normal.background.width, exitStyle.normal.background.height), string.Empty, exitStyle))				
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				
				// Keeps OnGUI drawing the overlay after this point, so the menu stays visible
				// while the loading screen fades in.
				exiting = true;						
				
				// hide the crosshair
				CrossHair crosshair = GM.GetComponent<CrossHair>(GameObject.Find("GameData/CrossHair"));
				crosshair.HideCrosshair();
			
				// trigger a lose so the player is warned they will forfeit any score
				// they currently have if they press this button
				Mode.OnPlayerLose();
				
				// stop the spawning
				SpawnSystem sp = null;
				// Survival uses the survival spawner; every other mode is treated as assault.
				if(Mode.currentGameMode == GameMode.Survival)
				{
					sp = GM.GetComponent<SpawnSystemSurvival>(GameObject.Find("GameData/SpawnSystemSurvival"));
				}
				else
				{
					sp = GM.GetComponent<SpawnSystemAssault>(GameObject.Find("GameData/SpawnSystemAssault"));
				}
				sp.StopSpawning();
				
				// unload the music so it isn't taking up unnecessary resources
				MusicControl.GetSingleton().UnloadMusic();
				Resources.UnloadUnusedAssets();
				
				// The loading screen then takes over the switch to the main menu scene.
				MapInitializer.loadingScreen.StartSplash("3-MainMenu");
			}
		}
	}
}
