// The host's menu scenes (boot, splash, main menu) and the Resources the menus load.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers the boot, splash and main-menu scenes with Engine, and at registration time the
/// Resources those menus load: per-resolution GUI asset prefabs, loading-screen images and prefabs,
/// help pages, and music clips read off the GameData prefab's MusicControl. The scene builders run
/// later, when Engine loads a scene. Splash creates the objects that later scenes expect, such as
/// the GameData initializer, player results, mouse pointer, top scores and assault campaign.
/// MainMenu wires the menu screens to one another before adding MainMenuGui. The static Maps and
/// Characters tables are shared with MapScenes and Prefabs, which register one scene or prefab per
/// code, so a code added here gets its scene or prefab there.
/// </summary>
static class MenuScenes {
	/// <summary>
	/// Name of the first scene, whose only object carries a Loading component.
	/// </summary>
	public const string Boot = "0-Loading";
	// Every folder Game.Init can pick.
	public static readonly string[] Resolutions = { "480x320", "800x480", "980x600", "1024x600", "1024x768" };
	// Map codes of MapSelect's lists, in list order (lite, lite dark, full, full dark); each is a map scene.
	public static readonly string[][] Maps = { new[] { "Suburbs" }, new[] { "SuburbsNight" }, new[] { "Farm", "Mall" }, new[] { "FarmNight" } };
	// Character codes of CharacterSelect's lists (lite, full, blocky); each names Player/NoRagdoll/<code>.
	public static readonly string[][] Characters = { new[] { "Male", "Female" }, new[] { "Soldier" }, new[] { "BlockyMale", "BlockyFemale" } };
	/// <summary>
	/// Resource paths of the help images. Each is registered as a 480x320 texture, and both help
	/// contents lists share this one array.
	/// </summary>
	static readonly string[] HelpPages = { "Help/Page1", "Help/Page2", "Help/Page3", "Help/Page4" };
	/// <summary>
	/// Loading-screen messages. Each loading screen receives its own copy.
	/// </summary>
	static readonly string[] Tips = { "Tap a zombie to shoot it.", "Grenades clear crowds.", "Pick up the drops before they vanish.", "Brutes take many hits.", "" };
	/// <summary>
	/// The splash's automatic loading screen shows the first list at 256x128; every other loading
	/// screen shows the second at 480x320.
	/// </summary>
	static readonly string[] SplashImages = { "NorvovikLogo" }, MenuImages = { "LoadingZombies1", "LoadingZombies2" };

