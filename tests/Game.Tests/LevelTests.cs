using System.Text.RegularExpressions;

namespace Game.Tests;

// Level jobs through the host: survival spawning, zombies, specials, assault, pause, easter egg, test bed, cameras.
public class LevelTests {
	const string Menu = "frames 150\nclick Button-Play\n";
	const string Survival = Menu + "click Mode-Survival\nclick Button-Ok\n";
	const string Assault = Menu + "click Mode-Assault\nclick Button-Ok\nclick Diff-Normal\nclick Diff-Easy\nclick Button-Ok\nclick Button-Start\n";
	const string TestBed = "frames 150\ntap 50 50\n";
	const string Pause = "tap 240 24\n";
	const string SpawnerSurvival = "GameData/SpawnSystemSurvival SpawnSystemSurvival.";
	const string SpawnerAssault = "GameData/SpawnSystemAssault SpawnSystemAssault.";

	// Holds the fire touch and turns it round the player (screen centre), a while at each of 24 directions,
	// two rings, so the zombies standing round the player are aimed at in turn.
	static string Sweep(int steps) {
		string s = "touch down 300 165\n";
		for(int i = 0; i < steps; i++) {
			double a = i * Math.PI / 12, r = i / 24 % 2 == 0 ? 35 : 55;
			s += $"touch move {(int)(240 + r * Math.Cos(a))} {(int)(165 - r * Math.Sin(a))}\nframes 8\n";
		}
		return s + "touch up 240 100\nframes 100\n";
	}

	// The values printed by each "get PATH member" (or counts by "find TEXT"), in order.
	static List<string> Got(string output, string what) { return HostRun.Values(output, what.Replace('_', ' ')); }

	static List<int> Ints(string output, string what) { return Got(output, what).Select(int.Parse).ToList(); }

	// The table holds no normals, so every pick after the delay is a special: the table is shuffled with an unseeded
	// System.Random, and with normals in it a run could pick none.
	[Fact]
	public void SurvivalSpawnsNormalsFirstThenTheTableUnderTheLimit() {
		const string specials = "find Lunger\nfind Spewer\nfind Bloater\nfind Brute\n";
		string output = HostRun.Run($"frames 150\nset {SpawnerSurvival}normalZombieRarity 0\n" + Survival + "click Diff-Normal\nclick Diff-Easy\nclick Button-Ok\n"
			+ $"click Button-Start\nframes 230\nfind Normal\n{specials}get {SpawnerSurvival}spawnRate\n" + Sweep(120) + specials
			+ $"get {SpawnerSurvival}spawnRate\n"
			+ $"get {SpawnerSurvival}numberZombiesAlive\nget {SpawnerSurvival}numberZombieCorpses\nget {SpawnerSurvival}zombieLimit");
		// GameData's projectile infos "Spewer" and "Bloater" are found too.
		List<int> found = new[] { 0, 1 }.Select(i => new[] { "Lunger", "Spewer", "Bloater", "Brute" }.Sum(n => Ints(output, "find " + n)[i])).ToList();
		Assert.True(Ints(output, "find Normal")[0] > 0);
		Assert.True(found[0] == 2 && found[1] > 2);
		List<int> rate = Ints(output, $"get {SpawnerSurvival}spawnRate");
		Assert.True(rate[1] > rate[0]);
		Assert.True(Ints(output, $"get {SpawnerSurvival}numberZombiesAlive")[0] + Ints(output, $"get {SpawnerSurvival}numberZombieCorpses")[0]
			<= Ints(output, $"get {SpawnerSurvival}zombieLimit")[0]);
	}

