// The host's prefabs and combat Resources: GameData, players, zombies, projectiles, drop items, the HUD, FX.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the combat assets and registers them as Resources. The GameData prefab holds the weapons,
/// grenades, crosshair, spawn systems, music and sounds; the rest are HUD prefabs per resolution, a
/// player prefab per character code, ragdoll and no-ragdoll prefabs per zombie type, drop items, a
/// hit effect, breakdancers, flashlights and a barrier. Shared assets live in static fields:
/// Projectiles fills the bullet, explosion and thrown-body fields. GameData calls Projectiles
/// before BuildGameData, so weapon and grenade entries can point at those assets, and the zombie
/// prefabs later read bloaterBoom. GameData is built once and cached; Register calls it first, and
/// MenuScenes and MapScenes also reach it.
/// </summary>
static class Prefabs {
	/// <summary>
	/// Each type gets a WithRagdoll and a NoRagdoll prefab. In BuildZombie, the prefix Spewer or
	/// Bloater, or the exact name Brute or Lunger, selects the zombie component.
	/// </summary>
	static readonly string[] ZombieTypes = { "NormalZombieFemale", "NormalZombieJerix", "NormalZombieLow", "NormalZombieRed", "Lunger",
		"Spewer", "SpewerRapid", "SpewerCloud", "Bloater", "BloaterFast", "BloaterCloud", "Brute" };
	/// <summary>
	/// Each character gets Taunts/&lt;code&gt;/&lt;name&gt; as a 2-second clip for every name here,
	/// and its taunt lists each name one of them.
	/// </summary>
	static readonly string[] Taunts = { "Start", "Shotgun", "ShotgunEquip", "AutoFire", "Throw", "Explode", "Molotov", "Win", "LowHealth" };
	/// <summary>
	/// Cached GameData asset; null until GameData first runs.
	/// </summary>
	static GameObject gameData;
	// The breakdancers, shared by the easter egg and the main menu's show.
	internal static Transform sBoy, zBoy, bBoy;
	/// <summary>
	/// Set by Projectiles. They stay null until it runs, so BuildGameData and BuildZombie must come
	/// after it.
	/// </summary>
	static Transform bullet, boom, fire, mineBoom, bloaterBoom, spit;
	static Rigidbody fragBody, molotovBody, mineBody, spitBody;

	static int L(string name) { return LayerMask.NameToLayer(name); }

	/// <summary>
	/// One zero-length clip per name, in order.
	/// </summary>
	static AudioClip[] Clips(params string[] names) { return Array.ConvertAll(names, n => B.Clip(n)); }

	/// <summary>
	/// All clips get the same length.
	/// </summary>
	static Animation Anim(GameObject go, float length, params string[] clips) {
		Animation a = B.Add<Animation>(go);
		foreach(string c in clips)
			a.AddClip(c, length);
		return a;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false) {
		return B.Add<BoxCollider>(go, b => { b.center = center; b.size = size; b.isTrigger = trigger; });
	}

	/// <summary>
	/// useGravity is the inverse of kinematic: kinematic bodies have it off, dynamic ones on.
	/// </summary>
	static Rigidbody Body(GameObject go, bool kinematic) {
		return B.Add<Rigidbody>(go, r => { r.isKinematic = kinematic; r.useGravity = !kinematic; });
	}

