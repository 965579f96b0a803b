/*
 * Drives the main menu through scripted host runs and checks the captured screens, saved
 * preferences, audio logs and scene loads. Each test builds a script of commands such as click,
 * shot, get, drag and frames. Menu turns that script into newline-separated commands, puts 150
 * frames in front of it and runs it in a data directory that can be seeded with preferences first.
 * The output is then picked apart: Shots gives the captured screens in order, Got gives the values
 * printed by matching get commands, and Prefs reads saved keys back from the directory.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Game.Tests;

// The main menu's jobs (issue 8), driven by taps from the title screen of 3-MainMenu.
public class MenuTests {
	// Runs the script ("; " between commands) from the title screen; prefs ("Key\tValue" lines) are saved first.
	static string Menu(string script, string dir = null, string prefs = null) {
		// A fresh directory is made when none is passed, so a run starts without saved state
		// unless the caller reuses one, as the options test's second run does.
		dir ??= HostRun.NewDataDir();
		// A null prefs leaves the directory's preferences file untouched; otherwise it is
		// overwritten before the game starts, so the menu opens with those settings.
		if(prefs != null)
			File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
		// Only "; " with its space separates commands, so "click A; shot" becomes "frames
		// 150\nclick A\nshot"; the leading frames let the title screen settle first.
		return HostRun.Run("frames 150\n" + script.Replace("; ", "\n"), dir);
	}

	/// <summary>
	/// Values are matched by the exact text "get " + what, so the query must match the script's get
	/// command character for character; results keep script order.
	/// </summary>
	static string[] Got(string output, string what) { return HostRun.Values(output, "get " + what).ToArray(); }

	static void Has(string text, params string[] parts) {
		// Each part is checked on its own, and their order within the text is not checked.
		foreach(string p in parts)
			Assert.Contains(p, text);
	}

	// One mark a shot.
	static void Screens(string[] shots, params string[] marks) {
		// The count is compared first, so an extra or missing shot fails rather than being
		// skipped; then the i-th mark must appear in the i-th shot.
		Assert.Equal(marks.Length, shots.Length);
		for(int i = 0; i < marks.Length; i++)
			Assert.Contains(marks[i], shots[i]);
	}

	/// <summary>
	/// Values come back in the order of keys, so they compare directly against an expected array.
	/// </summary>
	static string[] Prefs(string dir, params string[] keys) { return keys.Select(k => HostRun.Pref(dir, k)).ToArray(); }

	/// <summary>
	/// Invariant culture makes "0.75" parse the same whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Both prefixes end in "; ", so a test can append commands directly; each picks a mode and
	/// confirms it, landing on that mode's settings screen.
	/// </summary>
	const string Survival = "click Button-Play; click Mode-Survival; click Button-Ok; ", Assault = "click Button-Play; click Mode-Assault; click Button-Ok; ";

	[Fact]
	public void TitleButtonsOpenTheirScreensAndBackWalksHistoryToTitle() {
		// Two taps on Mode-Assault open its settings; the first Back returns to mode select and
		// the second returns to the title, which is why the third shot shows Button-Play.
		string output = Menu("click Button-Play; get RoamingZombie1 ZombieRoam.enabled; shot; click Mode-Assault; click Mode-Assault; "
			+ "click Button-Back; shot; click Button-Back; shot; click Button-TopScores; shot; click Button-Back; click Button-Options; shot; "
			+ "click Button-Ok; click Button-Help; shot; click Button-Back; click Button-Credits; shot; click Button-Back; shot; "
			+ "get RoamingZombie1 ZombieRoam.enabled");
		Screens(HostRun.Shots(output), "<Title-Mode>", "<Title-Mode>", "[Button-Play]", "<Title-TopScores>", "<Title-Options>", "<Page1>", "Created & Published By", "[Button-Play]");
		// The first get runs just after leaving the title (False) and the last runs back on it
		// (True).
		Assert.Equal(new[] { "False", "True" }, Got(output, "RoamingZombie1 ZombieRoam.enabled"));
	}

	[Fact]
	public void ModeSelectDescribesOnFirstTapAndChoosesOnSecondOrOk() {
		// One tap on a mode only describes it; the second tap, or Ok after a single tap, opens its
		// settings.
		string[] shots = HostRun.Shots(Menu("click Button-Play; click Mode-Assault; shot; click Mode-Assault; shot; click Button-Back; "
			+ "click Mode-Survival; shot; click Button-Ok; shot"));
		Screens(shots, "\"Clear the waves of three areas in a row.\"", "<Title-Assault>", "\"Survive as long as you can.\"", "<Title-Survival>");
		Has(shots[0], "<Mode-Assault-Selected>");
	}

	[Fact]
	public void AssaultStartLoadsTheCampaignsFirstStage() {
		string output = Menu(Assault + "shot; click Button-Start; frames 90; get - Mode.currentGameMode; get AssaultCampaign Campaign.currentStage",
			prefs: "CharacterIdx\t2\nDifficulty\t0\n");
		Has(HostRun.Shots(output)[0], "\"SOLDIER\"", "\"Easy\"");
		Has(output, "== scene Suburbs ==", "Mode.currentGameMode = Assault", "Campaign.currentStage = 0");
	}

	[Fact]
	public void SurvivalSettingsShowTheChoicesAndStartLoadsTheSavedMap() {
		// Turning normals off changes the second shot's spawn summary to the four other types.
		string output = Menu(Survival + "shot; click Icon-Spawns; click SPAWN NORMALS; click Button-Ok; shot; click Button-Start; frames 90",
			prefs: "MapIdx\t3\nMap\tMall\nDifficulty\t2\n");
		// The seeded map and Difficulty 2 appear as MALL and Hard, with spawns still All before
		// any toggle.
		Has(HostRun.Shots(output)[0], "\"MALE\"", "\"MALL\"", "\"Hard\"", "\"All\"");
		Has(HostRun.Shots(output)[1], "\"L, Bl, S, Br\"");
		Has(output, "== scene Mall ==");
	}

	[Fact]
	public void CharacterIsSavedAndShownAndAllSpawnsOffUnlocksBlocky() {
		string dir = HostRun.NewDataDir();
		// All five spawn types are turned off before choosing a character, which sets
		// BlockyUnlocked; the character list is then dragged 100 pixels left before the shot.
		string[] shots = HostRun.Shots(Menu(Survival + "click Icon-Spawns; click SPAWN NORMALS; click SPAWN LUNGERS; click SPAWN SPEWERS; "
			+ "click SPAWN BLOATERS; click SPAWN BRUTES; click Button-Ok; click Char-Male; frames 30; drag 400 269 300 269; shot; click Char-BlockyFemale; "
			+ "click Char-BlockyFemale; shot; click Button-Back; click Mode-Assault; click Button-Ok; shot", dir));
		Has(shots[0], "<Char-BlockyMale>", "<Char-Male-Selected> [button] (100,");
		Has(shots[1], "\"BLOCKYFEMALE\"");
		Has(shots[2], "<Title-Assault>", "\"BLOCKYFEMALE\"");
		// The saved index 4 and the name BlockyFemale come from the double-tapped character, and
		// still show on the assault screen after Back.
		Assert.Equal(new[] { "1", "4", "BlockyFemale" }, Prefs(dir, "BlockyUnlocked", "CharacterIdx", "Character"));
	}

	[Fact]
	public void MapIsSavedAndShownOnSurvivalScreen() {
		string dir = HostRun.NewDataDir();
		// The map is only saved when Farm is chosen and Ok is tapped, after the drag.
		string[] shots = HostRun.Shots(Menu(Survival + "click Map-Suburbs; frames 30; drag 400 278 300 278; shot; click Map-Farm; click Button-Ok; shot", dir));
		// A drag on the list's lowest rows, drawn lower by the upper area's offset, moves the list.
		Has(shots[0], "<Map-Suburbs-Selected> [button] (100,");
		Has(shots[1], "\"FARM\"");
		// Farm is saved as index 2 along with its name.
		Assert.Equal(new[] { "2", "Farm" }, Prefs(dir, "MapIdx", "Map"));
	}

	[Fact]
	public void DifficultyIsSavedAndShownOnSettingsScreens() {
		string dir = HostRun.NewDataDir();
		// Hard chosen on the assault screen also shows on the survival screen because both read
		// the same saved key.
		string[] shots = HostRun.Shots(Menu(Assault + "click Diff-Normal; click Diff-Hard; click Button-Ok; shot; click Button-Back; "
			+ "click Mode-Survival; click Button-Ok; shot", dir));
		Has(shots[0], "<Title-Assault>", "\"Hard\"");
		Has(shots[1], "<Title-Survival>", "\"Hard\"");
		Assert.Equal("2", HostRun.Pref(dir, "Difficulty"));
	}

	[Fact]
	public void EachSpawnToggleSavesItsKeyAtOnce() {
		string dir = HostRun.NewDataDir();
		// No Ok is tapped, so the keys must be written at toggle time; brutes are toggled twice
		// and end on 1.
		Menu(Survival + "click Icon-Spawns; click SPAWN NORMALS; click SPAWN LUNGERS; click SPAWN SPEWERS; click SPAWN BLOATERS; "
			+ "click SPAWN BRUTES; click SPAWN BRUTES", dir);
		Assert.Equal(new[] { "0", "0", "0", "0", "1" }, Prefs(dir, "SpawnNormals", "SpawnLungers", "SpawnSpewers", "SpawnBloaters", "SpawnBrutes"));
	}

	[Fact]
	public void OptionsAreSavedMusicStopsAndFadesBackDropdownPicksScheme() {
		string dir = HostRun.NewDataDir(), music = "get GameData/MusicControl AudioSource.";
		// MUSIC is tapped off, then on again, and the volume is sampled after 5 and then after 15
		// more frames.
		string output = Menu("click Button-Options; click AUTO SWITCH WEAPON; click MUSIC; " + music + "isPlaying; click MUSIC; frames 5; "
			+ music + "volume; frames 15; " + music + "volume; " + music + "isPlaying; click SOUNDS; click TAUNTS; "
			+ "click Tap anywhere to shoot; shot; click Stick to shoot Relative; click Button-Ok", dir);
		Assert.Equal(new[] { "False", "True" }, Got(output, "GameData/MusicControl AudioSource.isPlaying"));
		// The stopped clip fades out (slow start: half way it is still loud) before playing again at full volume.
		float[] volume = Got(output, "GameData/MusicControl AudioSource.volume").Select(F).ToArray();
		// Five frames into the fade the volume has only dropped a little, hence the range 0.6 to
		// 0.95.
		Assert.InRange(volume[0], 0.6f, 0.95f);
		Assert.Equal(1f, volume[1]);
		Has(HostRun.Shots(output)[0], "Relative\" [DropdownOption]");
		// Each toggle flipped once from its default; ControlScheme 2 is the Relative dropdown
		// choice.
		Assert.Equal(new[] { "0", "0", "0", "1", "2" }, Prefs(dir, "Auto-switch", "Sounds", "Taunts", "Music", "ControlScheme"));

		// Music turned off before a round and on again in its pause menu plays the round's music.
		output = Menu("click Button-Options; shot; click MUSIC; click Button-Ok; " + Survival + "click Button-Start; frames 200; audio; tap 240 24; "
			+ "click Button-Options; click MUSIC; click Button-Ok; frames 30; audio", dir);
		// The second run reuses the directory, so the options screen shows the first run's saved
		// choices: auto-switch and sounds off, music on.
		Has(HostRun.Shots(output)[0], "WEAPON\" [toggle] (225,65 200x30) off", "SOUNDS\" [toggle] (225,185 200x30) off",
			"MUSIC\" [toggle] (225,155 200x30) on", "\"Stick to shoot Relative\" [Dropdown]");
		// Either combat track, 1 or 2, may be the one that plays.
		Assert.Matches("Play Combat[12] on MusicControl", output);
	}

	[Fact]
	public void MusicFadesIntoCombatAndButtonSoundsPlayOnlyWhileSoundsOn() {
		string script = "audio; click Button-Options; click TAUNTS; audio; click SOUNDS; click TAUNTS; click Button-Ok; " + Survival + "click Button-Start; audio; ";
		// Forty samples 5 frames apart cover the first 200 frames of the round.
		for(int i = 0; i < 40; i++)
			script += "frames 5; get GameData/MusicControl AudioSource.volume; ";
		string output = Menu(script + "audio");
		// The scene marker splits the log into menu audio (parts[0]) and round audio (parts[1]).
		string[] parts = output.Split("== scene Suburbs ==");
		Has(parts[0], "Play MainMenu on MusicControl volume 1", "PlayOneShot Button on SoundControl");
		// After the toggle sound that SOUNDS off follows, no further one-shot may play before the
		// next toggle sound or the end of the menu log.
		Assert.DoesNotContain("PlayOneShot", parts[0].Split("PlayOneShot Toggle")[1]);
		// At least one sample strictly between 0 and 1 proves the music faded rather than
		// switching at once.
		Assert.Contains(Got(output, "GameData/MusicControl AudioSource.volume").Select(F), v => v > 0 && v < 1);
		Assert.Matches("Play Combat[12] on MusicControl volume 1", parts[1]);
	}

	[Fact]
	public void HelpArrowsStepThroughThePagesWrappingRound() {
		// Left from page 1 wraps to page 4; two Rights then go 4 to 1 to 2.
		Screens(HostRun.Shots(Menu("click Button-Help; shot; click Help-Left; shot; click Help-Right; click Help-Right; shot; click Button-Back; shot")),
			"<Page1>", "<Page4>", "<Page2>", "[Button-Play]");
	}

	[Fact]
	public void CreditsScrollUpAndFollowADrag() {
		string[] shots = HostRun.Shots(Menu("click Button-Credits; shot; frames 30; shot; drag 240 100 240 200; shot; click Button-Back; shot; "
			+ "set ScrollingGuiCredits ScrollingGuiCredits.direction Down; set ScrollingGuiCredits ScrollingGuiCredits.speed 3000; click Button-Credits; frames 40; shot"));
		float TitleY(string shot) { return F(Regex.Match(shot, @"<Title-MainMenu> \(112,([-\d.]+)").Groups[1].Value); }
		float[] y = shots.Take(3).Select(TitleY).ToArray();
		// Thirty frames of upward scroll move the title about 30 units.
		Assert.InRange(y[0] - y[1], 29f, 31f);
		// A downward drag of 100 pixels moves the title by 90 to 100.
		Assert.InRange(y[2] - y[1], 90f, 100f);
		Has(shots[3], "[Button-Play]");
		// Scrolling down, the credits wrap back above the view.
		Assert.InRange(TitleY(shots[4]), -1400f, 320f);
	}

	[Fact]
	public void MenuDecorationDoesItsWork() {
		string[] expect = { "Bystander Animation.wrapMode = Loop", "Scenery/Fence MeshRenderer.enabled = False", "FramerateDisplay GUIText.text = 30.00 FPS",
			"- Screen.orientation = LandscapeRight", "- Screen.showCursor = False" };
		// Each expected "target = value" line becomes a get of its left side.
		string output = Menu("get RoamingZombie1 Transform.position; frames 300; get RoamingZombie1 Transform.position; get RoamingZombie1 ZombieRoam.newDestination; "
			+ "get RoamZombieFemale(Clone) ZombieRoam.roamArea; get RoamZombieJerix(Clone) ZombieRoam.roamArea; get ZBoy(Clone) Transform.position; "
			+ "get BBoy(Clone) Transform.position; orient LandscapeRight; tap 100 200; shot; " + string.Concat(expect.Select(e => "get " + e.Split(" = ")[0] + "; ")));
		string[] at = Got(output, "RoamingZombie1 Transform.position");
		Assert.NotEqual(at[0], at[1]);
		float[] dest = Regex.Matches(Got(output, "RoamingZombie1 ZombieRoam.newDestination")[0], @"-?[\d.]+").Select(m => F(m.Value)).ToArray();
		// Limits of 6 on x and 4 on z bound a 12 by 8 area centred on the origin.
		Assert.True(Math.Abs(dest[0]) <= 6 && Math.Abs(dest[2]) <= 4, "destination outside the 12 x 8 roam area");
		Assert.Matches(@"RoamZombie\w+\(Clone\) ZombieRoam.roamArea = RoamArea", output);
		// Exactly one of the Boy clones stands at (5, 0, 4).
		Assert.Single(Regex.Matches(output, @"Boy\(Clone\) Transform.position = \(5.0, 0.0, 4.0\)"));
		// The tap at 100,200 draws the 32 by 32 cursor at 88,188, offset 12 up and left.
		Has(output, expect.Append("DrawTexture <Cursor> (88,188 32x32)").ToArray());
	}
}
