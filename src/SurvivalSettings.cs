/*
 * Shows the current survival game settings, each as an icon button with a caption, and starts the
 * survival game. OnAppear reads the difficulty, character, map and spawn choices from PlayerPrefs,
 * repairs stored values that are out of range, and builds the icons and captions. DrawGUI draws
 * them and opens the matching select screen on a click, and its Start button hands the chosen
 * level to a loading screen picked in Start by game version. While a loading screen passed to
 * SetOldLoadingScreen has not finished, every button is still drawn but ignores clicks.
 */
using UnityEngine;

public class SurvivalSettings : GuiScreen
{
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
	
	private Texture2D whichMap;
	private string mapLabel;
	public MapSelect mapSelectScreen;
	
	private string spawnsLabel;
	public SpawnsSelect spawnSelectScreen;

	/// <summary>
	/// Optional; while it is null, clicks are never held back.
	/// </summary>
	private LoadingScreen oldLoadingScreen;
	public void SetOldLoadingScreen(LoadingScreen l)
	{
		oldLoadingScreen = l;
	}
	
	public override void Start ()
	{
		base.Start();
		
		if(Game.IsFreeVersion() == true)
			loadingScreen = loadingScreenFree;
		else
			loadingScreen = loadingScreenFull;
	}
	
	public override void OnAppear ()
	{
		//load difficulty
		int gameDifficulty= PlayerPrefs.GetInt("Difficulty", 1);
		// Difficulty 0, 1 and 2 pick the easy, normal and hard icon and description; any other
		// stored value is logged and replaced by 1, so the next read is valid.
		switch(gameDifficulty)
		{
		case 0:
			whichDifficulty= m.easy.normal;
			difficultyLabel= difficultySelectScreen.easyDescription;
			break;
		case 1:
			whichDifficulty= m.normal.normal;
			difficultyLabel= difficultySelectScreen.normalDescription;
			break;
		case 2:
			whichDifficulty= m.hard.normal;
			difficultyLabel= difficultySelectScreen.hardDescription;
			break;
		default:
			Debug.LogError("Unknown difficulty value from PlayerPrefs: "+gameDifficulty);
			PlayerPrefs.SetInt("Difficulty", 1);
			whichDifficulty= m.normal.normal;
			difficultyLabel= difficultySelectScreen.normalDescription;
			break;
		}
		
		//load character
		int characterIdx= PlayerPrefs.GetInt("CharacterIdx", 0);
		// An index past the list is clamped to the last character and saved; e.g. a stored 7 with
		// 5 characters becomes 4.
		if(characterIdx > characterSelectScreen.characters.Count-1)
		{
			characterIdx= characterSelectScreen.characters.Count-1;
			PlayerPrefs.SetInt("CharacterIdx", characterIdx);
		}
		
		whichCharacter= characterSelectScreen.characters[characterIdx].portrait.normal;
		characterLabel= characterSelectScreen.characters[characterIdx].name;
		
		//load map
		int mapIdx= PlayerPrefs.GetInt("MapIdx", 0);
		// Unlike the character, an index past the map list falls back to the first map, not the
		// last.
		if(mapIdx >= mapSelectScreen.maps.Count)
		{
			mapIdx= 0;
			PlayerPrefs.SetInt("MapIdx", mapIdx); 
		}
		whichMap= mapSelectScreen.maps[mapIdx].portrait.normal;
		mapLabel= mapSelectScreen.maps[mapIdx].name;
		
		//load spawns
		bool spawnNormals= (PlayerPrefs.GetInt("SpawnNormals", 1) == 1);
		bool spawnLungers= (PlayerPrefs.GetInt("SpawnLungers", 1) == 1);
		bool spawnBloaters= (PlayerPrefs.GetInt("SpawnBloaters", 1) == 1);
		bool spawnSpewers= (PlayerPrefs.GetInt("SpawnSpewers", 1) == 1);
		bool spawnBrutes= (PlayerPrefs.GetInt("SpawnBrutes", 1) == 1);
		
		// Only all five flags together give All; otherwise the set ones are joined, e.g. normals,
		// lungers and brutes in the full version give "N, L, Br", and none at all gives an empty
		// caption.
		if(spawnNormals && spawnLungers && spawnBloaters && spawnSpewers && spawnBrutes)
			spawnsLabel = "All";
		else
		{
			spawnsLabel= string.Empty;
			if(spawnNormals)
				spawnsLabel= "N";
			if(spawnLungers)
				spawnsLabel= spawnsLabel+((spawnsLabel != string.Empty) ? ", " : string.Empty)+"L";
			// The last three types are counted only in the full version, matching the spawn
			// screen, which shows them only there.
			if(spawnBloaters && Game.IsFullVersion())
				spawnsLabel= spawnsLabel+((spawnsLabel != string.Empty) ? ", " : string.Empty)+"Bl";
			if(spawnSpewers && Game.IsFullVersion())
				spawnsLabel= spawnsLabel+((spawnsLabel != string.Empty) ? ", " : string.Empty)+"S";
			if(spawnBrutes && Game.IsFullVersion())
				spawnsLabel= spawnsLabel+((spawnsLabel != string.Empty) ? ", " : string.Empty)+"Br";
		}
	}
	