	// Mall spawns both at its spawn areas and at the screen edge; the limit climbs from its start count (15) to the
	// middle count (25) after hard's pause and transition, while the game is paused.
	[Fact]
	public void MallSpawnsWithBothOptionsOnAndTheZombieLimitRises() {
		string output = HostRun.Run(Survival + "click Map-Suburbs\nclick Map-Mall\nclick Button-Ok\nclick Diff-Normal\nclick Diff-Hard\nclick Button-Ok\n"
			+ $"click Button-Start\nframes 450\nfind Normal\n{Pause}frames 600\nget {SpawnerSurvival}maxZombieCount\nget {SpawnerSurvival}zombieLimit");
		Assert.Contains("== scene Mall ==", output);
		Assert.True(Ints(output, "find Normal")[0] > 0);
		Assert.Equal(25, Ints(output, $"get {SpawnerSurvival}maxZombieCount")[0]);
		Assert.True(Ints(output, $"get {SpawnerSurvival}zombieLimit")[0] > 15);
	}

	// Assault's normals come from the pool: killed ones are parked and spawned again in the next wave.
	[Fact]
	public void ZombiesCloseInAttackDieAndGoBackToThePool() {
		string output = HostRun.Run(Assault + "frames 230\nfind Normal\nframes 150\nfind Normal\nget Male(Clone) Player.HP\n" + Sweep(80)
			+ $"get Male(Clone) Player.currentResult.killCount\nget {SpawnerAssault}numberZombieCorpses\nget {SpawnerAssault}normalZombieCache.Count\nfind Normal Zombie Cached 1");
		List<float> distances = Regex.Matches(output, @"^  Normal Zombie Cached 1 \((\S+), \S+, (\S+)\)$", RegexOptions.Multiline)
			.Select(m => MathF.Sqrt(MathF.Pow(float.Parse(m.Groups[1].Value), 2) + MathF.Pow(float.Parse(m.Groups[2].Value), 2))).ToList();
		Assert.True(distances[1] < distances[0] && distances[1] < 3);
		Assert.True(Ints(output, "get Male(Clone) Player.HP")[0] < 100);
		Assert.True(Ints(output, "get Male(Clone) Player.currentResult.killCount")[0] >= 2);
		Assert.Equal(3, distances.Count);
		Assert.Equal(0, Ints(output, $"get {SpawnerAssault}numberZombieCorpses")[0]);
		Assert.Equal(2, Ints(output, $"get {SpawnerAssault}normalZombieCache.Count")[0]);
	}

	[Fact]
	public void SpecialZombiesSwingExplodeAndSpit() {
		string output = HostRun.Run(TestBed + "frames 130\nget Bloater(Clone) Bloater.explosionTriggered\nget Brute(Clone) Brute.currentAttack.animationName\n"
			+ "get Male(Clone) Player.HP\nframes 90\nfind Bloater(Clone)");
		Assert.Equal("True", Got(output, "get Bloater(Clone) Bloater.explosionTriggered")[0]);
		Assert.Matches("Attack[12]", Got(output, "get Brute(Clone) Brute.currentAttack.animationName")[0]);
		Assert.True(Ints(output, "get Male(Clone) Player.HP")[0] < 100);
		Assert.Equal(0, Ints(output, "find Bloater(Clone)")[0]);
		// The explosions log their end: the bloater's, and the spewer's projectiles' where they landed.
		Assert.Contains("BloaterExplosion(Clone): current lifetime", output);
		Assert.Contains("SpewerSplash(Clone): current lifetime", output);
		// Without animation, a spewer ends its burst and spits again.
		string still = HostRun.Run(TestBed + "set Spewer(Clone) Spewer.enableAnimation False\nframes 200");
		Assert.True(Regex.Matches(still, @"SpewerSplash\(Clone\): current lifetime").Count >= 2);
	}

