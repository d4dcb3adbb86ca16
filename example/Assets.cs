// Makes the blank placeholder prefabs and art the game loads by path, as the engine's importer would:
// box meshes carrying the game's part behaviours, and blank materials, textures, clips and sounds.
using System;
using System.Linq;
using UnityEngine;

static class Assets {
	// A box's corners are numbered x + 2y + 4z (0 low end, 1 high end); four corners make a face.
	static readonly int[] faces = { 0, 2, 6, 4, 1, 5, 7, 3, 0, 4, 5, 1, 2, 3, 7, 6, 0, 1, 3, 2, 4, 6, 7, 5 };

	// A prism whose top rises from yl at x0 to yr at x1; the box is the level one.
	static Mesh Prism(float x0, float x1, float y0, float yl, float yr, float z0, float z1) {
		return new Mesh {
			vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) == 0 ? x0 : x1, (i & 2) == 0 ? y0 : (i & 1) == 0 ? yl : yr, (i & 4) == 0 ? z0 : z1)).ToArray(),
			triangles = Enumerable.Range(0, 6).SelectMany(f => new[] { 0, 1, 2, 0, 2, 3 }.Select(k => faces[f * 4 + k])).ToArray()
		};
	}
	public static Mesh Box(float x0, float x1, float y0, float y1, float z0 = -1f, float z1 = 1f) { return Prism(x0, x1, y0, y1, y1, z0, z1); }
	static Mesh Join(Mesh a, Mesh b) {
		return new Mesh { vertices = a.vertices.Concat(b.vertices).ToArray(), triangles = a.triangles.Concat(b.triangles.Select(t => t + a.vertices.Length)).ToArray() };
	}

	static GameObject Child(GameObject root, string name, Vector3 at) {
		var go = new GameObject(name);
		go.transform.parent = root.transform;
		go.transform.localPosition = at;
		return go;
	}

	// A part: the mesh, its renderer and a MaxBehaviour set up at once (name null: on the root itself).
	static GameObject Part(GameObject root, string name, Type type, Mesh mesh) {
		GameObject go = name == null ? root : Child(root, name, Vector3.zero);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>();
		if (type != null) ((MaxBehaviour)go.AddComponent(type)).SetupPrefab();
		return go;
	}

	// A palette prefab's root: its behaviour and the path it is loaded from.
	static GameObject Root(string path, Type type) {
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.AddComponent(type);
		go.AddComponent<ResourcePathHolder>().resource_path = path;
		Host.RegisterAsset("Prefabs/" + path, go);
		return go;
	}

	static GameObject Slice(string name, float width, float rise, Mesh shape, params (string name, Type type, Mesh mesh)[] extra) {
		GameObject root = Root("Slices/Meshes/" + name, typeof(SliceBehaviour));
		Child(root, "Anchor_l", Vector3.zero);
		Child(root, "Anchor_r", new Vector3(width, rise, 0));
		Part(root, "visual", typeof(VisualisationBehaviour), shape);
		foreach (var p in extra) Part(root, p.name, p.type, p.mesh);
		// Set up last, so that the slice's collide is the ground.
		Part(root, "ground", typeof(CollisionBehaviour), shape);
		return root;
	}

	static ItemBehaviour Item(string name, Type kind, Type trigger) {
		GameObject root = Root("Items/" + name, kind);
		Part(root, null, trigger, Box(-0.4f, 0.4f, -0.4f, 0.4f));
		Part(root, "visual", typeof(VisualisationBehaviour), Box(-0.3f, 0.3f, -0.3f, 0.3f));
		return root.GetComponent<ItemBehaviour>();
	}

	public static void Register() {
		Host.BuildAssets(() => {
			foreach (string clip in new[] { "Selected", "Unselected", "CannotPlace", "ItemWhobble" })
				Host.RegisterAsset("Animations/" + clip, new AnimationClip());
			foreach (string material in new[] { "Atlas1", "Obstacles" })
				Host.RegisterAsset("Prefabs/Obstacles/" + material, new Material());
			foreach (string theme in new[] { "wood", "concrete", "metal", "stripes", "wood_LONDON", "concrete_LONDON", "metal_PARIS", "stripes_PARIS", "metal_NEW_YORK" })
				Host.RegisterAsset("Prefabs/Slices/Materials/" + theme, new Texture2D(1, 1));
			Host.RegisterAsset("Sounds/music", new AudioClip());
			foreach (string id in Enum.GetNames(typeof(MusicPlayerBehaviour.eSFXId)))
				Host.RegisterAsset("Sounds/" + id, new AudioClip());

			Mesh body = Box(0, 10, -4, 0), surface = Box(2, 8, 0, 0.2f);
			Slice("Flat", 10, 0, body);
			Slice("Slope", 10, 2, Prism(0, 10, -4, 0, 2, -1, 1));
			Slice("Gap", 12, 0, Join(Box(0, 4.5f, -4, 0), Box(7.5f, 12, -4, 0)), ("fall", typeof(FallTrigger), Box(4.5f, 7.5f, -6, -3)));
			Slice("Rail", 12, 0, Box(0, 12, -4, 0), ("rail", typeof(Grind), Box(3, 9, 0.9f, 1, -0.2f, 0.2f)), ("railin", typeof(GrindInTrigger), Box(3, 9, 1, 2.5f)));
			Child(Slice("Spot", 10, 0, body), "Anchor_Obstacle", new Vector3(5, 0, 0));
			Slice("Spikes", 10, 0, body, ("spikes", typeof(CrashTrigger), Box(4.5f, 5.5f, 0, 0.5f)));
			Slice("Toxic", 10, 0, body, ("surface", typeof(ToxicSurface), surface));
			Slice("Oil", 10, 0, body, ("surface", typeof(OilSurface), surface));
			Slice("Puddle", 10, 0, body, ("surface", typeof(PuddleSurface), surface));
			Slice("End", 10, 0, body, ("end", typeof(LevelEndTrigger), Box(5, 6, 0, 4)));

			// Obstacles stand on their origin; the wall's own Animation (Rise) is the first one SpawnTrigger finds.
			Mesh box = Box(-0.5f, 0.5f, 0, 1), wall = Box(-0.2f, 0.2f, 0, 1.2f);
			GameObject obstacle = Root("Obstacles/Box", typeof(ObstacleBehaviour));
			Part(obstacle, "visual", typeof(VisualisationBehaviour), box);
			Part(obstacle, "crash", typeof(ObstacleTrigger), box);
			obstacle = Root("Obstacles/Wall", typeof(ObstacleBehaviour));
			obstacle.AddComponent<Animation>().AddClip(new AnimationClip(), "Rise");
			Part(obstacle, "visual", typeof(VisualisationBehaviour), wall);
			Part(obstacle, "solid", typeof(ObstacleCollide), wall);
			Part(obstacle, "spawn", typeof(SpawnTrigger), Box(-6, -3, 0, 4));

			// Items carry their trigger on the root, where ItemBehaviour hears OnTriggerEnter.
			foreach (var (name, kind) in new[] { ("Boost", typeof(BoostItemBehaviour)), ("BulletTime", typeof(BulletTimeItemBehaviour)),
					("CamFlip", typeof(CamFlipItemBehaviour)), ("ExtraPoints", typeof(ExtraPointsItemBehaviour)), ("FastForward", typeof(FastForwardItemBehaviour)),
					("Float", typeof(FloatItemBehaviour)), ("Multiplier", typeof(ScoreMultiplierItemBehaviour)), ("SpeedLimit", typeof(SpeedLimitItemBehaviour)),
					("Spring", typeof(SpringItemBehaviour)), ("TimeBonus", typeof(TimeBonusItemBehaviour)), ("ZoomOut", typeof(ZoomOutItemBehaviour)),
					("Teleporter", typeof(TeleporterItemBehaviour)) })
				Item(name, kind, typeof(ItemTrigger));
			((AmbientItemBehaviour)Item("Rain", typeof(AmbientItemBehaviour), typeof(ItemTrigger))).effect = WeatherEffectInstancer.WeatherEffects.WFX_RAIN;
			((AmbientItemBehaviour)Item("Snow", typeof(AmbientItemBehaviour), typeof(ItemTrigger))).effect = WeatherEffectInstancer.WeatherEffects.WFX_SNOW;
			Item("Target", typeof(TeleporterTargetItemBehaviour), typeof(ItemTrigger)).gameObject.AddComponent<Animation>().AddClip(new AnimationClip(), "Take 001");
			// The board's number is the one in its parent's name.
			Part(Item("skateboard_1", typeof(SkateboardItemBehaviour), typeof(ItemTrigger)).gameObject, "board", typeof(SkateboardItem), Box(-0.4f, 0.4f, -0.1f, 0.1f));
			// Its trigger is a child named SpawnPoint, where the player hears it; one on the root would switch it off.
			Part(Item("SpawnPoint", typeof(ItemBehaviour), null).gameObject, "SpawnPoint", typeof(ItemTrigger), Box(-0.4f, 0.4f, -0.4f, 0.4f));
			// LetterBehaviour takes its letter from the root's name; these are the letters of the HUD's words.
			foreach (char letter in "ABCDEFGHIKLMNOPQRSTUVWXYZ")
				Item("Letter_" + letter, typeof(LetterItemBehaviour), typeof(LetterBehaviour));

			foreach (var (name, w, h) in new[] { ("Sign", 0.5f, 0.5f), ("Lamp", 0.2f, 0.8f) })
				Part(Root("Decorations/" + name, typeof(DecorationBehaviour)), "visual", typeof(VisualisationBehaviour), Box(-w, w, -h, h, -0.1f, 0.1f));

			foreach (string city in new[] { "NEW_YORK", "LONDON", "PARIS", "MOSCOW" })
				foreach (string layer in new[] { "Backgrounds/", "Midgrounds/" })
					Host.RegisterAsset("Prefabs/" + layer + city, Part(new GameObject(), null, null, Box(-10, 10, -5, 5, 0, 0)));
			foreach (string path in new[] { "FX/TeleporterItem", "FX/TeleporterTargetItem", "ItemDestroy", "ItemRespawn" })
				Host.RegisterAsset("Prefabs/" + path, new GameObject());
			foreach (var (name, effect) in new[] { ("Rain", WeatherEffectInstancer.WeatherEffects.WFX_RAIN), ("Snow", WeatherEffectInstancer.WeatherEffects.WFX_SNOW) }) {
				var weather = new GameObject();
				weather.AddComponent<WeatherEffectObject>().effectId = effect;
				weather.AddComponent<ParticleEmitter>();
				Host.RegisterAsset("Prefabs/Overlays/" + name + "EffectPrefab", weather);
			}
			// The garage sets the board's skin on its second material.
			var garage = new GameObject();
			Part(garage, "Board", null, Box(-0.4f, 0.4f, -0.05f, 0.05f, -0.12f, 0.12f)).renderer.sharedMaterials = new[] { new Material(), new Material() };
			Host.RegisterAsset("Prefabs/GarageSkateboardPrefab", garage);
			Host.RegisterAsset("Prefabs/editorObstacleHighlight", Part(new GameObject(), null, null, box).AddComponent<Animation>().gameObject);
			// The trick scores: a text mesh counting up above the player.
			var simple = new GameObject();
			simple.AddComponent<TextMesh>();
			simple.AddComponent<SimpleScore>();
			Host.RegisterAsset("Prefabs/SimpleScore", simple);
			var attached = new GameObject();
			attached.AddComponent<TextMesh>();
			attached.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
			attached.AddComponent<Animation>().AddClip(new AnimationClip("AttachedScoreIn", 0.5f), "AttachedScoreIn");
			attached.AddComponent<PlayerAttachedScore>();
			Host.RegisterAsset("Prefabs/PlayerAttachedScore", attached);
			var grind = new GameObject();
			grind.AddComponent<TextMesh>();
			grind.AddComponent<Animation>().AddClip(new AnimationClip("ScoreText_Dissappear", 1f) { wrapMode = WrapMode.ClampForever }, "ScoreText_Dissappear");
			grind.AddComponent<TextMeshScript>();
			Host.RegisterAsset("Prefabs/GrindScore", grind);
			Host.RegisterAsset("3D/Cats/MilesPrefab", Part(new GameObject(), null, null, Box(-0.3f, 0.3f, 0, 0.5f)));
		});
	}
}
