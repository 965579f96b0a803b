// The host's helpers for building scene objects and prefabs in code, as Unity's scenes would hold them.
using System;
using UnityEngine;

static class B {
	public static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", int layer = 0) {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.layer = layer;
		if(parent != null)
			go.transform.parent = parent;
		return go;
	}

	// The scene's main camera: Camera, AudioListener and GUILayer on an object tagged MainCamera.
	public static GameObject MainCamera(GameObject go) {
		go.tag = "MainCamera";
		Add<Camera>(go);
		Add<AudioListener>(go);
		Add<GUILayer>(go);
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> init = null) where T : Component {
		T c = go.AddComponent(typeof(T)) as T;
		if(init != null)
			init(c);
		return c;
	}

	public static Texture2D Tex(string name, int w = 64, int h = 64) {
		return new Texture2D(name, w, h);
	}

	// A clip of no length plays until stopped (music); a spoken one ends after its length.
	public static AudioClip Clip(string name, float length = 0f) {
		return new AudioClip(name, length);
	}

	// Builds an asset (not in the scene, never updated) and registers it for Resources.Load.
	public static GameObject Prefab(string path, Func<GameObject> build) {
		GameObject go = Engine.Asset(build);
		Engine.RegisterResource(path, go);
		return go;
	}
}
