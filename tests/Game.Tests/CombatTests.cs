/*
 * Drives the host through scripted touches, keys and frames, mostly in the Test scene, and checks
 * the values it prints back. Run gives each test a fresh data directory holding a PlayerPrefs.txt.
 * It then hands the script to HostRun.Run. Get and X pick one "get" result out of the printed log,
 * in script order. Drops and KillTwoAndPickUp are script fragments that tests prepend, so the same
 * two kills and pickup happen before each test's own steps.
 */
namespace Game.Tests;

// The player's combat jobs in the Test map, run through the host as a user would (touches, keys). Spawns are normals
// only and the map's DropItems table holds one item: both tables are shuffled with an unseeded System.Random, so
// only then do the runs repeat.
public class CombatTests {
	/// <summary>
	/// Every player "get" line is printed under this path and component prefix, so Get(o, P +
	/// member) matches it.
	/// </summary>
	const string P = "Male(Clone) Player.";
	/// <summary>
	/// PlayerPrefs.txt lines, each a key and a value split by a tab (the shape HostRun.Pref reads);
	/// tests append keys such as Difficulty or ControlScheme.
	/// </summary>
	const string Normals = "SpawnLungers\t0\nSpawnBloaters\t0\nSpawnSpewers\t0\nSpawnBrutes\t0\n";
	// Holding a touch below the player fires at the first two zombies coming up from the bottom edge; the first
	// drops an item at (0.4, -9.2), and the movement stick walks the player down onto it.
	const string KillTwoAndPickUp = "frames 30\ntouch down 240 300\nframes 70\ntouch up 240 300\n" +
		"touch down 80 240\ntouch move 82 290\nframes 45\ntouch up 82 290\nframes 20\n";

	/// <summary>
	/// A new temporary directory per run keeps prefs and saved files from leaking between tests;
	/// passing a null scene adds no scene argument, so the host boots from its start.
	/// </summary>
	static string Run(string script, string prefs = Normals, string scene = "Test") {
		string dir = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
		return HostRun.Run(script, dir, scene);
	}

	/// <summary>
	/// Emits a "set" line turning off every drop item except the one given, which keeps the map's
	/// own flag; Drops("Medikit") gives eight lines, and an unknown name turns all nine off.
	/// </summary>
	static string Drops(string item) {
		string set = "";
		foreach(string i in new[] { "Revolver", "PumpShotgun", "MP5SubmachineGun", "M4AssaultRifle", "AK47AssaultRifle", "Frag", "Molotov", "Landmine", "Medikit" })
			if(i != item)
				set += "set DropItems DropItems.spawn" + i + " False\n";
		return set;
	}

	// The value printed by the n-th "get" of that path and member (counted from 0; -1: the last).
	static string Get(string output, string what, int n = -1) {
		// HostRun.Values returns the text after "get WHAT = " for each matching line, in the order
		// the script asked.
		List<string> found = HostRun.Values(output, "get " + what);
		// With no match, n = -1 gives index -1 and the list throws, so a value that was never
		// printed fails the test.
		return found[n < 0 ? found.Count - 1 : n];
	}