	// The host's campaign: Suburbs, Farm, Mall, two small waves each (groups of normals, lungers, a bloater).
	[Fact]
	public void AssaultWavesStagesAndCampaignWin() {
		string stage = Sweep(200) + $"get AssaultCampaign Campaign.currentStage\nget {SpawnerAssault}currentWaveIndex\nshot\n";
		string dir = HostRun.NewDataDir();
		string output = HostRun.Run(Assault + "frames 200\n" + stage + "click Button-NextArea\nframes 250\n" + stage + "click Button-NextArea\nframes 250\n" + stage
			+ "click Button-SubmitScore\nframes 10\n", dir);
		Assert.Equal(new[] { 0, 1, 2 }, Ints(output, "get AssaultCampaign Campaign.currentStage"));
		Assert.Equal(new[] { 1, 1, 1 }, Ints(output, $"get {SpawnerAssault}currentWaveIndex"));
		string[] screens = output.Split("-- screen at");
		Assert.Contains("<Title-AreaCleared>", screens[1]);
		Assert.Contains("<Title-CampaignComplete>", screens[3]);
		Assert.Contains("[Button-SubmitScore]", screens[3]);
		Assert.Contains("[Button-Quit]", screens[3]);
		// A won campaign submits its time too, not only its score.
		Assert.Equal(2, File.ReadAllLines(Path.Combine(dir, "TopScoreAssaultTimeEasy.txt")).Length);
	}

	// The pause button is a GuiButton on the HUD sending TogglePauseGame to InGameMenuGui.
	[Fact]
	public void PauseMenuPausesShowsItsScreensAndExits() {
		string paused = "get PauseControl PauseControl.isPaused\n";
		string output = HostRun.Run(Survival + $"click Button-Start\nframes 250\n{Pause}{paused}shot\nfind MovementJoystick\nfind Normal\nget {SpawnerSurvival}numberZombiesAlive\n"
			+ $"frames 60\nfind Normal\nget {SpawnerSurvival}numberZombiesAlive\nclick Button-Options\nshot\nclick Button-Ok\nclick Button-Help\nshot\nclick Button-Back\nshot\n"
			+ $"{Pause}{paused}find MovementJoystick\nkey p\n{paused}click Button-ExitToMainMenu\nframes 150\nshot");
		Assert.Equal(new[] { "True", "False", "True" }, Got(output, "get PauseControl PauseControl.isPaused"));
		string[] screens = output.Split("-- screen at");
		foreach(string shown in new[] { "\"Survival Mode\"", "\"Normal\"", "[Button-Options]", "[Button-Help]", "[Button-ExitToMainMenu]" })
			Assert.Contains(shown, screens[1]);
		Assert.DoesNotContain("<HealthBg>", screens[1]);
		Assert.Equal(new[] { 0, 1 }, Ints(output, "find MovementJoystick"));
		List<string> zombies = Regex.Matches(output, @"find Normal = \d+\n(  .*\n)*").Select(m => m.Value).ToList();
		Assert.Equal(zombies[0], zombies[1]);
		Assert.Single(Ints(output, $"get {SpawnerSurvival}numberZombiesAlive").Distinct());
		Assert.Contains("<Title-Options>", screens[2]);
		Assert.Contains("<Page1>", screens[3]);
		Assert.Contains("[Button-ExitToMainMenu]", screens[4]);
		Assert.Contains("== scene 3-MainMenu ==", output.Substring(output.LastIndexOf("== scene Suburbs ==")));
		Assert.Contains("[Button-Play]", screens[5]);
		// A map without a help screen leaves the help button out.
		string noHelp = HostRun.Run("set HelpScreen GameObject.active False\nframes 60\n" + Pause + "shot", scene: "Suburbs");
		Assert.Contains("[Button-Options]", noHelp);
		Assert.DoesNotContain("[Button-Help]", noHelp);
	}

