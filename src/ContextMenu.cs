/*
 * Shows a popup menu of named callbacks at the mouse position. Entries accumulate through Add
 * until Clear, and Show opens the menu with a given size. While open, OnGUI keeps the box on
 * screen and draws its buttons. Four invisible buttons cover the rest of the screen; clicking them
 * closes the menu once a half-second grace period has passed. Choosing an entry runs its callback
 * and then closes the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuEntry
{
	public string name;
	public ContextMenuCallback callbackFunction;	
	
	public MenuEntry(string newName, ContextMenuCallback newCallbackFunction)
	{
		this.name = newName;
		this.callbackFunction = newCallbackFunction;
	}
}

public class ContextMenuGui : MonoBehaviour
{
	public GUISkin skin;
	
	/// <summary>
	/// Set by whichever instance wakes last; GetSingleton returns null until some instance has run
	/// Awake.
	/// </summary>
	private static ContextMenuGui sContextMenuGui = null;
	public static ContextMenuGui GetSingleton()
	{
		return sContextMenuGui;
	}
		
	private bool drawContextMenu = false;	
	/// <summary>
	/// While true, clicks on the surrounding invisible buttons are ignored, so the click that
	/// opened the menu cannot close it at once.
	/// </summary>
	private bool firstShow = true;
	
	private Vector2 pos = new Vector2(0, 0);
	private int menuW = 100, menuH = 100;
	
	private List<MenuEntry> menuEntries = new List<MenuEntry>();
	
	private void Awake()
	{
		if(sContextMenuGui != null)
		{
			Debug.LogError("More than one instance of ContextMenuGui?");
		}
		sContextMenuGui = this;
	}
		
	private void Start()
	{
		
	}
	
	public void Add(string name, ContextMenuCallback callbackFunction)
	{
		menuEntries.Add(new MenuEntry(name, callbackFunction));
	}
	
	public void Show(int width, int height)
	{
		// Event.current is read here, so Show has to be called from inside a GUI event such as an
		// OnGUI pass.
		pos = Event.current.mousePosition;
		pos.x++; // offset a little to the right so you can still see the top item of the menu
		menuW = width;
		menuH = height;
		
		drawContextMenu = true;
		
		firstShow = true;
		// Clears firstShow after 0.5 seconds; calling Show again resets the flag and starts a new
		// timer.
		Invoke("FirstShow", 0.5f);
	}
	
	private void FirstShow()
	{
		firstShow = false;
	}
					
	private void OnGUI()
	{
		GUI.skin = skin;
		
		if(drawContextMenu == false)
		{
			return;
		}
		
		// A menu that would cross the right edge flips to the left of the cursor: on a 480-wide
		// screen, x 421 with width 100 gives 521, so x becomes 321.
		if(pos.x + menuW > Screen.width)
		{
			pos.x -= menuW;
		}
		
		// keep the context menu fully on screen
		if(pos.y + menuH > Screen.height)
		{
			pos.y = Screen.height - menuH;
		}
		
		
		// A large button to exit the menu
		GUI.depth = 2;
		// These four rects tile the screen above, below, left and right of the menu, so any click
		// outside the box lands on one of them.
		if(
			GUI.Button(new Rect(0, 0, Screen.width, pos.y), string.Empty, "Label") ||
			GUI.Button(new Rect(0, pos.y + menuH, Screen.width, Screen.height - pos.y - menuH), string.Empty, "Label") ||
			GUI.Button(new Rect(0, pos.y, pos.x, menuH), string.Empty, "Label") ||
			GUI.Button(new Rect(pos.x + menuW, pos.y, Screen.width - pos.x - menuW, menuH), string.Empty, "Label")
		){
			if(firstShow == false)
			{
				Debug.Log("context menu exit");
				Hide();
			}
		}
		
		GUI.depth = 1;
		GUILayout.BeginArea(new Rect(pos.x, pos.y, menuW, menuH));
		
		GUI.Box(new Rect(0, 0, menuW, menuH), string.Empty);
		
		foreach(MenuEntry menuEntry in menuEntries)
		{
			if(GUILayout.Button(menuEntry.name))
			{
				// The menu closes after any entry runs, and the entry list is kept for the next
				// Show.
				menuEntry.callbackFunction.Invoke();
				Hide();
			}
		}
		
		GUILayout.EndArea();
	}
		
	private void Hide()
	{
		drawContextMenu = false;
	}
		
	public void Clear()
	{
		menuEntries.Clear();
	}
}
