/*
 * Builds a horizontally scrollable row of character portraits, lets the player pick one, and
 * stores the pick in PlayerPrefs. Start binds each serialized CharGui entry to a portrait button
 * from m by index. It then assembles the visible list: the lite set, the full set in the full
 * version, and the unlock-gated charactersBlocky set. DrawGUI draws the row inside a scrolled
 * group and reacts to presses and the OK button. Update drags the row by touch and eases it toward
 * the centered selection. RearrangeCharacterButtons must run after every change to characters,
 * because the buttons and both rects are derived from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharGui
{
	/// <summary>
	/// Filled in at Start from m by list index rather than saved with the entry.
	/// </summary>
	[NonSerialized]
	public TheButton portrait;
	public string name;
	public string code;
	public string description;
}

public class CharacterSelect : GuiScreen
{
	private const int gap = 21;
   
	private float portraitWidth;
	/// <summary>
	/// Built at runtime by concatenation, so an entry's position here is the index saved as
	/// CharacterIdx.
	/// </summary>
	[NonSerialized]
	public List<CharGui> characters = new List<CharGui>();
	public List<CharGui> charactersLiteVersion = new List<CharGui>();
	public List<CharGui> charactersFullVersion = new List<CharGui>();
	public List<CharGui> charactersBlocky = new List<CharGui>();

	private TwoStepButtonList characterButtons = new TwoStepButtonList();
   
	// char list rects
	private Rect charListRect;
	private Rect charListScrolledRect;
	private float charListScrolledRectTargetX;
   
	// fingers
	private int charListFingerId = -1;
   
	// easing
	private float charListT = 1;
   
	private bool addedBlocky;

	public override void Start ()
	{
		base.Start ();

		// Each serialized list is paired by index with the matching array on m, so that array
		// needs at least as many entries.
		for(int i = 0; i < charactersLiteVersion.Count; i++)
		{
			charactersLiteVersion[i].portrait = m.charactersLiteVersion[i];
		}
      
		for(int i = 0; i < charactersFullVersion.Count; i++)
		{
			charactersFullVersion[i].portrait = m.charactersFullVersion[i];
		}

		for(int i = 0; i < charactersBlocky.Count; i++)
		{
			charactersBlocky[i].portrait = m.charactersBlocky[i];
		}

		// Lite first, then full, then the unlockable set, which fixes the saved index of every
		// character.
		characters.AddRange(charactersLiteVersion);
		if(Game.IsFullVersion())
		{
			characters.AddRange(charactersFullVersion);
		}

		// Every portrait is laid out with the first one's width, and an empty list would throw
		// here.
		portraitWidth = characters[0].portrait.normal.width;
      
		RearrangeCharacterButtons();

		AddBlockyCharacters();
	}

	private void RearrangeCharacterButtons()
	{
		characterButtons.Clear();
		for (int i = 0; i < characters.Count; i++) 
		{
			characterButtons.Add(characters[i].portrait);
			// Slots are portraitWidth + gap apart with a leading gap; with a width of 100, button
			// 2 sits at 2 * 121 + 21 = 263.
			characterButtons[i].SetX((i * (portraitWidth + gap)) + gap);
		}
		
		charListRect = new Rect(0, m.iconListY - 10, Screen.width, characters[0].portrait.GetCoords().height + 27 + 90);
		// The scrolled area spans every slot plus a trailing gap; three portraits of width 100
		// give 121 * 3 + 21 = 384.
		charListScrolledRect = new Rect(0, 0, (portraitWidth + gap) * characters.Count + gap, characters[0].portrait.GetCoords().height + 27);
	}

	private void AddBlockyCharacters()
	{
		// Checked on Start and on every OnAppear, so an unlock made later shows up the next time
		// the screen opens; addedBlocky stops a second append.
		bool addBlocky = PlayerPrefs.GetInt("BlockyUnlocked", 0) == 1;
		if(addBlocky && addedBlocky == false)
		{
			characters.AddRange(charactersBlocky);
			RearrangeCharacterButtons();
			addedBlocky = true;
		}
	}

	public override void OnAppear()
	{
		int selected = PlayerPrefs.GetInt("CharacterIdx", 0);
		characterButtons.SetSelected(selected);
		// Starts the ease that scrolls the row so the saved character is centered.
		OnCharacterSelectionChanged(selected);
		AddBlockyCharacters();
	}

	public override void DrawGUI ()
	{
		base.DrawGUI ();

		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(), Screen.width, Screen.height));
			GUI.DrawTexture(new Rect(0, 0, m.titleCharacter.width, m.titleCharacter.height), m.titleCharacter);
			
			// SCROLLABLE char list...
			GUI.BeginGroup(charListRect);
				GUI.BeginGroup(charListScrolledRect);
					// The returned index is compared with -1 below to tell whether a portrait was
					// pressed this pass.
					int pressed = characterButtons.Draw();

					// draw names
					for (int i = 0; i < characters.Count; i++)
					{
						// Each name goes under its own button's x; the y and height come from the
						// first portrait.
						GUI.Label(new Rect(characterButtons[i].GetCoords().x, characters[0].portrait.GetCoords().y + characters[0].portrait.GetCoords().height, portraitWidth, 27), characters[i].name, GUI.skin.GetStyle("Text-Normal-Center"));
					}
				GUI.EndGroup();

			GUI.EndGroup();

			if(pressed != -1)
			{
				OnCharacterSelectionChanged(pressed);
			}
			
			// chosen character?
			int chosen = characterButtons.GetChosen();
			// ChooseCharacter returns at once on -1, so it can be called every frame.
			ChooseCharacter(chosen);

			// description
			int selected = characterButtons.GetSelected();
			if(selected != -1)
			{
				GUI.Label(new Rect((Screen.width - m.iconDescWidth) / 2, m.iconDescY, m.iconDescWidth, m.iconDescHeight), characters[selected].description, GUI.skin.GetStyle("Text-Normal-Center"));
			}
		GUI.EndGroup();
    
	
		// ok button
		int okWidth = GUI.skin.GetStyle("Button-Ok").normal.background.width;
		int okHeight = GUI.skin.GetStyle("Button-Ok").normal.background.height;
    
		if(GUI.Button(new Rect(Screen.width - okWidth, Screen.height - okHeight, okWidth, okHeight), string.Empty, GUI.skin.GetStyle("Button-Ok")) == true)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			ChooseCharacter(selected);
		}
	}
   
	private void OnCharacterSelectionChanged (int selected)
	{
		charListT = 0;
		// Picks the scroll x that centers the selected slot; with an 800-wide screen, width 100
		// and index 2: 350 - 263 = 87, which puts that portrait at 350–450, centered on 400.
		charListScrolledRectTargetX = ((Screen.width - portraitWidth) / 2) - ((selected * (portraitWidth + gap)) + gap);
	}

	private void ChooseCharacter (int characterChosen)
	{
		if(characterChosen == -1)
		{
			return;
		}

		// chosen!
		PlayerPrefs.SetInt("CharacterIdx", characterChosen);
		// Both the list index and the character code are saved.
		PlayerPrefs.SetString("Character", characters[characterChosen].code);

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

				// Touch y is measured from the bottom, GUI rects from the top, so it is flipped
				// and moved into the screen's group before the hit test.
				float flippedY = Screen.height - touch.position.y - MainMenuGui.GetUpperAreaUsage();
            
				// char list
				bool charListContains = charListRect.Contains(new Vector2(touch.position.x, flippedY));
				// A new touch inside the list claims the drag and sets charListT to 1, which stops
				// the easing from fighting the finger.
				if(touch.phase == TouchPhase.Began && charListContains == true)
				{
					charListT = 1;
					charListFingerId = touch.fingerId;
					break;
				}
				else if(touch.fingerId == charListFingerId)
				{
					if(touch.phase == TouchPhase.Moved)
					{
						// Buttons stay disabled while the finger drags and are re-enabled when it
						// lifts.
						characterButtons.SetDisabled();
                     
						float deltaX = touch.deltaPosition.x;
						// A move is applied only if the first slot's right edge stays left of the
						// screen edge and x stays above -((n - 1) * (portraitWidth + gap) + 25); a
						// move that would cross either bound is dropped, not clamped.
						if((charListScrolledRect.x + (portraitWidth + gap)) + deltaX < Screen.width && charListScrolledRect.x + deltaX >
                                                                                                            -((characters.Count - 1) * (portraitWidth + gap) + 25))
						{
							charListScrolledRect.x += deltaX;
						}
                     
						break;
					}
					else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						charListFingerId = -1;
						characterButtons.SetEnabled();
						break; // important not to continue if we found our touch at a specified index!
					}
				}
			}
		}
      
		if(charListT < 1)
		{
			// Dividing by 0.5 makes the ease last half a second at normal time scale; at a time
			// scale of 0 it never advances.
			charListT += Time.deltaTime * (Time.timeScale / 0.5f);
			if(charListT > 1)
			{
				charListT = 1;
			}
         
			// Lerp starts from the current x each frame, so the approach compounds; rounding keeps
			// the row on whole pixels.
			charListScrolledRect.x = (int) Mathf.Round(Mathf.Lerp(charListScrolledRect.x, charListScrolledRectTargetX, Fade.Ease(charListT, Fade.EaseType.In)));
		}
	}
}
