/*
 * Holds the main menu's textures, button definitions, character lists and pixel layout values, all
 * set in the inspector. Values saved in the loaded prefab replace the defaults written here.
 * MapImage pairs a button image with a map code.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// Serialized class used to associate a texture with a map code.
[System.Serializable]
public class MapImage {
	public TheButton portrait;
	public string code;
}

public class MainMenuAssets : MonoBehaviour {
	// First menu/title screen
	
	public GUISkin guiSkin;
	public Texture2D titleMainMenu;
	public Vector2 titleMainMenuPos;
	public int versionX;
	
	// Mode Select
	
	public Texture2D titleMode;
	public TheButton assault;
	public TheButton survival;
	
	// Assault/Survival Screens
	
	public Texture2D titleAssault;
	public Texture2D titleSurvival;
	/// <summary>
	/// With these defaults, AssaultSettings places the character button at x 20 and the difficulty
	/// button 15 px past the character icon's right edge.
	/// </summary>
	public int settingsButtonsX = 20;
	public int settingsButtonPadding = 15;
	public int labelHeight = 16;
	public int settingsDescWidth = 199;
	public int settingsDescBottomY = 70;
	
	public Texture2D iconSpawns;
	public Texture2D titleCharacter;
	/// <summary>
	/// AssaultSettings draws captions at iconListY minus labelHeight, which is y 61 with these
	/// defaults.
	/// </summary>
	public int iconListY = 77;
	public int iconDescY = 204;
	public int iconDescWidth = 286;
	public int iconDescHeight = 58;
	
	public List<TheButton> charactersLiteVersion = new List<TheButton>();
	public List<TheButton> charactersFullVersion = new List<TheButton>();
	public List<TheButton> charactersBlocky = new List<TheButton>();
	
	
	// Difficulty Select
	
	public Texture2D titleDifficulty;
	public TheButton easy;
	public TheButton normal;
	public TheButton hard;
	
	// Spawner Select
	
	public Texture2D titleSpawns;
	public int spawnCheckboxesY = 59;
	
	// Credits
	
	public Vector2 titleCreditsPos;
	public int creditsTextYAdjust = 16;
	public int creditsTextHeight = 1240;
	
	// Map Select
	
	public Texture2D titleMaps;
	public List<MapImage> maps = new List<MapImage>();
}
