/*
 * Presents maps as a horizontally scrollable row of portraits, then saves the picked map's index
 * and code and goes back. Start concatenates the lite lists, adding the full lists in the full
 * version. It matches each entry to a portrait in m.maps by code and lays out the buttons once.
 * DrawGUI draws the row, its names and the selected description, and handles presses and the OK
 * button. Update drags the row by touch and eases it toward the centered selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapSelect : GuiScreen
{
	private const int gap = 21;
	private float portraitWidth;
	private float portraitHeight;
	[NonSerialized]
   public List<CharGui> maps = new List<CharGui>();
	/// <summary>
	/// The concatenation order in Start fixes each map's saved MapIdx.
	/// </summary>
	public List<CharGui> mapsLite = new List<CharGui>();
	public List<CharGui> mapsLiteDark = new List<CharGui>();
	public List<CharGui> mapsFull = new List<CharGui>();
	public List<CharGui> mapsFullDark = new List<CharGui>();

	private TwoStepButtonList mapButtons = new TwoStepButtonList();
   
   // map list rects
	private Rect listRect;
	private Rect listScrolledRect;
	private float listScrolledRectTargetX;
   
   // fingers
	private int listFingerId = -1;
   
   // easing
	private float listT = 1;

	public override void Start ()
	{
		base.Start ();

		maps.AddRange(mapsLite);
		maps.AddRange(mapsLiteDark);
		if(Game.IsFullVersion())
		{
			maps.AddRange(mapsFull);
			maps.AddRange(mapsFullDark);
		}

		// find portraits
		foreach(CharGui map in maps)
		{
			// Portraits are matched by code, and the first match wins.
			foreach(MapImage mapImg in m.maps)
			{
				if(map.code == mapImg.code)
				{
					map.portrait = mapImg.portrait;
					break;
				}
			}
		}
      
		mapButtons.Clear();
		// All slots use the first portrait's size.
		portraitWidth = maps[0].portrait.normal.width;
		portraitHeight = maps[0].portrait.normal.height;
		
		// rearrange buttons
		for (int i = 0; i < maps.Count; i++) 
		{
			mapButtons.Add(maps[i].portrait);
			// Slot i starts at i * (portraitWidth + gap) + gap.
			mapButtons[i].SetX((i * (portraitWidth + gap)) + gap);
		}
      
		// The outer rect adds 90 pixels below the 35-pixel name strip, and touches are hit-tested
		// against it.
		listRect = new Rect(0, m.iconListY - 10, Screen.width, portraitHeight + 35 + 90);
		listScrolledRect = new Rect(0, 0, (portraitWidth + gap) * maps.Count + gap, portraitHeight + 35);
	}
   
	public override void OnAppear()
	{
		int selected = PlayerPrefs.GetInt("MapIdx", 0);
		mapButtons.SetSelected(selected);
		OnSelectionChanged(selected);
	}

	public override void DrawGUI ()
	{
		base.DrawGUI ();
   
		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(), Screen.width, Screen.height));
			GUI.DrawTexture(new Rect(0, 0, m.titleMaps.width, m.titleMaps.height), m.titleMaps);
         
            // SCROLLABLE map list...
			GUI.BeginGroup(listRect);
				GUI.BeginGroup(listScrolledRect);
					int pressed = mapButtons.Draw();
               
					// draw names
					for (int i = 0; i < maps.Count; i++)
					{
						// Names are 18 pixels wider than the portrait and shifted 9 left so they
						// stay centered under it.
						GUI.Label(new Rect(mapButtons[i].GetCoords().x - 9, maps[0].portrait.GetCoords().y + portraitHeight, portraitWidth + 18, 35), maps[i].name, GUI.skin.GetStyle("Text-Normal-Center"));
					}
				GUI.EndGroup();

			GUI.EndGroup();

			if(pressed != -1)
			{
				OnSelectionChanged(pressed);
			}

            // chosen map?
			int chosen = mapButtons.GetChosen();
			// Choose returns on -1, so calling it each frame is a no-op until a map is chosen.
			Choose(chosen);
               
			// description
			int selected = mapButtons.GetSelected();
			if(selected != -1)
			{
				GUI.Label(new Rect((Screen.width - m.iconDescWidth) / 2, m.iconDescY, m.iconDescWidth, m.iconDescHeight), maps[selected].description, GUI.skin.GetStyle("Text-Normal-Center"));
			}
		GUI.EndGroup();

	    // ok button
		int okWidth = GUI.skin.GetStyle("Button-Ok").normal.background.width;
		int okHeight = GUI.skin.GetStyle("Button-Ok").normal.background.height;

		if(GUI.Button(new Rect(Screen.width - okWidth, Screen.height - okHeight, okWidth, okHeight), string.Empty, GUI.skin.GetStyle("Button-Ok")) == true)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			Choose(selected);
		}

	}

	private void OnSelectionChanged(int selected)
	{
		listT = 0;
		// Target x centers the selected slot: (Screen.width - portraitWidth) / 2 minus that slot's
		// x.
		listScrolledRectTargetX = ((Screen.width - portraitWidth) / 2) - ((selected * (portraitWidth + gap)) + gap);
	}

	private void Choose(int chosen)
	{
		if(chosen == -1)
		{
			return;
		}

		// chosen!
		PlayerPrefs.SetInt("MapIdx", chosen);
		PlayerPrefs.SetString("Map", maps[chosen].code);
		
		GoBack();
	}
	
	void Update()
	{
		int touchCount = Input.touchCount;
		if(touchCount > 0)
		{
			for(int i = 0; i < touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				
				float flippedY = Screen.height - touch.position.y - MainMenuGui.GetUpperAreaUsage();
            
				// map list
				bool listContains = listRect.Contains(new Vector2(touch.position.x, flippedY));
				// A new touch in the list takes over the drag and ends any running ease.
				if(touch.phase == TouchPhase.Began && listContains == true)
				{
					listT = 1;
					listFingerId = touch.fingerId;
					break;
				}
				else if(touch.fingerId == listFingerId)
				{
					if(touch.phase == TouchPhase.Moved)
					{
						mapButtons.SetDisabled();
                     
						float deltaX = touch.deltaPosition.x;
						// Drag moves that would push the row past either end are dropped entirely.
						if((listScrolledRect.x + (portraitWidth + gap)) + deltaX < Screen.width && listScrolledRect.x + deltaX >
                                                                                                            -((maps.Count - 1) * (portraitWidth + gap) + 25))
						{
							listScrolledRect.x += deltaX;
						}
                     
						break;
					}
					else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						listFingerId = -1;
						mapButtons.SetEnabled();
						break; // important not to continue if we found our touch at a specified index!
					}
				}
			}
		}
      
		if(listT < 1)
		{
			// The ease reaches 1 after half a second at normal time scale.
			listT += Time.deltaTime * (Time.timeScale / 0.5f);
			if(listT > 1)
			{
				listT = 1;
			}
			// Lerp starts from the current x each frame, so the approach compounds; rounding keeps
			// the row on whole pixels.
			listScrolledRect.x = (int) Mathf.Round(Mathf.Lerp(listScrolledRect.x, listScrolledRectTargetX, Fade.Ease(listT, Fade.EaseType.In)));
		}
	}
}
