/*
 * Draws the main menu and hosts the GuiScreen stack. OnGUI applies the skin and checks for a
 * current screen: with none it draws the title and five menu buttons, otherwise it draws the
 * background and delegates to that screen. Start gathers the screen components, links to a loading
 * screen that may still be showing, clears the history and, if a PlayerPrefs flag asks for it,
 * jumps straight to the assault or survival settings. Static helpers give screens a vertical
 * offset that keeps them below the ad strip, and switch roaming zombies and every animation off
 * when leaving the menu and back on when returning to it.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class MainMenuGui : MonoBehaviour {
	
	private GlobalMenuAssets g;
	private MainMenuAssets m;
	
	public GameObject fullGameButton;
	private ModeSelect modeSelectScreen;
	private TopScoresScreen topScoresScreen;
	private OptionsScreen optionsScreen;
	public HelpScreen helpScreen;
	private CreditsScreen creditsScreen;
	private AssaultSettings assaultSettingsScreen;
	private SurvivalSettings survivalSettingsScreen;
	
	public bool showMainMenu = true;
	public int guiDepth;
	private LoadingScreen loadingScreen;
	/// <summary>
	/// Static so the static GetUpperAreaUsage overloads can answer for any screen. Awake sets it to
	/// true only in the full version.
	/// </summary>
	private static bool useUpperArea;
	
	
	/// <summary>
	/// The full version hides the full-game button and may draw in the upper area. The free version
	/// shows the button and keeps that area free for ads.
	/// </summary>
	void Awake() {
		useUpperArea = Game.IsFullVersion();
		if(Game.IsFullVersion()) {
			fullGameButton.SetActiveRecursively(false);
		}
		else {
			fullGameButton.SetActiveRecursively(true);
		}
	}
	
	
	
	/// <summary>
	/// Shared by all callers. Start sets it to 66 at 1024x768 and to 32 otherwise.
	/// </summary>
	static int adHeight = 32;
	
	///	Determines whether the GUI can use the upper area of the screen.
	///	If so, it can draw itself there - otherwise, it is blocked by the ad space.
	public static bool IsUsingUpperArea() {
		return useUpperArea;
	}
	
	///	Gets the upper area usage. This is useful for getting the current
	///	y position if you want to specify y positions in upper-left coordinates.
	public static int GetUpperAreaUsage() {
		// For example, the full version gets 10, and the free version gets 66 at 1024x768 or 32 at
		// other resolutions.
		return ((useUpperArea) ? 10 : adHeight);
	}
	
	///	Gets the upper area usage, but specifies what to return if the upper
	///	area _can't_ be used.
	public static int GetUpperAreaUsage(int ifNot) {
		return ((useUpperArea) ? ifNot : adHeight);
	}
	
	///	Gets the upper area usage, specifies what to return if the upper area
	///	can't be used by default, and whether to force the upper area to be used.
	public static int GetUpperAreaUsage(int ifNot, bool force) {
		// Forcing returns ifNot even while ads occupy the top. HelpScreen passes 0 with its
		// forceUseUpperArea flag.
		if(force) return ifNot;
		else return ((useUpperArea) ? ifNot : adHeight);
	}
	
	
	
	void Start() {
		g = GlobalMenuAssetsLoader.GetGlobalMenuAssets();
		m = MainMenuAssetsLoader.GetMainMenuAssets();
		
		// Caps the time step Unity hands out per frame at a third of a second.
		Time.maximumDeltaTime = 1.0f/3.0f;
		
		if(Game.GetResolutionUsed() == "1024x768") {
			adHeight = 66;
		}
		else {
			adHeight = 32;
		}
		
		// Get this menu's cached GUI screens:
		
		modeSelectScreen = GetComponent<ModeSelect>();
		// These screens are components on this same GameObject. helpScreen is the only one
		// assigned in the inspector instead.
		topScoresScreen = GetComponent<TopScoresScreen>();
		optionsScreen = GetComponent<OptionsScreen>();
		creditsScreen = GetComponent<CreditsScreen>();
		assaultSettingsScreen = GetComponent<AssaultSettings>();
		survivalSettingsScreen = GetComponent<SurvivalSettings>();
		
		// Find and connect with loading screen.
		
		GameObject loadingScreenObject = GameObject.Find("SplashCamera");
		// Looks for "SplashCamera" first and falls back to "OldGameLoadingScreen". If neither
		// yields a LoadingScreen, ads are shown at once through OnHideLoadingScreen; otherwise the
		// loading screen is given this object as its finished-callback target.
		if(loadingScreenObject == null) {
			loadingScreenObject = GameObject.Find("OldGameLoadingScreen");
		}
		if(loadingScreenObject != null) {
			loadingScreen = loadingScreenObject.GetComponent<LoadingScreen>();
		}
		
		if(loadingScreen != null) {
			loadingScreen.onFinishedCallbackObject = this.gameObject;
		}
		else {
			OnHideLoadingScreen();
		}
		
		// load main menu
		GuiScreen.ClearHistory();
		
		// A value of 0 opens the plain main menu. Any other value is reset to 0 so it applies only
		// once. Mode select is pushed first so that Back from the settings returns to it; 1 then
		// opens assault and 2 survival, and any other value stays on mode select. The settings
		// screen receives the loading screen so it blocks presses until that finishes, and zombies
		// are switched off half a second later.
		int screenToGoTo = PlayerPrefs.GetInt("GoToPlaySettings", 0);
		if(screenToGoTo != 0) {
			PlayerPrefs.SetInt("GoToPlaySettings", 0);
			GuiScreen.SetScreen(modeSelectScreen);
			if(screenToGoTo == 1) {
				assaultSettingsScreen.SetOldLoadingScreen(loadingScreen);
				GuiScreen.SetScreen(assaultSettingsScreen);
			}
			else if(screenToGoTo == 2) {
				survivalSettingsScreen.SetOldLoadingScreen(loadingScreen);
				GuiScreen.SetScreen(survivalSettingsScreen);
			}
			
			StartCoroutine(DelayedDisableZombies());
		}
		
		// Music is loaded and played only when a MusicControl singleton exists.
		if(MusicControl.GetSingleton())
		{
			MusicControl.GetSingleton().LoadMainMenuMusic();
			
			MusicControl.GetSingleton().PlayCurrentMusic();
		}
	}
	
	public void OnHideLoadingScreen() {
		Game.ShowAds();
	}
	
	private void OnGUI() {
		// The asset references are filled in Start, so GUI passes that run before then draw
		// nothing.
		if(m == null || g == null) return;
		
		GUI.depth = guiDepth;
		
		if (m.guiSkin) {
			GUI.skin = m.guiSkin;
		} else {
			Debug.LogError("MainMenuGui: GUI Skin object missing!");
		}
		
		if (GuiScreen.currentScreen == null) {
			// While the loading screen is unfinished, each menu entry is drawn as a Label in its
			// button style, so it looks the same but cannot be pressed.
			bool canClick = ((loadingScreen == null) || (loadingScreen.IsFinished()));
			
			// For the main menu, we draw a fullscreen transparent mask so that
			// even if the ads appear and mask out the bottom area of the screen,
			// the screen still appears to be stretched 100%.
			
			GUI.DrawTexture(
				new Rect(0, 0, Screen.width, Screen.height),
				g.bgTransp
				);
			
			GUI.BeginGroup(new Rect(0, GetUpperAreaUsage(), Screen.width, Screen.height));
			
			GUI.DrawTexture(
				new Rect(m.titleMainMenuPos.x, m.titleMainMenuPos.y, m.titleMainMenu.width, m.titleMainMenu.height),
				m.titleMainMenu);
				
			// Main menu buttons
			
			GUIStyle buttonPlayStyle = GUI.skin.GetStyle("Button-Play");
			GUIStyle buttonTopScoresStyle = GUI.skin.GetStyle("Button-TopScores");
			GUIStyle buttonOptionsStyle = GUI.skin.GetStyle("Button-Options");
			GUIStyle buttonHelpStyle = GUI.skin.GetStyle("Button-Help");
			GUIStyle buttonCreditsStyle = GUI.skin.GetStyle("Button-Credits");
			
			// Row i (0 to 4) sits at mainMenuY + (menuHeight + menuYPadding) * i and is
			// right-aligned by subtracting its background width from menuRightEdge. For example,
			// with mainMenuY 100, menuHeight 40 and padding 10, Options (i = 2) is at y 200.
			if(!canClick) {
				GUI.Label(
					new Rect(g.menuRightEdge - buttonPlayStyle.normal.background.width,
						g.mainMenuY, 
						buttonPlayStyle.normal.background.width, 
						buttonPlayStyle.normal.background.height),
					string.Empty,
					GUI.skin.GetStyle("Button-Play")
					);
				
				GUI.Label(
					new Rect(g.menuRightEdge - buttonTopScoresStyle.normal.background.width,
						g.mainMenuY + g.menuHeight + g.menuYPadding, 
						buttonTopScoresStyle.normal.background.width, 
						buttonTopScoresStyle.normal.background.height),
					string.Empty,
					GUI.skin.GetStyle("Button-TopScores")
					);
					
				GUI.Label(
					new Rect(g.menuRightEdge - buttonOptionsStyle.normal.background.width,
						g.mainMenuY + (g.menuHeight + g.menuYPadding) * 2, 
						buttonOptionsStyle.normal.background.width, 
						buttonOptionsStyle.normal.background.height),
					string.Empty,
					GUI.skin.GetStyle("Button-Options")
					);
					
				GUI.Label(
					new Rect(g.menuRightEdge - buttonHelpStyle.normal.background.width,
						g.mainMenuY + (g.menuHeight + g.menuYPadding) * 3, 
						buttonHelpStyle.normal.background.width, 
						buttonHelpStyle.normal.background.height),
					string.Empty,
					GUI.skin.GetStyle("Button-Help")
					);
					
				GUI.Label(
					new Rect(g.menuRightEdge - buttonCreditsStyle.normal.background.width,
						g.mainMenuY + (g.menuHeight + g.menuYPadding) * 4, 
						buttonCreditsStyle.normal.background.width, 
						buttonCreditsStyle.normal.background.height),
					string.Empty,
					GUI.skin.GetStyle("Button-Credits")
					);
			}
			else {
				// In this else-if chain, later buttons are skipped on the pass where an earlier
				// one reports a press, so at most one press is handled per event. Each branch
				// switches off zombies and the full-game button before pushing its screen, and Top
				// Scores and Help also mark their screen as used.
				if(GUI.Button(
					new Rect(g.menuRightEdge - buttonPlayStyle.normal.background.width,
						g.mainMenuY, 
						buttonPlayStyle.normal.background.width, 
						buttonPlayStyle.normal.background.height),
					string.Empty,
					buttonPlayStyle
					)
				) {
					SoundControl.GetSingleton().PlayDefaultButton();
					DisableZombies();
					fullGameButton.SetActiveRecursively(false);
					
					GuiScreen.SetScreen(modeSelectScreen);
				}
				else if(GUI.Button(
					new Rect(g.menuRightEdge - buttonTopScoresStyle.normal.background.width,
						g.mainMenuY + g.menuHeight + g.menuYPadding, 
						buttonTopScoresStyle.normal.background.width, 
						buttonTopScoresStyle.normal.background.height),
					string.Empty,
					buttonTopScoresStyle
					)
				) {
					SoundControl.GetSingleton().PlayDefaultButton();
					DisableZombies();
					fullGameButton.SetActiveRecursively(false);
					
					topScoresScreen.isUsed = true;
					GuiScreen.SetScreen(topScoresScreen);
					
				}
				else if(GUI.Button(
					new Rect(g.menuRightEdge - buttonOptionsStyle.normal.background.width,
						g.mainMenuY + (g.menuHeight + g.menuYPadding) * 2, 
						buttonOptionsStyle.normal.background.width, 
						buttonOptionsStyle.normal.background.height),
					string.Empty,
					buttonOptionsStyle
					)
				) {
					SoundControl.GetSingleton().PlayDefaultButton();
					DisableZombies();
					fullGameButton.SetActiveRecursively(false);
					
					GuiScreen.SetScreen(optionsScreen);
				}
				else if(GUI.Button(
					new Rect(g.menuRightEdge - buttonHelpStyle.normal.background.width,
						g.mainMenuY + (g.menuHeight + g.menuYPadding) * 3, 
						buttonHelpStyle.normal.background.width, 
						buttonHelpStyle.normal.background.height),
					string.Empty,
					buttonHelpStyle
					)
				) {
					SoundControl.GetSingleton().PlayDefaultButton();
					DisableZombies();
					fullGameButton.SetActiveRecursively(false);
					
					helpScreen.isUsed = true;
					
					GuiScreen.SetScreen(helpScreen);
				}
				else if(GUI.Button(
					new Rect(g.menuRightEdge - buttonCreditsStyle.normal.background.width,
						g.mainMenuY + (g.menuHeight + g.menuYPadding) * 4, 
						buttonCreditsStyle.normal.background.width, 
						buttonCreditsStyle.normal.background.height),
					string.Empty,
					buttonCreditsStyle
					)
				) {
					SoundControl.GetSingleton().PlayDefaultButton();
					DisableZombies();
					fullGameButton.SetActiveRecursively(false);
					
					
					GuiScreen.SetScreen(creditsScreen);
				}
			}
			
			GUI.EndGroup();
			
			// Both footer labels sit 18 px above the bottom, and the version label's x comes from
			// the asset's versionX.
			GUI.Label(new Rect(5, Screen.height - 18, 500, 11), "(C) 2011 Caldafen Digital, Inc.", GUI.skin.GetStyle("Text-Normal-Left"));
			GUI.Label(new Rect(m.versionX, Screen.height - 18, 64, 11), "v1.3", GUI.skin.GetStyle("Text-Normal-Left"));
		}
		else {
			// Any other screen gets the opaque background first, because DrawCurrentScreen draws
			// on top of it.
			GUI.DrawTexture(
				new Rect(0, 0, Screen.width, Screen.height),
				g.bg
				);
			
			GuiScreen.DrawCurrentScreen();
		}
	}
	
	/// <summary>
	/// GuiScreen.GoBack calls this once the history is empty. It brings the full-game button back
	/// only in the free version, and turns zombies and animations back on.
	/// </summary>
	public void OnShowMainMenu() {
		if(Game.IsFreeVersion()) {
			fullGameButton.SetActiveRecursively(true);
		}
		EnableZombies();
	}
	
	///	Static function that enables zombies that are
	///	currently at idle and can be re-enabled.
	public static void EnableZombies() {
		// Turns on every active ZombieRoam, and every active Animation component in the scene, not
		// only the zombies' ones.
		ZombieRoam[] zs = FindObjectsOfType(typeof(ZombieRoam)) as ZombieRoam[];
		foreach(ZombieRoam z in zs) {
			z.enabled = true;
		}
		
		Animation[] anims = FindObjectsOfType(typeof(Animation)) as Animation[];
		foreach(Animation anim in anims) {
			anim.enabled = true;
		}
	}
	
	///	Static function that disables zombies that are
	///	currently at idle and can be re-enabled.
	public static void DisableZombies() {
		// Mirrors EnableZombies: turns off every active ZombieRoam and every active Animation
		// component.
		ZombieRoam[] zs = FindObjectsOfType(typeof(ZombieRoam)) as ZombieRoam[];
		foreach(ZombieRoam z in zs) {
			z.enabled = false;
		}
		Animation[] anims = FindObjectsOfType(typeof(Animation)) as Animation[];
		foreach(Animation anim in anims) {
			anim.enabled = false;
		}
	}
	
	/// <summary>
	/// Started only by the PlayerPrefs jump in Start. It waits half a second and then calls
	/// DisableZombies once.
	/// </summary>
	private System.Collections.IEnumerator DelayedDisableZombies() {
		yield return new WaitForSeconds(0.5f);
		DisableZombies();
	}
}
