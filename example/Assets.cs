// The project's Resources folder and prefabs, as the player loads them. The art is missing: models are
// blank objects with the hierarchy and components the code looks up; anything else is the engine's
// blank placeholder.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Assets
{
	// The bones the fighters' models hang on (PlayerManager finds them by path).
	static readonly string[] BonePaths = {
		"chr_null/Waist/Hip/L_BodyDown",
		"chr_null/Waist/Hip/LeftLeg/L_LeftLeg", "chr_null/Waist/Hip/LeftLeg/LeftAnkle/L_LeftAnkle", "chr_null/Waist/Hip/LeftLeg/LeftAnkle/LeftFoot/L_LeftFoot",
		"chr_null/Waist/Hip/RightLeg/L_RightLeg", "chr_null/Waist/Hip/RightLeg/RightAnkle/L_RightAnkle", "chr_null/Waist/Hip/RightLeg/RightAnkle/RightFoot/L_RightFoot",
		"chr_null/Waist/Spine/Spine1/Head/L_Head", "chr_null/Waist/Spine/Spine1/L_Body",
		"chr_null/Waist/Spine/Spine1/LeftShoulder/L_LeftShoulder", "chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/L_LeftArm",
		"chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/LeftHand/L_LeftHand", "chr_null/Waist/Spine/Spine1/LeftShoulder/LeftArm/LeftHand/L_Leftweapon",
		"chr_null/Waist/Spine/Spine1/RightShoulder/L_RightShoulder", "chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/L_RightArm",
		"chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/RightHand/L_RightHand", "chr_null/Waist/Spine/Spine1/RightShoulder/RightArm/RightHand/L_RightWeapon",
	};

	public static Object Load(string path, Type type)
	{
		if (type != typeof(GameObject)) { return null; }
		string folder = path.Substring(0, Math.Max(0, path.LastIndexOf('/')));
		string name = path.Substring(path.LastIndexOf('/') + 1);
		GameObject root = Engine.NewAsset(name);
		root.AddComponent<Animation>();
		switch (folder) {
		case "bone":
			foreach (string bone in BonePaths) { Path(root, bone); }
			break;
		case "weapon":
			Path(root, name).AddComponent<Renderer>();
			foreach (string effect in new[] { "L_Effect", "L_Effct", "L_Effect2" }) { Path(root, effect); }
			break;
		case "parts":
			for (int i = 0; i < 4; i++) { Path(root, "mesh" + i).AddComponent<Renderer>(); }
			break;
		}
		return root;
	}

	static GameObject Path(GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string part in path.Split('/')) {
			Transform next = t.Find(part);
			if (next == null) {
				next = new GameObject(part).transform;
				next.parent = t;
			}
			t = next;
		}
		return t.gameObject;
	}

	// A sound prefab: an SE plays once and goes, a BGM loops.
	public static GameObject Sound(string id, bool bgm)
	{
		GameObject go = Engine.NewAsset(id);
		AudioSource source = go.AddComponent<AudioSource>();
		source.loop = bgm;
		if (bgm) {
			source.Play();
		} else {
			go.AddComponent<OneShotSE>().SE = new AudioClip { name = id };
		}
		return go;
	}
}