	/// <summary>
	/// pos is local to the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 pos, string tag = "Untagged", int layer = 0) {
		GameObject go = B.Obj(name, parent.transform, tag, layer);
		go.transform.localPosition = pos;
		return go;
	}

	// A spline path (SplinePathMover + 4 nodes sorted by name) for grenade and spit arcs.
	static GameObject SplinePath(GameObject parent, Vector3 origin) {
		GameObject path = Child(parent, "ProjectileSplinePath", Vector3.zero);
		// The nodes are the start, two points at height 4, and the end 9 units forward at height
		// 0. Node0 to Node3 keep name order equal to index order.
		Vector3[] nodes = { origin, new Vector3(0, 4, 3), new Vector3(0, 4, 6), new Vector3(0, 0, 9) };
		for(int i = 0; i < nodes.Length; i++)
			Child(path, "Node" + i, nodes[i]);
		B.Add<SplinePathMover>(path, m => m.SplineParent = path);
		return path;
	}

	// The GameData prefab (kept across scenes). persist=false builds the pieces as plain scene objects (TestBed).
	public static GameObject GameData() {
		// Projectiles runs first so the bullet and thrown bodies exist when the weapon and grenade
		// entries are filled in.
		if(gameData == null) {
			Projectiles();
			gameData = Engine.Asset(() => BuildGameData(true));
		}
		return gameData;
	}

	/// <summary>
	/// Each call builds a fresh hierarchy. The Weapons, Grenades and Zombie lists go under
	/// CombatData, and the crosshair, both spawn systems, music and sound go under the root.
	/// </summary>
	internal static GameObject BuildGameData(bool persist) {
		GameObject root = B.Obj("GameData");
		if(persist)
			B.Add<Persistence>(root);
		GameObject combat = Child(root, "CombatData", Vector3.zero);
		GameObject weapons = Child(combat, "Weapons", Vector3.zero), grenades = Child(combat, "Grenades", Vector3.zero);
		GameObject zombie = Child(combat, "Zombie", Vector3.zero);
		// name, icon, magazine, reload, delay, damage, brute damage, pick-up, max carried, pellets, spread, move modifier
		Weapon(weapons, "Handgun", "Handgun", 12, 1f, 0.25f, 34, 20, 12, 999, 1, 0, 1);
		Weapon(weapons, "Revolver", "Revolver", 6, 1.5f, 0.5f, 100, 60, 18, 60, 1, 0, 1);
		// Shotgun has six pellets with spread 8, so Weapon sets max spread 8, increase 4 and
		// decrease 16, and movement drops to 0.8.
		Weapon(weapons, "Shotgun", "Shotgun", 6, 2f, 0.8f, 40, 25, 12, 48, 6, 8, 0.8f);
		Weapon(weapons, "MP5 Submachine Gun", "MP5", 30, 1.5f, 0.08f, 25, 15, 60, 240, 1, 3, 1);
		Weapon(weapons, "M4 Assault Rifle", "M4", 30, 1.5f, 0.1f, 34, 20, 60, 240, 1, 3, 1);
		Weapon(weapons, "Ak47 Assault Rifle", "Ak47", 30, 1.8f, 0.12f, 45, 25, 60, 240, 1, 4, 0.9f);
		// The arguments are name, icon, thrown body, amount per pick-up, damage to zombies, damage
		// to player, lifetime, damage delay and continuous damage. Molotov, for example, lasts 6
		// with a 0.5 delay and continuous damage.
		Projectile(grenades, "Frag", "Frag", fragBody, 3, 150, 20, 1f, 1f, false);
		Projectile(grenades, "Molotov", "Molotov", molotovBody, 2, 20, 5, 6f, 0.5f, true);
		Projectile(grenades, "Landmine", "Landmine", mineBody, 2, 200, 30, 1f, 1f, false);
		// The zombie entries have no icon; the bloater's has no thrown body, and the spewer's does
		// no damage to zombies.
		Projectile(zombie, "Bloater", string.Empty, null, 1, 100, 25, 1f, 1f, false);
		Projectile(zombie, "Spewer", string.Empty, spitBody, 1, 0, 10, 1f, 1f, false);

		B.Add<CrossHair>(Child(root, "CrossHair", Vector3.zero), c => {
			c.center = B.Tex("CrossHair-Center", 8, 8);
			c.upper = B.Tex("CrossHair-Upper", 1, 13);
			c.lower = B.Tex("CrossHair-Lower", 1, 13);
			c.left = B.Tex("CrossHair-Left", 13, 1);
			c.right = B.Tex("CrossHair-Right", 13, 1);
		});
		B.Add<SpawnSystemSurvival>(Child(root, "SpawnSystemSurvival", Vector3.zero), s => {
			// Survival starts from a rate of 3000 with acceleration 50; assault below uses 4000
			// and 100.
			Spawner(s, 3000, 50);
			s.secsUntilSpecialsCanSpawn = 10;
			// Rarities: normal 60, lunger 20, spewer and bloater 10 each, and each variant and the
			// brute 5.
			s.normalZombieRarity = 60;
			s.lungerRarity = 20;
			s.spewerRarity = s.bloaterRarity = 10;
			s.rapidSpewerRarity = s.CloudSpewerRarity = s.fastBloaterRarity = s.CloudBloaterRarity = s.bruteRarity = 5;
		});
		// The same spawner settings with a higher rate and acceleration, plus the normal-zombie
		// cache.
		B.Add<SpawnSystemAssault>(Child(root, "SpawnSystemAssault", Vector3.zero), s => { Spawner(s, 4000, 100); s.useNormalZombieCache = true; });
		GameObject music = Child(root, "MusicControl", Vector3.zero);
		B.Add<AudioSource>(music);
		B.Add<MusicControl>(music, m => {
			m.mainMenuMusicName = "MainMenu";
			m.combatMusicName = new[] { "Combat1", "Combat2" };
			// MenuScenes.Register reads these names back to register the Music/<name> clips.
			m.combatMusicHiName = new[] { "Combat1", "Combat2" };
			m.breakdanceMusicName = "Breakdance";
		});
		GameObject sound = Child(root, "SoundControl", Vector3.zero);
		B.Add<AudioSource>(sound);
		B.Add<SoundControl>(sound, s => { s.defaultButton = B.Clip("Button"); s.toggle = B.Clip("Toggle"); });
		return root;
	}

	/// <summary>
	/// Shared spawn settings. Max counts rise 15, 25, 40 across start, middle and end, and each
	/// difficulty has its own change pause and transition duration (easy 30/30, normal 20/20, hard
	/// 10/15).
	/// </summary>
	static void Spawner(SpawnSystem s, float rate, float acceleration) {
		s.initialSpawnRate = rate;
		s.spawnRateAcceleration = acceleration;
		s.performanceType = SpawnSystem.PerformanceType.MaintainMinimumZombieCount;
		s.minZombieCountDesktop = 10;
		s.maxZombieCountStart = 15;
		s.maxZombieCountMiddle = 25;
		s.maxZombieCountEnd = 40;
		s.easyChange = new MaxCountChange { changePause = 30, transitionDuration = 30 };
		s.normalChange = new MaxCountChange { changePause = 20, transitionDuration = 20 };
		s.hardChange = new MaxCountChange { changePause = 10, transitionDuration = 15 };
	}

	static void Weapon(GameObject parent, string name, string icon, int mag, float reload, float delay, int damage, int brute,
			int pickUp, int max, int shots, float spread, float move) {
		// Each call builds its own <icon>Mesh asset with an Armature/Muzzle child one unit up.
		// Clip names also come from the icon, e.g. M4-Shot and M4-Reload.
		Transform mesh = Engine.Asset(() => {
			GameObject m = B.Obj(icon + "Mesh");
			Child(Child(m, "Armature", Vector3.zero), "Muzzle", new Vector3(0, 1, 0));
			return m;
		}).transform;
		B.Add<WeaponInfo>(Child(parent, name, Vector3.zero), w => {
			w.iconName = icon;
			w.weaponName = name;
			w.movementModifier = move;
			w.mesh = mesh;
			w.bullet = bullet;
			w.reloadTime = reload;
			w.magazineSize = mag;
			w.ammoAmountPerPickUp = pickUp;
			w.maximumAmmoCarryable = max;
			w.gunShotSound = B.Clip(icon + "-Shot");
			w.fireNoAmmoSound = B.Clip("NoAmmo");
			w.reloadSound = B.Clip(icon + "-Reload");
			w.firingDelay = delay;
			// spread is the cap; growth is half of it and recovery double. Handgun and revolver
			// pass 0, so all three are 0, while MP5 and M4 pass 3 and get 1.5 and 6.
			w.shotSpreadIncrease = spread / 2;
			w.shotSpreadDecrease = spread * 2;
			w.maxShotSpread = spread;
			w.shotAmount = shots;
			// Bullet speed and lifetime are the same for every weapon.
			w.bulletSpeed = 50;
			w.bulletLifetime = 2;
			w.defaultDamage = damage;
			w.damageToBrute = brute;
		});
	}

	static void Projectile(GameObject parent, string name, string icon, Rigidbody prefab, int perPickUp, int toZombie, int toPlayer,
			float lifetime, float delay, bool continous) {
		// Each call builds a bare <name>Mesh asset, and the sounds are <name>-Explode and
		// <name>-PickUp; throwingDelay is 1 for every entry.
		Transform mesh = Engine.Asset(() => B.Obj(name + "Mesh")).transform;
		B.Add<ProjectileInfo>(Child(parent, name, Vector3.zero), p => {
			p.iconName = icon;
			p.prefab = prefab;
			p.mesh = mesh;
			p.grenadeName = name;
			p.amountPerPickUp = perPickUp;
			p.throwingDelay = 1;
			p.damageToZombie = toZombie;
			p.damageToPlayer = toPlayer;
			p.lifetime = lifetime;
			p.damageDelay = delay;
			p.explodeSound = B.Clip(name + "-Explode");
			p.pickUpSound = B.Clip(name + "-PickUp");
			p.continousDamage = continous;
		});
	}

	// Bullet, grenades, mine, spit and their explosions: assets referenced by GameData and the zombies.
	static void Projectiles() {
		// The explosions are built before the thrown bodies and the mine that point at them.
		bullet = Engine.Asset(() => {
			GameObject go = B.Obj("Bullet");
			B.Add<Bullet>(go);
			return go;
		}).transform;
		boom = Explosion("FragExplosion", new Vector3(8, 4, 8));
		fire = Explosion("MolotovFire", new Vector3(5, 3, 5));
		mineBoom = Explosion("LandmineExplosion", new Vector3(8, 4, 8));
		bloaterBoom = Explosion("BloaterExplosion", new Vector3(6, 5, 6));
		spit = Explosion("SpewerSplash", new Vector3(2, 4, 2));
		fragBody = Thrown("FragGrenade", boom);
		molotovBody = Thrown("MolotovGrenade", fire);
		spitBody = Thrown("SpewerProjectile", spit);
		mineBody = Engine.Asset(() => {
			// The mine is a dynamic body with a solid 0.6x0.2x0.6 box. Its trigger child, 1.5 wide
			// and half a unit up, carries LandmineObject, and the root's helper links to it.
			GameObject go = B.Obj("Landmine");
			Box(go, Vector3.zero, new Vector3(0.6f, 0.2f, 0.6f));
			Body(go, false);
			GameObject trigger = Child(go, "Trigger", new Vector3(0, 0.5f, 0));
			Box(trigger, Vector3.zero, new Vector3(1.5f, 0.5f, 1.5f), true);
			LandmineObject mine = B.Add<LandmineObject>(trigger, l => l.grenadeDamage = mineBoom);
			B.Add<LandmineObjectHelper>(go, h => h.landmine = mine);
			return go;
		}).GetComponent<Rigidbody>();
	}

	static Transform Explosion(string name, Vector3 size) {
		// A trigger box of the given size with a kinematic body, so physics does not move it.
		// FragExplosion and LandmineExplosion share 8x4x8.
		return Engine.Asset(() => {
			GameObject go = B.Obj(name);
			Box(go, Vector3.zero, size, true);
			Body(go, true);
			B.Add<ExplosionDamage>(go);
			return go;
		}).transform;
	}

	// A projectile that flies a spline (kinematic until the end) and explodes on contact.
	static Rigidbody Thrown(string name, Transform explosion) {
		return Engine.Asset(() => {
			GameObject go = B.Obj(name);
			// A 0.3 box with a kinematic body; grenadeDamage is the explosion asset passed in.
			Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
			Body(go, true);
			B.Add<GrenadeObject>(go, g => g.grenadeDamage = explosion);
			B.Add<SplineController>(go);
			return go;
		}).GetComponent<Rigidbody>();
	}

	static GameObject PlayerPrefab(string code) {
		GameObject go = B.Obj(code, null, "Player", 0);
		B.Add<CharacterController>(go, c => { c.radius = 0.4f; c.height = 2f; c.center = new Vector3(0, 1, 0); });
		B.Add<AudioSource>(go);
		// Five grenade, landmine and death clips, plus eight move clips for each of the Handgun
		// and Shoulder stances: 21 in all, e.g. IdleHandgun and ShootShoulder.
		List<string> clips = new List<string> { "GrenadeReady", "GrenadeThrow", "LandmineReady", "LandmineThrow", "Die" };
		foreach(string stance in new[] { "Handgun", "Shoulder" })
			foreach(string c in new[] { "Idle", "MoveBack", "MoveBackLeft", "MoveBackRight", "MoveForward", "MoveLeft", "MoveRight", "Shoot" })
				clips.Add(c + stance);
		Animation anim = Anim(go, 1f, clips.ToArray());
		GameObject spine = Child(go, "Spine", new Vector3(0, 1.2f, 0));
		// The mount lies at (0.3, 1.2, 0.4) from the root, the same point the spline path starts
		// from, and it also serves as the muzzle.
		Transform mount = Child(spine, "WeaponMount", new Vector3(0.3f, 0, 0.4f)).transform;
		SplinePath(go, new Vector3(0.3f, 1.2f, 0.4f));
		B.Add<PlayerAnimation>(go, a => { a.characterAnimation = anim; a.spine = spine.transform; });
		B.Add<PlayerMovement>(go);
		B.Add<Player>(go, p => {
			p.weaponMount = mount;
			p.muzzle = mount;
			// tauntFolder is the code, matching Taunts/<code>/..., and each taunt list holds one
			// name from Taunts.
			p.tauntFolder = code;
			p.healSounds = Clips("Heal");
			// Hurt and death clips are per character, e.g. Male-Hurt1.
			p.hurtSounds = Clips(code + "-Hurt1", code + "-Hurt2");
			p.deathSounds = Clips(code + "-Death");
			p.startTaunts = new[] { "Start" };
			p.shotgunTaunts = new[] { "Shotgun" };
			p.shotgunEquipTaunts = new[] { "ShotgunEquip" };
			p.autoFireTaunts = new[] { "AutoFire" };
			p.throwGrenadeTaunts = new[] { "Throw" };
			p.explodeTaunts = new[] { "Explode" };
			p.molotovTaunts = new[] { "Molotov" };
			p.winTaunts = new[] { "Win" };
			p.lowHealthTaunts = new[] { "LowHealth" };
		});
		return go;
	}

	/// <summary>
	/// Builds one zombie prefab. It gets a controller, ten 1.2-second clips, a HitBox child on the
	/// Zombie tag and ZombieHitBox layer, a scaled mesh and optional ragdoll bones. Then comes the
	/// component chosen by type, and the score, animation, hitbox and sounds shared by all types.
	/// </summary>
	static GameObject BuildZombie(string type, bool ragdoll) {
		GameObject go = B.Obj(type, null, "Untagged", L("Characters"));
		B.Add<CharacterController>(go, c => { c.radius = 0.4f; c.height = 2f; c.center = new Vector3(0, 1, 0); });
		Animation anim = Anim(go, 1.2f, "Move", "Move1", "Move2", "Move3", "Idle", "Die", "Shoot", "Countdown", "Attack1", "Attack2");
		GameObject hit = Child(go, "HitBox", Vector3.zero, "Zombie", L("ZombieHitBox"));
		BoxCollider hitbox = Box(hit, new Vector3(0, 1, 0), new Vector3(0.9f, 2, 0.9f));
		GameObject mesh = Child(go, "Mesh", new Vector3(0, 1, 0));
		mesh.transform.localScale = new Vector3(0.8f, 2, 0.8f);
		B.Add<MeshFilter>(mesh);
		B.Add<MeshRenderer>(mesh);
		if(ragdoll)
			foreach(string bone in new[] { "Pelvis", "Chest", "Head" }) {
				// Ragdoll bones at heights 0.9, 1.3 and 1.7 sit on the NoCollision layer with
				// kinematic bodies.
				GameObject b = Child(go, bone, new Vector3(0, bone == "Pelvis" ? 0.9f : bone == "Chest" ? 1.3f : 1.7f, 0), "Untagged", L("NoCollision"));
				Box(b, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f));
				Body(b, true);
			}
		Zombie z;
		// SpewerRapid and SpewerCloud also match this prefix.
		if(type.StartsWith("Spewer")) {
			Transform mouth = Child(go, "Mouth", new Vector3(0, 1.6f, 0.4f)).transform;
			GameObject path = SplinePath(go, new Vector3(0, 1.6f, 0.4f));
			z = B.Add<Spewer>(go, s => {
				s.mouth = mouth;
				s.projectileSplinePath = path;
				// SpewerRapid fires bursts of 3 at 0.5 intervals; the other spewers fire one at a
				// time.
				s.burstCount = type == "SpewerRapid" ? 3 : 1;
				s.burstInterval = 0.5f;
				s.attackDistance = 12;
				s.attackDelay = 3;
				s.zombieType = type == "SpewerRapid" ? EnemyType.RapidSpewer : type == "SpewerCloud" ? EnemyType.CloudSpewer : EnemyType.Spewer;
			});
			B.Add<SpewerCleanup>(go, c => c.spewerMesh = mesh);
		} else if(type.StartsWith("Bloater")) {
			z = B.Add<Bloater>(go, b => {
				b.explosionPrefab = bloaterBoom;
				b.explosionCountDown = 2;
				b.attackDistance = 2.5f;
				// BloaterFast moves at 3, the other bloaters at 1.5.
				b.speed = type == "BloaterFast" ? 3 : 1.5f;
				b.zombieType = type == "BloaterFast" ? EnemyType.FastBloater : type == "BloaterCloud" ? EnemyType.CloudBloater : EnemyType.Bloater;
			});
		} else if(type == "Brute") {
			z = B.Add<Brute>(go, b => {
				// Two attacks, each with an animation name and a damage start and end.
				b.attacks = new List<Attack> { new Attack { animationName = "Attack1", damageStart = 0.3f, damageEnd = 0.6f },
					new Attack { animationName = "Attack2", damageStart = 0.4f, damageEnd = 0.7f } };
				b.maxHP = 800;
				b.speed = 1.2f;
				b.attackDistance = 2.5f;
				b.attackDamage = 20;
				b.zombieType = EnemyType.Brute;
			});
		} else {
			z = B.Add<Zombie>(go, n => {
				n.zombieType = type == "Lunger" ? EnemyType.Lunger : EnemyType.Normal;
				// Speed is 2.5 for Lunger, 0.8 for NormalZombieLow and 1 for any other normal;
				// only the Lunger has 80 HP.
				n.speed = type == "Lunger" ? 2.5f : type == "NormalZombieLow" ? 0.8f : 1f;
				n.maxHP = type == "Lunger" ? 80 : 100;
				n.attackDistance = 2.2f;
			});
		}
		// Scores go by component: Brute 500, any Spewer or Bloater 200, Lunger 150, all others
		// 100. SpewerCloud, for example, is a Spewer and gives 200.
		z.scoreGiven = z is Brute ? 500 : z is Spewer || z is Bloater ? 200 : type == "Lunger" ? 150 : 100;
		z.zombieAnimation = anim;
		z.hitbox = hitbox;
		z.hurtSounds = Clips("Zombie-Hurt1", "Zombie-Hurt2");
		z.deathSounds = Clips("Zombie-Death");
		return go;
	}

	// A pick-up: a trigger box and a mesh that turns while seen.
	static GameObject Pickup(string name, Func<GameObject, DropItem> add) {
		GameObject go = B.Obj(name);
		Box(go, new Vector3(0, 0.5f, 0), new Vector3(1.2f, 1, 1.2f), true);
		B.Add<MeshFilter>(go);
		B.Add<MeshRenderer>(go);
		B.Add<ObjectRotator>(go);
		// add attaches the concrete drop item and returns it, so every pick-up gets a lifetime of
		// 10.
		add(go).lifetime = 10;
		return go;
	}

	static GameObject Dancer(string name) {
		GameObject go = B.Obj(name);
		// The same three names serve as the clips, 3 long each, and as the dance order.
		string[] dances = { "Windmill", "Headspin", "Freeze" };
		Anim(go, 3f, dances);
		B.Add<Breakdancer>(go, d => d.danceSequence = dances);
		return go;
	}

	// The HUD prefab: the joysticks, the pause button and the in-game menu they belong to (InGameMenuGui + OptionsScreen
	// + LazyControlSchemeComboBox), so the menu's references reach the HUD's clone.
	static GameObject CombatGui(int w, int h) {
		// Sizes scale from a 320-pixel-high layout. At 800x480, s is 1.5, so the joystick extents
		// are 240, padding 45, the joystick texture 150 and the pause button 60.
		float s = h / 320f;
		int ext = (int)(160 * s), pad = (int)(30 * s), size = (int)(100 * s), btn = (int)(40 * s);
		GameObject root = B.Obj("CombatGui");
		GameObject move = Child(root, "MovementJoystick", Vector3.zero), shoot = Child(root, "ShootJoystick", Vector3.zero);
		foreach(GameObject j in new[] { move, shoot }) {
			B.Add<GUITexture>(j, t => t.pixelInset = new Rect(pad, pad, size, size));
			B.Add<Joystick>(j, k => k.extentsRect = new Rect(0, 0, ext, ext));
		}
		// The weapon and grenade lists' icons (drawn by Player): buttons with no message, so touches on them do not aim.
		int iw = (int)(64 * s), ih = (int)(48 * s), gw = (int)(48 * s);
		// Icons share a top edge at h - 5, with the weapon icon left of the grenade icon and 4
		// pixels to the right edge. At 800x480, they sit at x 628 and x 724, both at y 403 and 72
		// high.
		Rect[] icons = { new Rect(w - iw - gw - 4, h - 5 - ih, iw, ih), new Rect(w - gw - 4, h - 5 - ih, gw, ih) };
		for(int i = 0; i < icons.Length; i++) {
			// r is a fresh local each iteration, so each lambda keeps its own rectangle.
			Rect r = icons[i];
			GameObject icon = Child(root, i == 0 ? "WeaponListButton" : "GrenadeListButton", Vector3.zero);
			B.Add<GUITexture>(icon, t => t.pixelInset = r);
			B.Add<GuiButton>(icon);
		}
		GameObject pause = Child(root, "PauseButton", Vector3.zero);
		// Centred horizontally with its top 4 pixels below h; at 800x480 it is at x 370, y 416, 60
		// square.
		B.Add<GUITexture>(pause, t => t.pixelInset = new Rect(w / 2 - btn / 2, h - btn - 4, btn, btn));
		// Targets the root, which holds the in-game menu components added below.
		B.Add<GuiButton>(pause, b => { b.target = root; b.message = "TogglePauseGame"; });
		LazyControlSchemeComboBox combo = B.Add<LazyControlSchemeComboBox>(root, c => { c.guiDepth = -2; c.forceUseUpperArea = true; });
		B.Add<OptionsScreen>(root, o => { o.controlScheme = combo; o.forceUseUpperArea = true; o.guiDepth = -1; });
		B.Add<InGameMenuGui>(root, m => {
			m.pauseButton = pause;
			// Only the movement joystick is in toHide; the shoot joystick goes to
			// shootJoystickGui.
			m.toHide = new[] { move };
			m.shootJoystickGui = new[] { shoot };
		});
		return root;
	}

	static GameObject CombatAssets(int w, int h) {
		GameObject go = B.Obj("CombatGuiAssets");
		B.Add<CombatGuiAssets>(go, c => {
			c.healthBgImage = B.Tex("HealthBg", 178, 15);
			c.healthFgImage = B.Tex("HealthFg", 178, 15);
			c.reloadTexture = B.Tex("Reload", 64, 48);
			c.loseTitle = B.Tex("Title-Lose", 256, 48);
			c.assaultWinTitle = B.Tex("Title-AreaCleared", 256, 48);
			c.assaultWinCompleteTitle = B.Tex("Title-CampaignComplete", 256, 48);
			// Placed 114 pixels below h, e.g. 206 at 320 high.
			c.submittedNameY = h - 114;
		});
		return go;
	}

	// Registers every combat Resource: HUD and icons per resolution, players, zombies, drop items, FX, taunts, easter egg,
	// flashlights, barriers.
	public static void Register() {
		// Builds GameData first, which also builds the projectiles and sets bloaterBoom for the
		// zombie prefabs.
		GameData();
		foreach(string res in MenuScenes.Resolutions) {
			// "1024x768" gives w 1024, h 768 and s 2.4, so gun icons are 153x115 and grenade icons
			// 115x115 after int truncation.
			string[] wh = res.Split('x');
			int w = int.Parse(wh[0]), h = int.Parse(wh[1]);
			float s = h / 320f;
			B.Prefab("Gui/" + res + "/CombatGuiAssets", () => CombatAssets(w, h));
			B.Prefab("Gui/" + res + "/CombatGui", () => CombatGui(w, h));
			foreach(string icon in new[] { "Handgun", "Revolver", "Shotgun", "MP5", "M4", "Ak47" })
				Engine.RegisterResource("Gui/" + res + "/Weapons/" + icon, B.Tex(icon, (int)(64 * s), (int)(48 * s)));
			foreach(string icon in new[] { "Frag", "Molotov", "Landmine" })
				Engine.RegisterResource("Gui/" + res + "/Weapons/" + icon, B.Tex(icon, (int)(48 * s), (int)(48 * s)));
		}
		foreach(string[] list in MenuScenes.Characters)
			foreach(string code in list) {
				// Each character code gets a player prefab and one 2-second clip per taunt, e.g.
				// Taunts/Male/Win with a clip named Male-Win.
				B.Prefab("Player/NoRagdoll/" + code, () => PlayerPrefab(code));
				foreach(string t in Taunts)
					Engine.RegisterResource("Taunts/" + code + "/" + t, B.Clip(code + "-" + t, 2f));
			}
		// 12 types, each with a NoRagdoll and a WithRagdoll prefab: 24 in all.
		foreach(string type in ZombieTypes)
			foreach(bool ragdoll in new[] { false, true })
				B.Prefab("Zombies/" + (ragdoll ? "WithRagdoll/" : "NoRagdoll/") + type, () => BuildZombie(type, ragdoll));
		// guns and gunItems pair by index, so both must keep the same length and order; the
		// handgun has no drop item here.
		WeaponType[] guns = { WeaponType.Revolver, WeaponType.PumpShotgun, WeaponType.MP5SubmachineGun, WeaponType.M4AssaultRifle, WeaponType.Ak47AssaultRifle };
		string[] gunItems = { "RevolverDropItem", "PumpShotgunDropItem", "MP5SMGDropItem", "M4AssaultRifleDropItem", "Ak47AssaultRifleDropItem" };
		for(int i = 0; i < guns.Length; i++) {
			WeaponType t = guns[i];
			B.Prefab("DropItems/" + gunItems[i], () => Pickup(gunItems[i], go => B.Add<WeaponDropItem>(go, d => d.whichWeapon = t)));
		}
		GrenadeType[] nades = { GrenadeType.Frag, GrenadeType.Molotov, GrenadeType.Landmine };
		string[] nadeItems = { "FragGrenadeDropItem", "MolotovDropItem", "LandmineDropItem" };
		for(int i = 0; i < nades.Length; i++) {
			GrenadeType t = nades[i];
			B.Prefab("DropItems/" + nadeItems[i], () => Pickup(nadeItems[i], go => B.Add<GrenadeDropItem>(go, d => d.whichGrenade = t)));
		}
		B.Prefab("DropItems/MedikitDropItem", () => Pickup("MedikitDropItem", go => B.Add<MedikitDropItem>(go, d => d.healAmount = 25)));
		B.Prefab("FX/Hit", () => {
			GameObject go = B.Obj("Hit");
			// The emitter does not emit on its own, and the animator autodestructs the effect once
			// its particles are gone.
			B.Add<ParticleEmitter>(go, e => e.emit = false);
			B.Add<ParticleAnimator>(go, a => a.autodestruct = true);
			return go;
		});
		// The dancers are assets without Resource paths, reached only through these fields by the
		// easter egg and the menu's show.
		sBoy = Engine.Asset(() => Dancer("SBoy")).transform;
		zBoy = Engine.Asset(() => Dancer("ZBoy")).transform;
		bBoy = Engine.Asset(() => Dancer("BBoy")).transform;
		B.Prefab("EasterEggs/Breakdance", () => {
			GameObject go = B.Obj("Breakdance");
			B.Add<Breakdance>(go, b => { b.sBoy = sBoy; b.zBoy = zBoy; b.bBoy = bBoy; });
			return go;
		});
		// Each flashlight prefab is an empty object with the given name.
		foreach(string f in new[] { "FlashlightPerPixel", "FlashlightVertexLit" })
			B.Prefab("Flashlight/" + f, () => B.Obj(f));
		B.Prefab("PlayerBarriers/FarmPlayerBarrier480x320", () => {
			GameObject go = B.Obj("FarmPlayerBarrier", null, "Untagged", L("Obstacle"));
			// The barrier is a box 70 wide and 2 high, centred 33 units forward, on the Obstacle
			// layer.
			Box(go, new Vector3(0, 1, 33), new Vector3(70, 2, 1));
			return go;
		});
	}
}
