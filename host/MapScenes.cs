// The host's map scenes (every map code, Test, TestBed): camera, ground, aim plane, spawn point, level objects.
using System.Collections.Generic;
using UnityEngine;

static class MapScenes {
	public static void Register() {
		Prefabs.Register();
		List<string> codes = new List<string> { "Test" };
		foreach(string[] list in MenuScenes.Maps)
			codes.AddRange(list);
		foreach(string code in codes)
			Engine.RegisterScene(code, () => Map(code));
		Engine.RegisterScene("TestBed", TestBed);
	}

	static int L(string name) { return LayerMask.NameToLayer(name); }

	static GameObject Box(string name, string tag, int layer, Vector3 center, Vector3 size, bool trigger = false) {
		GameObject go = B.Obj(name, null, tag, layer);
		B.Add<BoxCollider>(go, b => { b.center = center; b.size = size; b.isTrigger = trigger; });
		return go;
	}

	// What a map scene holds; GameData, TopScores (and the rest the menu leaves) come from the earlier scenes.
	static void Map(string code) {
		GameObject cam = B.MainCamera(B.Obj("Main Camera"));
		cam.transform.position = new Vector3(0, 14, -9);
		cam.transform.rotation = Quaternion.Euler(55, 0, 0);
		CamMovement camMovement = B.Add<CamMovement>(cam);
		Box("Ground", "Ground", L("Ground"), new Vector3(0, -50, 0), new Vector3(200, 100, 200));
		Box("AimPlane", "Untagged", L("AimPlane"), new Vector3(0, 1.2f, 0), new Vector3(200, 0.02f, 200), true);
		B.Obj("SpawnPoint", null, "Spawn").transform.position = new Vector3(0, 0.1f, 0);
		B.Add<DropItems>(B.Obj("DropItems", null, "DropItems"));
		B.Add<AimCoords>(B.Obj("AimCoords"));
		GameObject areas = B.Obj("SpawnAreas");
		List<Renderer> areaList = new List<Renderer>();
		foreach(Vector3 p in new[] { new Vector3(-20, 0, 15), new Vector3(20, 0, 15), new Vector3(-20, 0, -12), new Vector3(20, 0, -12) }) {
			GameObject a = B.Obj("SpawnArea" + areaList.Count, areas.transform);
			a.transform.position = p;
			a.transform.localScale = new Vector3(6, 1, 6);
			B.Add<MeshFilter>(a);
			areaList.Add(B.Add<MeshRenderer>(a));
		}
		B.Add<SpawnAreas>(areas, s => s.spawnArea = areaList.ToArray());
		B.Add<PauseControl>(B.Obj("PauseControl"));
		GameObject loaders = B.Obj("GuiAssetsLoaders");
		B.Add<GlobalMenuAssetsLoader>(loaders);
		B.Add<CombatGuiAssetsLoader>(loaders);
		MenuScenes.AddHelpScreen(B.Obj("HelpScreen"));
		GameObject scores = B.Obj("TopScoresScreen");
		TopScoresScreen topScores = MenuScenes.AddTopScoresScreen(scores, scores);
		topScores.forceUseUpperArea = true;
		topScores.showModes = topScores.showCategories = topScores.showDifficulties = false;
		B.Add<GarbageCollectManager>(B.Obj("GarbageCollectManager"));
		if(GameObject.Find("TopScores") == null)
			Standalone();
		B.Add<MapInitializer>(B.Obj("MapInitializer"), m => {
			m.cam = camMovement;
			m.nightMode = code.EndsWith("Night");
			m.spawnAtSpawnAreas = code.StartsWith("Mall");
			m.playerBarrierPrefabName = code == "Farm" ? "Farm" : string.Empty;
		});
	}

	// Started straight in a map (no splash before it): the kept objects the splash would have made (a test bed has built
	// its own GameData by then).
	static void Standalone() {
		if(GameObject.Find("GameData") == null)
			Object.Instantiate(Prefabs.GameData()).name = "GameData";
		MenuScenes.AddTopScores();
	}

	// The test bed: a map whose own GameData pieces (spawning off) serve its zombies when the menu's GameData is gone
	// (GoToTestBed destroys it).
	static void TestBed() {
		if(GameObject.Find("GameData") == null) {
			GameObject data = Prefabs.BuildGameData(false);
			foreach(SpawnSystem s in data.GetComponentsInChildren(typeof(SpawnSystem)))
				s.enableSpawning = false;
		}
		Map("TestBed");
		B.Add<TestBed>(B.Obj("TestBed"), t => {
			t.mode = GameMode.Survival;
			t.useRagdolls = false;
			t.distance = 10;
			t.normalZombieCount = 5;
			t.bloaterCount = t.spewerCount = t.bruteCount = 1;
		});
		// The debug camera rig (desktop only): moves and turns at the root, tilts below it, zooms at the end.
		GameObject rig = B.Obj("DebugCamera"), tilt = B.Obj("Tilt", rig.transform), zoom = B.Obj("Zoom", tilt.transform);
		rig.transform.position = new Vector3(0, 10, 0);
		tilt.transform.rotation = Quaternion.Euler(45, 0, 0);
		zoom.transform.localPosition = new Vector3(0, 0, -20);
		B.Add<RTSCamMovement>(rig);
		B.Add<CamRotLeftRight>(rig);
		B.Add<CamRotUpDown>(tilt);
		B.Add<CamZoom>(zoom);
	}
}