	static float X(string output, string what, int n = -1) {
		// "(5.9, 0.0, -3.1)" loses its "(" and splits on commas to give 5.9; the invariant culture
		// keeps the "." parsing on any machine locale.
		return float.Parse(Get(output, what, n).Trim('(').Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void LevelStartsFromTheMenuAndShowsTheHud() {
		// The null scene starts at the main menu, which the clicks walk through into Survival; the
		// first shot is taken before Start and the second after the level is running.
		string o = Run("frames 150\nclick Button-Play\nframes 30\nclick Mode-Survival\nframes 5\nclick Button-Ok\nframes 30\nshot\n" +
			"click Button-Start\nframes 35\nget Male(Clone) Player.enabled\nframes 200\nget Male(Clone) Player.enabled\n" +
			"get GameData/CrossHair CrossHair.show\nget GameData/CombatData/Grenades/Frag ProjectileInfo.usedDamageToPlayer\n" +
			"get GameData/SpawnSystemSurvival SpawnSystemSurvival.numberZombiesAlive\nget GameData/MusicControl AudioSource.isPlaying\nshot",
			Normals + "Difficulty\t2\n", null);
		// With no map saved, the map shown (the first) is the one played.
		Assert.Contains("\"SUBURBS\"", HostRun.Shots(o)[0]);
		Assert.Contains("== scene Suburbs ==", o);
		// The first read, 35 frames after Start, finds the player still disabled; the last, 200
		// frames later, finds him enabled.
		Assert.Equal("False", Get(o, P + "enabled", 0));
		Assert.Equal("True", Get(o, P + "enabled"));
		Assert.Equal("True", Get(o, "GameData/CrossHair CrossHair.show"));
		// 25 is the frag's damage to the player under the Difficulty 2 pref given below.
		Assert.Equal("25", Get(o, "GameData/CombatData/Grenades/Frag ProjectileInfo.usedDamageToPlayer"));
		Assert.True(int.Parse(Get(o, "GameData/SpawnSystemSurvival SpawnSystemSurvival.numberZombiesAlive")) > 0);
		Assert.Equal("True", Get(o, "GameData/MusicControl AudioSource.isPlaying"));
		// Only the last shot is checked, so the HUD text comes from the running level and not from
		// the menu.
		string hud = o.Substring(o.LastIndexOf("-- screen"));
		// Each entry is a drawn element with its screen position and size, or a label with its
		// text and style, as the shot prints them.
		foreach(string s in new[] { "<HealthBg> (35,7 178x15)", "<HealthFg>", "Label \"0\" [Text-Normal-Left]", "<Handgun> (364,5",
				"Label \"12\" [AmmoLabel]", "<Frag> (428,5", "Label \"3\" [AmmoLabel]", "<CrossHair-Center>" })
			Assert.Contains(s, hud);
	}

	[Fact]
	public void MovementJoystickMovesThePlayerWithinTheMapLimits() {
		// A touch at (80,240) dragged 50 px right works the movement stick for 30 frames and then
		// 200 more before release.
		string o = Run("frames 5\ntouch down 80 240\ntouch move 130 240\nframes 30\nget Male(Clone) Transform.position\n" +
			"get Main_Camera Transform.position\nget Male(Clone) Animation[MoveBackHandgun].enabled\nframes 200\n" +
			"get Male(Clone) Transform.position\ntouch up 130 240\nframes 2\nget MovementJoystick Joystick.position\n" +
			"get Male(Clone) Animation[IdleHandgun].enabled");
		Assert.InRange(X(o, "Male(Clone) Transform.position", 0), 5f, 7f);
		// The script's "Main_Camera" is matched here with a space; exact equality means the
		// camera's x tracks the player's exactly.
		Assert.Equal(X(o, "Male(Clone) Transform.position", 0), X(o, "Main Camera Transform.position"));
		Assert.Equal("True", Get(o, "Male(Clone) Animation[MoveBackHandgun].enabled"));
		// After 200 more frames of pushing, x sits near 32 instead of growing, so the player has
		// stopped at the map limit.
		Assert.InRange(X(o, "Male(Clone) Transform.position"), 31.5f, 32.5f);
		Assert.Equal("(0.0, 0.0)", Get(o, "MovementJoystick Joystick.position"));
		Assert.Equal("True", Get(o, "Male(Clone) Animation[IdleHandgun].enabled"));
	}

	/// <summary>
	/// Scheme 0 centres the 8 px crosshair on the touch point: (240,300) minus 4 gives (236,296);
	/// schemes 1 and 2 share one touch but place it differently.
	/// </summary>
	[Theory]
	[InlineData(0, 240, 300, "(236,296 8x8)")]
	[InlineData(1, 395, 265, "(236,236 8x8)")]
	[InlineData(2, 395, 265, "(236,316.96 8x8)")]
	public void AimAndShootInEachControlScheme(int scheme, int x, int y, string crosshair) {
		string o = Run($"frames 30\ntouch down {x} {y}\nframes 100\nshot\n" +
			"get Male(Clone) Player.currentResult.killCount\nget Male(Clone) Player.currentResult.killScore\n" +
			"get Male(Clone) Player.bulletsFired\nget Male(Clone) Player.bulletsThatHit\nget Male(Clone) Player.equippedWeapon.isReloading\n" +
			$"touch up {x} {y}", Normals + "ControlScheme\t" + scheme + "\n");
		Assert.Contains("DrawTexture <CrossHair-Center> " + crosshair, o);
		int kills = int.Parse(Get(o, P + "currentResult.killCount"));
		Assert.True(kills >= 1);
		// Each kill of a normal is worth 100 points.
		Assert.Equal((kills * 100).ToString(), Get(o, P + "currentResult.killScore"));
		// Holding fire for 100 frames empties the 12-round handgun clip, so it is reloading and
		// the ammo label reads 0.
		Assert.Equal("12", Get(o, P + "bulletsFired"));
		// Every kill takes at least three hits.
		Assert.True(int.Parse(Get(o, P + "bulletsThatHit")) >= kills * 3);
		Assert.Equal("True", Get(o, P + "equippedWeapon.isReloading"));
		Assert.Contains("Label \"0\" [AmmoLabel]", o);
	}

	[Fact]
	public void ReloadAndSwitchWeapons() {
		string e = "get Male(Clone) Player.equippedWeaponType\n";
		// After the shotgun pickup, keys 1, 3 and z and a drag on the HUD each switch weapon; the
		// taps at (240,300) fire, and the tap at (396,29) comes before the second shot.
		string o = Run(Drops("PumpShotgun") + KillTwoAndPickUp + e + "key 1\n" + e + "key 3\n" + e + "key z\n" + e + "frames 10\n" +
			"drag 410 29 360 29\nframes 10\n" + e + "tap 240 300\nframes 30\ntap 240 300\nframes 30\nshot\ntap 396 29\nframes 70\nshot\n" +
			"touch down 240 300\nframes 330\ntouch up 240 300\n" + e + "get Male(Clone) Player.cycleWeaponList.Count\n" +
			"tap 240 300\nframes 2\nkey r\nframes 40\nshot", Normals + "Difficulty\t0\n");
		// The six reads alternate, one per switch, starting from the shotgun just picked up.
		string[] equipped = { "PumpShotgun", "Handgun", "PumpShotgun", "Handgun", "PumpShotgun", "Handgun" };
		for(int i = 0; i < equipped.Length; i++)
			Assert.Equal(equipped[i], Get(o, P + "equippedWeaponType", i));
		// Splitting leaves the text before the first shot at index 0, so shots[1] is the first
		// shot.
		string[] shots = o.Split("-- screen");
		Assert.Contains("Label \"4 / 6\" [AmmoLabel]", shots[1]);
		Assert.Contains("Label \"6 / 4\" [AmmoLabel]", shots[2]);
		// After the long hold the cycle list holds one weapon, and after r the last shot shows a
		// label of 12, the handgun's full clip.
		Assert.Equal("1", Get(o, P + "cycleWeaponList.Count"));
		Assert.Contains("Label \"12\" [AmmoLabel]", shots[3]);
	}

	[Fact]
	public void GrenadesFlyExplodeAndSwitch() {
		// frag taps the grenade button at (452,29), then taps a target and waits 35 frames; it is
		// used three times.
		string n = "get Male(Clone) Player.currentResult.killCount\n", frag = "tap 452 29\nframes 3\ntap 330 300\nframes 35\n";
		// Key x picks the Molotov picked up, and the later x picks the frag.
		string o = Run(Drops("Molotov") + KillTwoAndPickUp + "key x\nget Male(Clone) Player.equippedGrenadeType\ntap 452 29\nframes 3\n" +
			"get Male(Clone) Animation[GrenadeReady].enabled\ntap 240 250\nframes 5\nget MolotovGrenade(Clone) Rigidbody.isKinematic\n" +
			"frames 30\nget MolotovFire(Clone) GameObject.active\n" + n + "frames 60\n" + n + "key x\n" + frag + frag + frag + "shot\n" + n, Normals + "Difficulty\t0\n");
		Assert.Equal("Molotov", Get(o, P + "equippedGrenadeType"));
		Assert.Equal("True", Get(o, "Male(Clone) Animation[GrenadeReady].enabled"));
		// Five frames after the throw the Molotov's body is kinematic.
		Assert.Equal("True", Get(o, "MolotovGrenade(Clone) Rigidbody.isKinematic"));
		Assert.Equal("True", Get(o, "MolotovFire(Clone) GameObject.active"));
		// The three kill counts come from after the fire, 60 frames later and after the frags;
		// each must rise.
		int[] kills = new[] { 0, 1, 2 }.Select(i => int.Parse(Get(o, P + "currentResult.killCount", i))).ToArray();
		Assert.True(kills[1] > kills[0] && kills[2] > kills[1]);
		string hud = o.Substring(o.LastIndexOf("-- screen"));
		// Three frags use up the frag's 3 rounds, so the HUD drops it and shows the Molotov with 1
		// left.
		Assert.Contains("Label \"Molotov\" [WeaponLabel] (428,55", hud);
		Assert.Contains("Label \"1\" [AmmoLabel] (430,41", hud);
		Assert.DoesNotContain("Frag", hud);
	}

	[Fact]
	public void LandmineArmsOnTheGroundAndExplodesWhenZombiesStepOnIt() {
		// The stick dragged 50 px up moves the player before the mine is dropped, and again
		// afterwards.
		string o = Run(Drops("Landmine") + KillTwoAndPickUp + "key x\ntouch down 80 240\ntouch move 80 190\nframes 20\ntouch up 80 190\n" +
			"tap 452 29\nframes 3\nget Male(Clone) Animation[LandmineReady].enabled\ntap 240 300\nframes 25\n" +
			"get Landmine(Clone)/Trigger LandmineObject.isDropped\nget Male(Clone) Player.grenadeAmmo[Landmine]\n" +
			"get Male(Clone) Player.currentResult.killCount\ntouch down 80 240\ntouch move 80 190\nframes 30\ntouch up 80 190\nframes 60\n" +
			"get Landmine(Clone) GameObject.active\nget LandmineExplosion(Clone) GameObject.active\nget Male(Clone) Player.currentResult.killCount");
		Assert.Contains("landmine dropped on ground", o);
		Assert.Equal("True", Get(o, "Male(Clone) Animation[LandmineReady].enabled"));
		Assert.Equal("True", Get(o, "Landmine(Clone)/Trigger LandmineObject.isDropped"));
		// One landmine is left after dropping one.
		Assert.Equal("1", Get(o, P + "grenadeAmmo[Landmine]"));
		// A destroyed object reads as "null".
		Assert.Equal("null", Get(o, "Landmine(Clone) GameObject.active"));
		Assert.Equal("True", Get(o, "LandmineExplosion(Clone) GameObject.active"));
		// The final kill count is compared with the one read right after the drop.
		Assert.True(int.Parse(Get(o, P + "currentResult.killCount")) > int.Parse(Get(o, P + "currentResult.killCount", 0)));
	}

	[Fact]
	public void PickUpsHealAndShrinkAwayAndUnpickedOnesExpire() {
		// A frag thrown at the player's feet hurts him first.
		string o = Run(Drops("Medikit") + "frames 30\ntap 452 29\nframes 3\ntap 240 190\nframes 40\nget Male(Clone) Player.HP\n" + KillTwoAndPickUp +
			"get Male(Clone) Player.HP\nget Male(Clone) Player.currentResult.itemsPickedUp\nget MedikitDropItem(Clone) GameObject.active");
		// HP after the frag is lower than HP after the medikit pickup.
		Assert.True(int.Parse(Get(o, P + "HP", 0)) < int.Parse(Get(o, P + "HP")));
		Assert.Equal("1", Get(o, P + "currentResult.itemsPickedUp"));
		Assert.Equal("null", Get(o, "MedikitDropItem(Clone) GameObject.active"));
		// Here the player kills without walking, so the medikit stays on the ground and is watched
		// until it goes.
		o = Run(Drops("Medikit") + "frames 30\ntouch down 240 300\nframes 70\ntouch up 240 300\nget MedikitDropItem(Clone) GameObject.active\n" +
			"get MedikitDropItem(Clone) Transform.eulerAngles\nframes 30\nget MedikitDropItem(Clone) Transform.eulerAngles\nframes 270\nget MedikitDropItem(Clone) GameObject.active");
		Assert.Equal("True", Get(o, "MedikitDropItem(Clone) GameObject.active", 0));
		// Seen by the camera, the item turns 45 degrees a second.
		float[] turn = new[] { 0, 1 }.Select(i => float.Parse(Get(o, "MedikitDropItem(Clone) Transform.eulerAngles", i).Split(", ")[1],
			System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		// The 30 frames between the reads span one second, so the y angle moves by about 45.
		Assert.InRange(turn[1] - turn[0], 44f, 46f);
		// After 270 more frames the item has expired.
		Assert.Equal("null", Get(o, "MedikitDropItem(Clone) GameObject.active"));
	}

	[Theory]
	[InlineData("Button-Restart", "Title-Survival")]
	[InlineData("Button-Quit", "Button-Play")]
	public void DeathShowsTheResultsThenRestartOrQuit(string button, string next) {
		// No input is given, so the zombies kill the player within the 750 frames.
		string o = Run("frames 300\nget Male(Clone) Player.HP\nget Male(Clone) Player.visibleHP\nframes 450\nget Male(Clone) Player.HP\n" +
			"frames 100\nshot\nclick " + button + "\nframes 100\nshot");
		// visibleHP still lags above the real HP after 300 frames.
		Assert.True(int.Parse(Get(o, P + "visibleHP")) > int.Parse(Get(o, P + "HP", 0)));
		Assert.Equal("0", Get(o, P + "HP"));
		string[] shots = o.Split("-- screen");
		foreach(string s in new[] { "<Title-Lose>", "\"KILL COUNT: \"", "\"TIME PLAYED: \"", "\"TOTAL SCORE:\"", "[Button-Restart]", "[Button-Quit]" })
			Assert.Contains(s, shots[1]);
		// Both buttons pass through the main menu scene: Restart lands on the screen with
		// Title-Survival, Quit on the one with Button-Play.
		Assert.Contains("== scene 3-MainMenu ==", o);
		Assert.Contains(next, shots[2]);
	}

	// In assault, Restart replays the stage the player died in.
	[Fact]
	public void AssaultRestartReplaysTheSameStage() {
		// No prefs file is written, so the spawn tables are the defaults; 1800 idle frames end in
		// death.
		string o = HostRun.Run("frames 150\nclick Button-Play\nclick Mode-Assault\nclick Button-Ok\nclick Button-Start\nframes 1800\n" +
			"get Male(Clone) Player.HP\nclick Button-Restart\nframes 300\nget Male(Clone) Player.HP\nget AssaultCampaign Campaign.currentStage");
		Assert.Equal("0", Get(o, P + "HP", 0));
		// "== scene Suburbs ==" printed twice means the stage was loaded a second time.
		Assert.Equal(2, o.Split("== scene Suburbs ==").Length - 1);
		Assert.Equal("100", Get(o, P + "HP"));
		// The campaign is still at stage 0, with the player back at 100 HP.
		Assert.Equal("0", Get(o, "AssaultCampaign Campaign.currentStage"));
	}
}