	[Fact]
	public void EveryEnemyOffBringsTheBreakdancer() {
		string dance = "get ZBoy(Clone) Breakdancer.currentDance\n";
		string output = HostRun.Run(Survival + "click Icon-Spawns\nclick SPAWN NORMALS\nclick SPAWN LUNGERS\nclick SPAWN SPEWERS\nclick SPAWN BLOATERS\n"
			+ "click SPAWN BRUTES\nclick Button-Ok\nclick Button-Start\nframes 250\nget GameData/MusicControl MusicControl.music\n" + dance
			+ $"touch down 300 100\nframes 30\nfind Bullet\ntouch up 300 100\nframes 60\n{dance}frames 90\n{dance}frames 90\n{dance}find Normal\nfind Boy\n"
			+ $"{Pause}click Button-ExitToMainMenu\n{Assault}frames 230\ntouch down 240 300\nframes 30\nfind Bullet\ntouch up 240 300\n{Pause}shot");
		Assert.StartsWith("Breakdance", Got(output, "get GameData/MusicControl MusicControl.music")[0]);
		Assert.Equal(new[] { "Freeze", "Headspin", "Freeze", "Windmill" }, Got(output, "get ZBoy(Clone) Breakdancer.currentDance"));
		Assert.Equal(new[] { 0, 0, 1 }, new[] { Ints(output, "find Bullet")[0], Ints(output, "find Normal")[0], Ints(output, "find Boy")[0] });
		// The easter egg stays in Survival: Assault afterwards shoots and names its mode.
		Assert.True(Ints(output, "find Bullet")[1] > 0);
		Assert.Contains("\"Assault Mode\"", HostRun.Shots(output)[0]);
	}

	[Fact]
	public void TestBedSpawnsItsZombiesAroundThePlayer() {
		string output = HostRun.Run(TestBed + "find Normal\nfind Bloater(Clone)\nfind Spewer(Clone)\nfind Brute(Clone)\nfind Pelvis\nget Male(Clone) Player.enabled");
		// No loading screen is showing, so the player starts at once.
		Assert.Equal("True", Got(output, "get Male(Clone) Player.enabled")[0]);
		Assert.Equal(new[] { 5, 1, 1, 1, 0 }, new[] { "Normal", "Bloater(Clone)", "Spewer(Clone)", "Brute(Clone)", "Pelvis" }.Select(n => Ints(output, "find " + n)[0]));
		Assert.All(Regex.Matches(output, @"^  \S+\(Clone\) \((\S+), \S+, (\S+)\)$", RegexOptions.Multiline),
			m => Assert.True(Math.Abs(float.Parse(m.Groups[1].Value)) <= 10 && Math.Abs(float.Parse(m.Groups[2].Value)) <= 10));
	}

	[Fact]
	public void CamerasFollowTurnTiltZoomAndMove() {
		string output = HostRun.Run(TestBed + "frames 3\ntouch down 80 240\ntouch move 140 240\nframes 20\nget Male(Clone) Transform.position\nget Main_Camera Transform.position\n"
			+ "frames 60\nget Male(Clone) Transform.position\nget Main_Camera Transform.position\ntouch up 140 240\n"
			+ "axis Horizontal 1\nframes 30\naxis Horizontal 0\naxis CamRot 1\naxis Mouse_X 0.5\nframes 2\naxis Mouse_X 0\naxis Mouse_Y 0.1\nframes 2\naxis CamRot 0\n"
			+ "axis Mouse_ScrollWheel 0.2\nframes 1\naxis Mouse_ScrollWheel 0\nget DebugCamera Transform.position\nget DebugCamera/Tilt Transform.eulerAngles\nget DebugCamera/Tilt/Zoom Transform.localPosition");
		List<float> player = Got(output, "get Male(Clone) Transform.position").Select(p => float.Parse(p.Trim('(').Split(',')[0])).ToList();
		List<float> cam = Got(output, "get Main Camera Transform.position").Select(p => float.Parse(p.Trim('(').Split(',')[0])).ToList();
		Assert.True(player[0] > 1 && Math.Abs(cam[0] - player[0]) < 0.5f);
		Assert.True(player[1] > 10 && cam[1] < 7);
		Assert.Equal("(30.0, 10.0, 0.0)", Got(output, "get DebugCamera Transform.position")[0]);
		Assert.Equal("(25.0, 100.0, 0.0)", Got(output, "get DebugCamera/Tilt Transform.eulerAngles")[0]);
		Assert.Equal("(0.0, 0.0, -15.0)", Got(output, "get DebugCamera/Tilt/Zoom Transform.localPosition")[0]);
	}
}