	/// <summary>
	/// Calling Prefabs.GameData here builds the GameData asset and its projectiles if nothing has
	/// yet, because the music clip names are read from its MusicControl.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene(Boot, () => B.Add<Loading>(B.Obj("Loading")));
		Engine.RegisterScene("1-NorvovikLogo", Splash);
		Engine.RegisterScene("3-MainMenu", MainMenu);
		// Each resolution gets one GUISkin named Skin<res>, shared by its two menu prefabs. For
		// example, "800x480" registers Gui/800x480/GlobalMenuAssets and
		// Gui/800x480/MainMenuAssets.
		foreach(string res in Resolutions) {
			GUISkin skin = new GUISkin();
			skin.name = "Skin" + res;
			B.Prefab("Gui/" + res + "/GlobalMenuAssets", () => GlobalAssets(skin));
			B.Prefab("Gui/" + res + "/MainMenuAssets", () => MainAssets(skin));
		}
		foreach(string n in SplashImages)
			LoadingImage(n, 256, 128);
		foreach(string n in MenuImages)
			LoadingImage(n, 480, 320);
		// Both registered loading screens wait to be started (auto false), so they show the menu
		// images rather than the splash ones.
		B.Prefab("Game/LoadingScreenFull", () => LoadingScreenObj("LoadingScreenFull", false));
		B.Prefab("Game/LoadingScreenFree", () => LoadingScreenObj("LoadingScreenFree", false));
		foreach(string p in HelpPages)
			Engine.RegisterResource(p, B.Tex(p.Substring(5), 480, 320));
		// Null name arrays are treated as empty and null or empty names are skipped, so only the
		// names that are set become Music/<name> clips of no length.
		foreach(MusicControl mc in Prefabs.GameData().GetComponentsInChildren(typeof(MusicControl))) {
			List<string> names = new List<string> { mc.mainMenuMusicName, mc.breakdanceMusicName };
			names.AddRange(mc.combatMusicName ?? new string[0]);
			names.AddRange(mc.combatMusicHiName ?? new string[0]);
			foreach(string n in names)
				if(!string.IsNullOrEmpty(n))
					Engine.RegisterResource("Music/" + n, B.Clip(n));
		}
	}

	/// <summary>
	/// Registers LoadingScreenImages/&lt;name&gt; as a prefab whose LoadingScreenImage holds a w×h
	/// texture and a 400x40 message rectangle at (40, 260).
	/// </summary>
	static void LoadingImage(string name, int w, int h) {
		B.Prefab("LoadingScreenImages/" + name, () => {
			GameObject go = B.Obj(name);
			B.Add<LoadingScreenImage>(go, i => { i.image = B.Tex(name, w, h); i.messageRect = new Rect(40, 260, 400, 40); });
			return go;
		});
	}

	// A loading screen that waits for StartSplash (the menu's and the maps'), or the splash's automatic one.
	static GameObject LoadingScreenObj(string name, bool auto) {
		GameObject go = B.Obj(name);
		// auto selects the image list and whether the camera is kept: true gives the splash images
		// and dontDeleteCam, false gives the menu images.
		B.Add<LoadingScreen>(go, l => {
			l.startAutomatically = auto;
			l.fadeSpeed = 1f;
			l.guiDepth = -100;
			l.imagePrefabNames = auto ? SplashImages : MenuImages;
			// Cloned so that each loading screen owns its messages array, while the image-name
			// arrays stay shared.
			l.messages = (string[])Tips.Clone();
			l.onFinishedCallbackFunctionName = "OnHideLoadingScreen";
			l.dontDeleteCam = auto;
		});
		return go;
	}

	/// <summary>
	/// The splash camera is itself the automatic loading screen, set to load 3-MainMenu. The other
	/// objects are created beside it, with the GameData initializer pointing at the GameData
	/// prefab.
	/// </summary>
	static void Splash() {
		GameObject cam = B.MainCamera(LoadingScreenObj("SplashCamera", true));
		cam.GetComponent<LoadingScreen>().levelToLoad = "3-MainMenu";
		B.Add<GameDataInitializer>(B.Obj("GameDataInitializer"), i => i.gameData = Prefabs.GameData());
		B.Add<PlayerResults>(B.Obj("PlayerResults"));
		B.Add<MousePointer>(B.Obj("MousePointer"), p => p.cursorImage = B.Tex("Cursor", 32, 32));
		AddTopScores();
		// G and W are shorthands: G(EnemyType.Normal, 2) is one group of two normal zombies, and W
		// wraps groups into a wave. Each stage below has two waves; Suburbs, for example, is two
		// normals, then one normal and one lunger.
		Func<EnemyType, int, EnemyGroup> G = (t, n) => new EnemyGroup { enemyType = t, quantity = n };
		Func<EnemyGroup[], Wave> W = g => new Wave { enemyGroup = g };
		B.Add<Campaign>(B.Obj("AssaultCampaign"), c => c.stage = new[] {
			new Stage { map = "Suburbs", wave = new[] { W(new[] { G(EnemyType.Normal, 2) }), W(new[] { G(EnemyType.Normal, 1), G(EnemyType.Lunger, 1) }) } },
			new Stage { map = "Farm", wave = new[] { W(new[] { G(EnemyType.Normal, 2) }), W(new[] { G(EnemyType.Bloater, 1), G(EnemyType.Normal, 1) }) } },
			new Stage { map = "Mall", wave = new[] { W(new[] { G(EnemyType.Normal, 2) }), W(new[] { G(EnemyType.Lunger, 2) }) } },
		});
	}

	// The kept local top scores.
	public static void AddTopScores() {
		// LocalTopScores and Persistence share one object named TopScores, and MapScenes looks up
		// that name to decide whether to build it.
		GameObject top = B.Obj("TopScores");
		B.Add<LocalTopScores>(top);
		B.Add<Persistence>(top);
	}

	/// <summary>
	/// Sizes and positions are the same for every resolution; only the skin passed in differs.
	/// </summary>
	static GameObject GlobalAssets(GUISkin skin) {
		GameObject go = B.Obj("GlobalMenuAssets");
		B.Add<GlobalMenuAssets>(go, g => {
			g.guiSkin = skin;
			g.bg = B.Tex("MenuBg", 480, 320);
			g.bgTransp = B.Tex("MenuBgTransp", 480, 320);
			g.mainMenuY = 40;
			g.inGameMenuY = 40;
			g.menuRightEdge = 464;
			g.menuYPadding = 8;
			g.menuHeight = 32;
			g.titleTopScores = B.Tex("Title-TopScores", 200, 40);
			g.topScoresDescYPadding = 0;
			g.titleOptions = B.Tex("Title-Options", 200, 40);
		});
		return go;
	}

	/// <summary>
	/// The selected texture is named after the normal one with -Selected added and has the same
	/// size. For example, Btn("Diff-Easy", 80, 80, 40, 60) pairs Diff-Easy with Diff-Easy-Selected
	/// at (40, 60).
	/// </summary>
	static TheButton Btn(string tex, int w, int h, float x, float y) {
		return new TheButton { normal = B.Tex(tex, w, h), selected = B.Tex(tex + "-Selected", w, h), pos = new Vector2(x, y) };
	}

	static GameObject MainAssets(GUISkin skin) {
		GameObject go = B.Obj("MainMenuAssets");
		B.Add<MainMenuAssets>(go, m => {
			m.guiSkin = skin;
			m.titleMainMenu = B.Tex("Title-MainMenu", 256, 64);
			m.titleMainMenuPos = new Vector2(16, 0);
			m.versionX = 430;
			m.titleMode = B.Tex("Title-Mode", 200, 40);
			m.assault = Btn("Mode-Assault", 150, 100, 70, 60);
			m.survival = Btn("Mode-Survival", 150, 100, 260, 60);
			m.titleAssault = B.Tex("Title-Assault", 200, 40);
			m.titleSurvival = B.Tex("Title-Survival", 200, 40);
			m.iconSpawns = B.Tex("Icon-Spawns", 80, 80);
			m.titleCharacter = B.Tex("Title-Character", 200, 40);
			// Character buttons come from the same Characters lists that CharacterSelect uses, so
			// button order matches entry order; all of them sit at (0, 10).
			foreach(string c in Characters[0])
				m.charactersLiteVersion.Add(Btn("Char-" + c, 80, 80, 0, 10));
			foreach(string c in Characters[1])
				m.charactersFullVersion.Add(Btn("Char-" + c, 80, 80, 0, 10));
			foreach(string c in Characters[2])
				m.charactersBlocky.Add(Btn("Char-" + c, 80, 80, 0, 10));
			m.titleDifficulty = B.Tex("Title-Difficulty", 200, 40);
			m.easy = Btn("Diff-Easy", 80, 80, 40, 60);
			m.normal = Btn("Diff-Normal", 80, 80, 200, 60);
			m.hard = Btn("Diff-Hard", 80, 80, 360, 60);
			m.titleSpawns = B.Tex("Title-Spawns", 200, 40);
			m.titleCreditsPos = new Vector2(112, 0);
			m.titleMaps = B.Tex("Title-Maps", 200, 40);
			// The four map lists are flattened in order, so m.maps holds Suburbs, SuburbsNight,
			// Farm, Mall and FarmNight, each with a Map-<code> portrait.
			foreach(string[] list in Maps)
				foreach(string c in list)
					m.maps.Add(new MapImage { code = c, portrait = Btn("Map-" + c, 80, 80, 0, 10) });
		});
		return go;
	}

	/// <summary>
	/// Each name becomes an 80x30 texture, added in argument order.
	/// </summary>
	static ImageSwipeList Swipe(params string[] names) {
		ImageSwipeList l = new ImageSwipeList();
		foreach(string n in names)
			l.list.Add(B.Tex(n, 80, 30));
		return l;
	}

	/// <summary>
	/// Entries({"Farm", "Mall"}, "map") yields codes Farm and Mall, names FARM and MALL, and
	/// descriptions "The Farm map." and "The Mall map."
	/// </summary>
	static List<CharGui> Entries(string[] codes, string kind) {
		List<CharGui> l = new List<CharGui>();
		foreach(string c in codes)
			l.Add(new CharGui { code = c, name = c.ToUpper(), description = "The " + c + " " + kind + "." });
		return l;
	}

	// A TopScoresScreen (the menu's, and the maps' on their own object named TopScoresScreen) and its scrolling list.
	public static TopScoresScreen AddTopScoresScreen(GameObject go, GameObject scrolling) {
		// go and scrolling may be the same object, as the maps pass. The ping-pong scroller is
		// added first, left stopped, and handed to the screen.
		ScrollingGuiTopScores st = B.Add<ScrollingGuiTopScores>(scrolling, c => {
			c.scrollType = ScrollingGui.ScrollType.PingPong;
			c.speed = 20;
			c.onEndPause = 2;
			c.startAutomatically = false;
		});
		return B.Add<TopScoresScreen>(go, s => {
			s.modes = Swipe("TS-Assault", "TS-Survival");
			s.categories = Swipe("TS-ByScore", "TS-ByTime");
			s.difficulties = Swipe("TS-Easy", "TS-Normal", "TS-Hard");
			s.topScoresScrolling = st;
		});
	}

	// A HelpScreen on its own object named HelpScreen (the maps find it by that name).
	public static HelpScreen AddHelpScreen(GameObject go) {
		return B.Add<HelpScreen>(go, h => {
			// Full and free contents point at the same HelpPages array.
			h.contentsFull = new ImageList { images = HelpPages };
			h.contentsFree = new ImageList { images = HelpPages };
			h.leftArrow = B.Tex("Help-Left", 32, 64);
			h.rightArrow = B.Tex("Help-Right", 32, 64);
		});
	}

	/// <summary>
	/// Roamer prefabs cached across main-menu loads; the ?? below builds each asset only on the
	/// first load.
	/// </summary>
	static GameObject roamPrefab1, roamPrefab2;

	/// <summary>
	/// Roamers sit on the Characters layer with a controller centred one unit up and three
	/// 1.2-second move clips. area may be null, as it is for the cached prefabs.
	/// </summary>
	static GameObject Roamer(string name, MeshRenderer area) {
		GameObject go = B.Obj(name, null, "Untagged", LayerMask.NameToLayer("Characters"));
		B.Add<CharacterController>(go, c => c.center = new Vector3(0, 1, 0));
		Animation a = B.Add<Animation>(go);
		foreach(string c in new[] { "Move1", "Move2", "Move3" })
			a.AddClip(c, 1.2f);
		B.Add<ZombieRoam>(go, z => { z.roamArea = area; z.speed = 1f; });
		return go;
	}

	static void MainMenu() {
		// The cached prefabs get no roam area; the scene's area is given to RoamSpawn instead.
		roamPrefab1 = roamPrefab1 ?? Engine.Asset(() => Roamer("RoamZombieFemale", null));
		roamPrefab2 = roamPrefab2 ?? Engine.Asset(() => Roamer("RoamZombieJerix", null));

		GameObject cam = B.MainCamera(B.Obj("Main Camera"));
		cam.transform.position = new Vector3(0, 8, -14);
		cam.transform.rotation = Quaternion.Euler(25, 0, 0);
		B.Add<GlobalMenuAssetsLoader>(B.Obj("GlobalMenuAssetsLoader"));
		B.Add<MainMenuAssetsLoader>(B.Obj("MainMenuAssetsLoader"));

		// Empty holders are made first, so the components added below can reference one another
		// across objects.
		GameObject menu = B.Obj("MainMenu"), help = B.Obj("HelpScreen"), combo = B.Obj("ControlSchemeComboBox");
		GameObject credits = B.Obj("ScrollingGuiCredits"), scores = B.Obj("ScrollingGuiTopScores");
		GameObject full = LoadingScreenObj("MenuLoadingScreenFull", false), free = LoadingScreenObj("MenuLoadingScreenFree", false);
		// Both loading screens are built, and DestroyIfFree and DestroyIfFull decide which one
		// stays. Both settings screens receive both references.
		B.Add<DestroyIfFree>(full);
		B.Add<DestroyIfFull>(free);
		LoadingScreen lsFull = full.GetComponent<LoadingScreen>(), lsFree = free.GetComponent<LoadingScreen>();

		GameObject fullGame = B.Obj("GetFullGameButton");
		B.Add<GUITexture>(fullGame, t => t.pixelInset = new Rect(8, 24, 128, 40));
		B.Add<GuiButton>(fullGame, b => b.message = "OnClick");
		B.Add<GetFullGameButton>(fullGame);

		HelpScreen helpScreen = AddHelpScreen(help);
		LazyControlSchemeComboBox cb = B.Add<LazyControlSchemeComboBox>(combo, c => c.guiDepth = -1);
		ScrollingGuiCredits sc = B.Add<ScrollingGuiCredits>(credits, c => { c.caldafenLogo = B.Tex("CaldafenLogo", 128, 64); c.speed = 30; });

		// Screens first (MainMenuGui's Start reads them), then MainMenuGui.
		SpawnsSelect spawns = B.Add<SpawnsSelect>(menu);
		DifficultySelect diff = B.Add<DifficultySelect>(menu, d => {
			d.easyDescription = "Easy";
			d.normalDescription = "Normal";
			d.hardDescription = "Hard";
		});
		// Each MapSelect list comes from the matching Maps entry, in the order lite, lite dark,
		// full, full dark.
		MapSelect maps = B.Add<MapSelect>(menu, s => {
			s.mapsLite = Entries(Maps[0], "map");
			s.mapsLiteDark = Entries(Maps[1], "map at night");
			s.mapsFull = Entries(Maps[2], "map");
			s.mapsFullDark = Entries(Maps[3], "map at night");
		});
		CharacterSelect chars = B.Add<CharacterSelect>(menu, s => {
			s.charactersLiteVersion = Entries(Characters[0], "survivor");
			s.charactersFullVersion = Entries(Characters[1], "survivor");
			s.charactersBlocky = Entries(Characters[2], "survivor");
		});
		// Assault and survival share the loading, difficulty and character screens; only survival
		// also gets map and spawns selection.
		AssaultSettings assault = B.Add<AssaultSettings>(menu, s => {
			s.loadingScreenFull = lsFull;
			s.loadingScreenFree = lsFree;
			s.settingsInstructions = "Tap an icon to change it, then Start.";
			s.difficultySelectScreen = diff;
			s.characterSelectScreen = chars;
		});
		SurvivalSettings survival = B.Add<SurvivalSettings>(menu, s => {
			s.loadingScreenFull = lsFull;
			s.loadingScreenFree = lsFree;
			s.settingsInstructions = "Tap an icon to change it, then Start.";
			s.difficultySelectScreen = diff;
			s.characterSelectScreen = chars;
			s.mapSelectScreen = maps;
			s.spawnSelectScreen = spawns;
		});
		B.Add<CreditsScreen>(menu, s => { s.backButton = B.Tex("Back", 64, 32); s.credits = sc; });
		B.Add<OptionsScreen>(menu, s => s.controlScheme = cb);
		// The menu's top scores screen lives on the menu object, while its scroller sits on the
		// separate ScrollingGuiTopScores object.
		AddTopScoresScreen(menu, scores);
		B.Add<ModeSelect>(menu, s => {
			s.assaultDescription = "Clear the waves of three areas in a row.";
			s.survivalDescription = "Survive as long as you can.";
			s.assaultSettingsScreen = assault;
			s.survivalSettingsScreen = survival;
		});
		B.Add<MainMenuGui>(menu, g => { g.fullGameButton = fullGame; g.helpScreen = helpScreen; });

		// Decoration: ground, a roam area with two roamers and a spawner, a dancer, a bystander.
		GameObject ground = B.Obj("Ground", null, "Ground", LayerMask.NameToLayer("Ground"));
		// A 40x40 ground box whose top face lies at y = 0, from its centre at -0.5 and height 1.
		B.Add<BoxCollider>(ground, b => { b.center = new Vector3(0, -0.5f, 0); b.size = new Vector3(40, 1, 40); });
		GameObject areaGo = B.Obj("RoamArea");
		// The roam area is a mesh object scaled 12 by 8. Its renderer is what the roamers and
		// RoamSpawn receive.
		areaGo.transform.localScale = new Vector3(12, 1, 8);
		B.Add<MeshFilter>(areaGo);
		MeshRenderer area = B.Add<MeshRenderer>(areaGo);
		Roamer("RoamingZombie1", area).transform.position = new Vector3(-3, 0, 1);
		Roamer("RoamingZombie2", area).transform.position = new Vector3(3, 0, -1);
		// RoamSpawn gets both cached prefabs' transforms and the same area as the two placed
		// roamers.
		B.Add<RoamSpawn>(B.Obj("RoamSpawn"), r => { r.zombie = new[] { roamPrefab1.transform, roamPrefab2.transform }; r.roamArea = area; });
		GameObject show = B.Obj("ZBoyShow");
		show.transform.position = new Vector3(5, 0, 4);
		// The show uses Prefabs' shared zBoy and bBoy assets, which stay null until
		// Prefabs.Register has run.
		B.Add<ZBoyShow>(show, z => { z.zBoy = Prefabs.zBoy; z.bBoy = Prefabs.bBoy; });
		GameObject by = B.Obj("Bystander");
		B.Add<Animation>(by).AddClip("Idle", 2f);
		B.Add<Bystander>(by);
		B.Add<GoToTestBed>(B.Obj("GoToTestBed"), t => t.guiSkin = new GUISkin());
		// Scenery of two fences sharing a material, merged by CombineChildren; a frame-rate readout; orientation.
		GameObject scenery = B.Obj("Scenery");
		// Fences are children at local x = -4 and 4, so they stand at world (-4, 0, 6) and (4, 0,
		// 6).
		scenery.transform.position = new Vector3(0, 0, 6);
		B.Add<CombineChildren>(scenery);
		Material wood = new Material("Wood");
		foreach(float x in new[] { -4f, 4f }) {
			GameObject fence = B.Obj("Fence", scenery.transform);
			fence.transform.localPosition = new Vector3(x, 0, 0);
			// Each fence is a 2-by-1 quad, with vertices from (-1, 0) to (1, 1) and one submesh of
			// two triangles, 0-2-1 and 0-3-2.
			B.Add<MeshFilter>(fence).sharedMesh = new Mesh { vertices = new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) },
				triangles = new List<int[]> { new[] { 0, 2, 1, 0, 3, 2 } } };
			B.Add<MeshRenderer>(fence).materials = new[] { wood };
		}
		// FramerateDisplay is added to the GUIText's own object.
		B.Add<GUIText>(B.Obj("FramerateDisplay")).gameObject.AddComponent(typeof(FramerateDisplay));
		B.Add<DeviceOrientationSwitcher>(cam);
	}
}
