using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base class for menu screens, with a static back-history stack shared by all of them.
/// </summary>
public class GuiScreen : MonoBehaviour {
	
	///	Initialized in subclass.
	protected MainMenuAssets m;
	
	///	Initialized in subclass.
	protected GlobalMenuAssets g;
	
	public int guiDepth;
	
	public bool isUsed;
	
	public bool forceUseUpperArea;
	
	private static MainMenuGui mainMenuGui;
	
	public virtual void Start()
	{
		g = GlobalMenuAssetsLoader.GetGlobalMenuAssets();
		m = MainMenuAssetsLoader.GetMainMenuAssets();
	}
	
	///	Represents a callback to be invoked on screen back.
	protected OnBackCallback onBackCallback;
	
	///	Sets the callback to invoke on back.
	public void SetOnBackCallback(OnBackCallback b) {
		onBackCallback = b;
	}
	
	/// Screen control. Helps keep track of what screens are being drawn,
	/// and allows for saving a back-history.
	///
	
	///	List of screens that have been visited, in order.
	private static List<GuiScreen> screenHistory = new List<GuiScreen>();
	
	///	Current screen being shown or worked on.
	public static GuiScreen currentScreen = null;
	
	///	Clears the history of screens that have been visited.
	public static void ClearHistory() {
		screenHistory.Clear();
	}
	
	///	Sets the current screen to show, adding it to the history.
	public static void SetScreen(GuiScreen n) {
		// Screens are pushed even if already present, so a screen may appear more than once in the
		// history.
		screenHistory.Add(n);
		currentScreen = n;
		currentScreen.OnAppear();
	}
	
	///	Removes current screen, sets current screen to previous one,
	///	and calls current screen's OnAppear() function.
	public static void GoBack() {
		// An empty history means the title screen is already showing.
		if(screenHistory.Count < 1) return;
		
		screenHistory.RemoveAt(screenHistory.Count - 1);
		
		// Popping the last screen returns to the title screen drawn by MainMenuGui.
		if(screenHistory.Count == 0) {
			currentScreen = null;
			mainMenuGui = FindObjectOfType(typeof(MainMenuGui)) as MainMenuGui;
			if(mainMenuGui) {
				mainMenuGui.OnShowMainMenu();
			}
		}
		else {
			currentScreen = screenHistory[screenHistory.Count - 1];
			currentScreen.OnAppear();
		}
	}
	
	///	Draws the current screen. Typically used by menu display system.
	public static void DrawCurrentScreen() {
		// Callers must check currentScreen is not null first.
		currentScreen.DrawGUI();
	}
	
	///	Override this to do stuff like settle variables when first
	///	shown.
	public virtual void OnAppear() { /* override in subclass */ }
	
	///	Draws this screen's GUI. --- Call base.DrawGUI() first in subclass to
	///	keep depth functionality. ---
	public virtual void DrawGUI() 
	{
		// Subclasses rely on this to apply their own depth.
		GUI.depth = guiDepth;
	}
}
