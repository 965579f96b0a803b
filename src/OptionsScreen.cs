/*
 * Edits player settings kept in PlayerPrefs: auto weapon switch, music, sounds, taunts and a
 * control scheme dropdown. The static helpers read the stored flags with 1 (on) as the default.
 * OnAppear loads the flags into working fields and copies them into the prev fields. Each DrawGUI
 * pass lets the toggles change the working fields, then saves and sounds only those that differ
 * from prev. It then copies them back into prev, so each change is written once.
 */
using UnityEngine;

public class OptionsScreen : GuiScreen
{
	public LazyControlSchemeComboBox controlScheme;

	private bool autoSwitch;
	private bool ragdolls;
	private bool music;
	private bool sounds;
	private bool taunts;
	
	private bool prevAutoSwitch;
	private bool prevRagdolls;
	private bool prevMusic;
	private bool prevSounds;
	private bool prevTaunts;

	public static bool IsTauntsAllowed()
	{
		return PlayerPrefs.GetInt("Taunts", 1) == 1;
	}
	
	public static bool IsSoundsAllowed()
	{
		return PlayerPrefs.GetInt("Sounds", 1) == 1;
	}
	
	public static bool IsMusicAllowed()
	{
		return PlayerPrefs.GetInt("Music", 1) == 1;
	}

	/// <summary>
	/// Returns false regardless of the stored Ragdolls value.
	/// </summary>
	public static bool UseRagdolls()
	{
		return false;
	}

	public static int GetDefaultRagdollsSetting()
	{
		return 0;
	}
	
	public override void OnAppear()
	{
		autoSwitch = PlayerPrefs.GetInt("Auto-switch", 1) == 1;
		ragdolls = PlayerPrefs.GetInt("Ragdolls", GetDefaultRagdollsSetting()) == 1;
		music = PlayerPrefs.GetInt("Music", 1) == 1;
		sounds = PlayerPrefs.GetInt("Sounds", 1) == 1;
		taunts = PlayerPrefs.GetInt("Taunts", 1) == 1;
		
		prevAutoSwitch = autoSwitch;
		prevRagdolls = ragdolls;
		prevMusic = music;
		prevSounds = sounds;
		prevTaunts = taunts;
	}

	public override void DrawGUI ()
	{
		base.DrawGUI ();
    
		GUI.BeginGroup(new Rect(0, MainMenuGui.GetUpperAreaUsage(10, forceUseUpperArea), Screen.width, Screen.height));
			// text
			GUI.DrawTexture(new Rect(0, 0, g.titleOptions.width, g.titleOptions.height), g.titleOptions);
			autoSwitch = GUI.Toggle(new Rect(g.optionsX, g.autoSwitchY, g.optionsWidth, g.optionsHeight), autoSwitch, "AUTO SWITCH WEAPON");
			
			GUI.Label(new Rect(62, g.controlSchemeY, g.controlSchemeLabel, g.optionsHeight), "Control Scheme :", GUI.skin.GetStyle("Label-Normal-Right"));
			// Clicking the button opens the control scheme list through controlScheme.Show.
			if(GUI.Button(new Rect(g.optionsX, g.controlSchemeY, g.optionsWidth, g.optionsHeight), controlScheme.GetSelectedAsString(), GUI.skin.GetStyle("Dropdown")))
			{
				Debug.Log("toggle");
				controlScheme.Show();
			}
			
			music = GUI.Toggle(new Rect(g.optionsX, g.soundsY, g.optionsWidth, g.optionsHeight), music, "MUSIC");
			sounds = GUI.Toggle(new Rect(g.optionsX, g.soundsY + g.optionsHeight, g.optionsWidth, g.optionsHeight), sounds, "SOUNDS");
			taunts = GUI.Toggle(new Rect(g.optionsX, g.soundsY + g.optionsHeight * 2, g.optionsWidth, g.optionsHeight), taunts, "TAUNTS");
			
			GUI.Label(new Rect(62, g.autoSwitchY, g.controlSchemeLabel, g.controlSchemeY - g.autoSwitchY), 
                     "Auto Switch Weapon makes you automatically switch to a better weapon if you pick one up.", 
                     GUI.skin.GetStyle("Text-Normal-Right"));
			
		GUI.EndGroup();
	  
		if(prevAutoSwitch != autoSwitch)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("Auto-switch", autoSwitch ? 1 : 0);
		}
		
		if(prevRagdolls != ragdolls)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("Ragdolls", ragdolls ? 1 : 0);
		}
		
		// Music changes also start or stop playback at once instead of waiting for a restart.
		if(prevMusic != music)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("Music", music ? 1 : 0);
			
			// stop music or play music
			if(music == false)
			{
				MusicControl.GetSingleton().StopMusic();
			}
		    else
			{
				MusicControl.GetSingleton().PlayCurrentMusic();
			}
		}
		
		if(prevSounds != sounds)
		{
			PlayerPrefs.SetInt("Sounds", sounds ? 1 : 0);
			SoundControl.GetSingleton().PlayToggle();
		}
		
		if(prevTaunts != taunts)
		{
			PlayerPrefs.SetInt("Taunts", taunts ? 1 : 0);
			SoundControl.GetSingleton().PlayToggle();
		}
		
		// Syncing prev here keeps the blocks above from firing again next frame for the same
		// change.
		prevAutoSwitch = autoSwitch;
		prevRagdolls = ragdolls;
		prevMusic = music;
		prevSounds = sounds;
		prevTaunts = taunts;
    
		// ok button
		int okWidth = GUI.skin.GetStyle("Button-Ok").normal.background.width;
		int okHeight = GUI.skin.GetStyle("Button-Ok").normal.background.height;
		
		if(GUI.Button(new Rect(Screen.width - okWidth, Screen.height - okHeight, okWidth, okHeight), string.Empty, GUI.skin.GetStyle("Button-Ok")) == true)
		{
			SoundControl.GetSingleton().PlayDefaultButton();
			// onBackCallback, when set, takes the place of GoBack.
			isUsed = false;
			
			if(onBackCallback != null)
			{
				onBackCallback();
			}
			else
			{
				GoBack();
			}
		}
	}
}