	public override void DrawGUI ()
	{
		base.DrawGUI ();
		// Clicks are allowed when no earlier loading screen was given or when it has finished.
		bool canClick = (oldLoadingScreen == null || oldLoadingScreen.IsFinished());
		GUI.BeginGroup(new Rect(0f, MainMenuGui.GetUpperAreaUsage(), Screen.width, Screen.height));
		{
			GUI.DrawTexture(new Rect(0, 0, m.titleSurvival.width, m.titleSurvival.height), m.titleSurvival);
			
			//character
			GUIStyle labelStyle= GUI.skin.GetStyle("Label-Normal-Center");
			// The heading sits labelHeight above the icon row and the name 4 px below the icon;
			// the -12 and -9 shifts, with widths 25 and 18 wider than the icon, roughly center
			// both over it.
			int labelY= (m.iconListY-m.labelHeight);
			int labelWidth= whichCharacter.width+25;
			int belowLabelY = m.iconListY+whichCharacter.height+4;
			int belowLabelWidth = whichCharacter.width+18;
			
			// All four columns are spaced by the character portrait's width plus padding; e.g. x
			// 40, width 100 and padding 20 put them at 40, 160, 280 and 400.
			int mapPosition = m.settingsButtonsX + (whichCharacter.width + m.settingsButtonPadding);
			int diffPosition = m.settingsButtonsX + (whichCharacter.width + m.settingsButtonPadding)*2;
			int spawnsPosition = m.settingsButtonsX + (whichCharacter.width + m.settingsButtonPadding)*3;
			
			GUI.Label(new Rect(m.settingsButtonsX-12, labelY, labelWidth, m.labelHeight), "CHARACTER", labelStyle);
			// The button is drawn even when canClick is false and only its click is ignored, so the
			// layout never shifts.
			if(GUI.Button(new Rect(m.settingsButtonsX, m.iconListY, whichCharacter.width, whichCharacter.height), whichCharacter) && canClick)
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				SetScreen(characterSelectScreen);
			}
			GUI.Label(new Rect(m.settingsButtonsX-9, belowLabelY, belowLabelWidth, 27), characterLabel, GUI.skin.GetStyle("Text-Normal-Center"));
			
			
			//map
			GUI.Label(new Rect(mapPosition-12, labelY, labelWidth, m.labelHeight), "MAP", labelStyle);
			if(GUI.Button(new Rect(mapPosition, m.iconListY, whichMap.width, whichMap.height), whichMap) && canClick)
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				SetScreen(mapSelectScreen);
			}
			GUI.Label(new Rect(mapPosition-9, belowLabelY, belowLabelWidth, 27), mapLabel, GUI.skin.GetStyle("Text-Normal-Center"));
			
			
			//difficulty
			GUI.Label(new Rect(diffPosition-12, labelY, labelWidth, m.labelHeight), "DIFFICULTY", labelStyle);
			if(GUI.Button(new Rect(diffPosition, m.iconListY, whichDifficulty.width, whichDifficulty.height), whichDifficulty) && canClick)
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				SetScreen(difficultySelectScreen);
			}
			GUI.Label(new Rect(diffPosition-9, belowLabelY, belowLabelWidth, 27), difficultyLabel, GUI.skin.GetStyle("Text-Normal-Center"));
			
			
			//spawns
			GUI.Label(new Rect(spawnsPosition-12, labelY, labelWidth, m.labelHeight), "SPAWNS", labelStyle);
			if(GUI.Button(new Rect(spawnsPosition, m.iconListY, m.iconSpawns.width, m.iconSpawns.height), m.iconSpawns) && canClick)
			{
				SoundControl.GetSingleton().PlayDefaultButton();
				SetScreen(spawnSelectScreen);
			}
			GUI.Label(new Rect(spawnsPosition-9, belowLabelY, belowLabelWidth, 27), spawnsLabel, GUI.skin.GetStyle("Text-Normal-Center"));
		}
		GUI.EndGroup();
		
		GUIStyle settingsInstructionsStyle= GUI.skin.GetStyle("Text-Normal-Left");
		// The height is measured at settingsDescWidth so the wrapped instructions get room for
		// every line.
		float instructionsHeight= settingsInstructionsStyle.CalcHeight(new GUIContent(settingsInstructions), m.settingsDescWidth);
		GUI.Label(new Rect(41, Screen.height-m.settingsDescBottomY, m.settingsDescWidth, instructionsHeight), settingsInstructions, settingsInstructionsStyle);
		
		int startWidth= GUI.skin.GetStyle("Button-Start").normal.background.width;
		int startHeight= GUI.skin.GetStyle("Button-Start").normal.background.height;
		
		int backWidth= GUI.skin.GetStyle("Button-Back").normal.background.width;
		int backHeight= GUI.skin.GetStyle("Button-Back").normal.background.height;
		
		// Start sits directly above Back in the bottom-right corner, its y lowered by both button
		// heights.
		if(GUI.Button(new Rect(Screen.width-startWidth, Screen.height-backHeight-startHeight, startWidth, startHeight), string.Empty, GUI.skin.GetStyle("Button-Start")) && canClick)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			StartGame ();
		}
		if(GUI.Button(new Rect(Screen.width-backWidth, Screen.height-backHeight, backWidth, backHeight), string.Empty, GUI.skin.GetStyle("Button-Back")) && canClick)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			GoBack();
		}
	}
	
	void StartGame() // starts the game
	{
		Mode.currentGameMode = GameMode.Survival;
		// The results held by the PlayerResults object are cleared before the level loads.
		PlayerResults playerResults= GM.GetComponent<PlayerResults>(GameObject.Find("PlayerResults"));
		playerResults.ClearResults();
		
		// The level name comes from the Map key, not from MapIdx; when Map is unset it falls back
		// to the code of the map shown, the one at MapIdx.
		string level= PlayerPrefs.GetString("Map", mapSelectScreen.maps[PlayerPrefs.GetInt("MapIdx", 0)].code);
		loadingScreen.SetMessageStyle(m.guiSkin.GetStyle("LoadingScreenTip"));
		loadingScreen.StartSplash(level);
	}
}
