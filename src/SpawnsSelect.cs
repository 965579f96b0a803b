/*
 * Edits which enemy types spawn, as on/off switches stored in PlayerPrefs, with the last three
 * types loaded and shown only in the full version. OnAppear reads the stored values and copies
 * them into the prev fields. Each DrawGUI draws the toggles, then writes and sounds every one that
 * differs from its prev copy, then updates the copies, so each change is stored as soon as it is
 * made.
 */
using UnityEngine;

public class SpawnsSelect : GuiScreen
{
	private bool spawnNormals;
	private bool spawnLungers;
	private bool spawnBloaters;
	private bool spawnSpewers;
	private bool spawnBrutes;
	
	private bool prevSpawnNormals;
	private bool prevSpawnLungers;
	private bool prevSpawnBloaters;
	private bool prevSpawnSpewers;
	private bool prevSpawnBrutes;
	
	public override void OnAppear()
	{
		spawnNormals= (PlayerPrefs.GetInt("SpawnNormals", 1) == 1);
		spawnLungers= (PlayerPrefs.GetInt("SpawnLungers", 1) == 1);
		
		// In the free version these three fields are not read, so they keep whatever they held
		// before, false if never set, and their toggles are not drawn.
		if(Game.IsFullVersion())	//full gameplay versions
		{
			spawnBloaters= (PlayerPrefs.GetInt("SpawnBloaters", 1) == 1);
			spawnSpewers= (PlayerPrefs.GetInt("SpawnSpewers", 1) == 1);
			spawnBrutes= (PlayerPrefs.GetInt("SpawnBrutes", 1) == 1);
		}
		
		prevSpawnNormals= spawnNormals;
		prevSpawnLungers= spawnLungers;
		prevSpawnBloaters= spawnBloaters;
		prevSpawnSpewers= spawnSpewers;
		prevSpawnBrutes= spawnBrutes;
	}
	
	public override void DrawGUI ()
	{
		base.DrawGUI ();
		
		GUI.BeginGroup(new Rect(0f, MainMenuGui.GetUpperAreaUsage(), Screen.width, Screen.height));
		{
			GUI.DrawTexture(new Rect(0,0, m.titleSpawns.width, m.titleSpawns.height), m.titleSpawns);
			
			// Rows step down by menuHeight plus menuYPadding; with 40 and 10 the five rows sit 0,
			// 50, 100, 150 and 200 below the first. Spewers take the third row and Bloaters the
			// fourth.
			spawnNormals= GUI.Toggle(new Rect(57, m.spawnCheckboxesY, 400, 30), spawnNormals, "SPAWN NORMALS");
			spawnLungers= GUI.Toggle(new Rect(57, m.spawnCheckboxesY+(g.menuHeight+g.menuYPadding), 400, 30), spawnLungers, "SPAWN LUNGERS");
			if(Game.IsFullVersion())	//full gameplay versions
			{
				spawnSpewers= GUI.Toggle(new Rect(57, m.spawnCheckboxesY+((g.menuHeight+g.menuYPadding)*2), 400, 30), spawnSpewers, "SPAWN SPEWERS");
				spawnBloaters= GUI.Toggle(new Rect(57, m.spawnCheckboxesY+((g.menuHeight+g.menuYPadding)*3), 400, 30), spawnBloaters, "SPAWN BLOATERS");
				spawnBrutes= GUI.Toggle(new Rect(57, m.spawnCheckboxesY+((g.menuHeight+g.menuYPadding)*4), 400, 30), spawnBrutes, "SPAWN BRUTES");
			}
		}
		GUI.EndGroup();
		
		if(prevSpawnNormals != spawnNormals)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("SpawnNormals", (spawnNormals ? 1 : 0));
		}
		if(prevSpawnLungers != spawnLungers)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("SpawnLungers", (spawnLungers ? 1 : 0));
		}
		if(prevSpawnBloaters != spawnBloaters)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("SpawnBloaters", (spawnBloaters ? 1 : 0));
		}
		if(prevSpawnSpewers != spawnSpewers)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("SpawnSpewers", (spawnSpewers ? 1 : 0));
		}
		if(prevSpawnBrutes != spawnBrutes)
		{
			SoundControl.GetSingleton().PlayToggle();
			PlayerPrefs.SetInt("SpawnBrutes", (spawnBrutes ? 1 : 0));
		}
		
		prevSpawnNormals= spawnNormals;
		prevSpawnLungers= spawnLungers;
		prevSpawnBloaters= spawnBloaters;
		prevSpawnSpewers= spawnSpewers;
		prevSpawnBrutes= spawnBrutes;
		
		int width= GUI.skin.GetStyle("Button-Ok").normal.background.width;
		int height= GUI.skin.GetStyle("Button-Ok").normal.background.height;
		// The button's size comes from the Button-Ok style's background texture, which pins it to
		// the bottom-right corner.
		if(GUI.Button(new Rect(Screen.width-width, Screen.height-height, width, height), string.Empty, GUI.skin.GetStyle("Button-Ok")))
		{
			// Leaving with every shown spawn type off sets BlockyUnlocked; the free version checks
			// only normals and lungers.
			if(Game.IsFullVersion() && !spawnNormals && !spawnLungers && !spawnBloaters && !spawnSpewers && !spawnBrutes
				|| Game.IsFreeVersion() && !spawnNormals && !spawnLungers)
			{
				PlayerPrefs.SetInt("BlockyUnlocked", 1);
			}
			SoundControl.GetSingleton().PlayDefaultButton();
			GoBack();
		}
	}
}
