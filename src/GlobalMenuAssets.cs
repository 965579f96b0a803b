/*
 * Keeps shared menu skin, background textures and layout numbers in one component that survives
 * scene loads. The menu screens read these values to place their buttons and options.
 */
using UnityEngine;

public class GlobalMenuAssets : MonoBehaviour
{
	public GUISkin guiSkin;
	public Texture2D bg;
	public Texture2D bgTransp;
	
	// Button Coordinates
	public int mainMenuY;
	
	public int inGameMenuY;
	
	/// <summary>
	/// Menu buttons are right-aligned to this x: each button starts at this value minus its texture
	/// width.
	/// </summary>
	public int menuRightEdge = 306;
	public int menuYPadding;
	public int menuHeight;

	// top scores screen
	public Texture2D titleTopScores;
	public int topScoresY = 6;
	public int topScoreNumberWidth = 40;
	public int topScoreNameWidth = 256;
	public int topScoreTextHeight = 23;
	public int topScoreTextHeightPadding = 7;
	public int topScoreValueX = 317;
	public int topScoreValueWidth = 150;
	public int topScoresDescYPadding;
	public int topScoresDescWidth = 200;

	// options
	public Texture2D titleOptions;

	/// <summary>
	/// The options controls use this x, width and height, with their own y values below.
	/// </summary>
	public int optionsX = 225;
	public int optionsHeight = 30;
	public int optionsWidth = 200;
	
	public int autoSwitchY = 55;
	public int controlSchemeLabel = 150;
	public int controlSchemeY = 105;
	public int soundsY = 145;
	
	private void Awake()
	{
		DontDestroyOnLoad(this);
	}
}
