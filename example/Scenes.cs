// The scenes, as the host builds them when the game loads one by name: the objects and behaviours the code
// looks up by type or name, in their starting enabled state, with no layout, text or art.
using System;
using System.Linq;
using Obdalio;
using UnityEngine;

static class Scenes {
	public static readonly string[] Names = { "Boot", "Splash", "Title", "Story", "Level", "Editor", "Garage" };

	public static void Build(string scene) {
		switch (scene) {
		case "Splash":
			Make<SplashSceneContext>("Context");
			GameObject splash = Make<SplashAnimationBehaviour>("Splash");
			Clips(splash, "Intro").wrapMode = WrapMode.ClampForever;
			Camera();
			break;
		case "Title":
			Make<Obdalio.Modules.Scene.Context>("Context");
			Clips(Make<TitleMenuMain>("TitleMenuMain").GetComponent<TitleMenuMain>().connectedGO = new GameObject("TitleMenuAnimation"), "In", "Loop", "Out");
			Hidden<TitleMenuLevel>(); Hidden<TitleMenuOptions>(); Hidden<NewLevelMenu>(); Hidden<LoadLevelMenu>(); Hidden<CreditsMenu>(); Hidden<HelpMenu>();
			Make<Border>("Border");
			Make<NotifyUserBehaviour>("NotifyUserBehaviour");
			Camera().AddComponent<CameraBehaviour>();
			break;
		case "Story":
			Make<StorySceneContext>("Context");
			Make<WorldMap>("WorldMap");
			Hidden<LevelSelection>(); Hidden<SurvivalScores>(); Hidden<PostcardScreen>();
			// The survival table has a row for each place.
			((SurvivalScores)UnityEngine.Object.FindObjectOfType(typeof(SurvivalScores))).menu.highscore.rows = SurvivalHighscore.PLACES;
			Make<NotifyUserBehaviour>("NotifyUserBehaviour");
			Camera().AddComponent<CameraBehaviour>();
			break;
		case "Level":
			Make<LevelSceneContext>("Context");
			Player();
			Make<TimerBehaviour>("TimerBehaviour");
			Make<ScoreCounter>("ScoreCounter");
			GameObject main = Make<FollowerCam>("Main Camera");
			main.tag = "MainCamera";
			main.AddComponent<Camera>().orthographic = true;
			Clips(main, "FlipCamera_Rotation", "FlipCamera_RotationBack");
			new GameObject("BG-Camera").AddComponent<Camera>();
			Make<IngameHUD>("IngameHUD");
			Make<LevelIntro>("LevelIntro");
			Hidden<LevelResultMenu>();
			// The dialog stops the time once its In has played to the end, where In stays: a short one, so that the
			// level stops as the dialog shows.
			Clips(Hidden<Dialog>().connectedGO = new GameObject("DialogAnimation"), "Loop", "Out")
				.AddClip(new AnimationClip("In", 0.25f) { wrapMode = WrapMode.ClampForever }, "In");
			Make<WeatherEffectInstancer>("WeatherEffectInstancer");
			Make<NotifyUserBehaviour>("NotifyUserBehaviour");
			Make<LevelBehaviour>("Level");
			break;
		case "Editor":
			Make<EditorSceneContext>("Context");
			GameObject editor = Make<LevelEditor>("LevelEditor");
			editor.AddComponent<EditorMenu>().menu_bg = new GameObject("menu_bg");
			editor.AddComponent<EditorStopMenu>().enabled = false;
			// Half a unit each way: the palettes, laid out at y -0.3 to -0.6, fall in the bottom quarter of the screen,
			// where the editor picks them.
			Camera gui3d = Make<Camera>("GUI3DCamera").GetComponent<Camera>();
			gui3d.orthographic = true;
			gui3d.orthographicSize = 0.5f;
			Make<NotifyUserBehaviour>("NotifyUserBehaviour");
			break;
		case "Garage":
			Make<GarageSceneContext>("Context");
			Make<GarageMenu>("GarageMenu");
			Make<BoardSelectorBehaviour>("BoardSelector").AddComponent<BoardSelectorGUI>();
			Camera().AddComponent<CameraBehaviour>();
			Make<NotifyUserBehaviour>("NotifyUserBehaviour");
			break;
		}
		Views.Layout(Host.Objects.SelectMany(o => o.GetComponents<APresenter>()).ToList());
		// The title's help pages as HelpMenu turns them (the first at x 0, the others off the screen), and a
		// credits roll twice as tall as its view.
		if (scene == "Title") {
			HelpMenu help = (HelpMenu)UnityEngine.Object.FindObjectOfType(typeof(HelpMenu));
			help.HowToPlay1.dimension.x = 0;
			help.HowToPlay2.dimension.x = help.HowToPlay3.dimension.x = 1000;
			((CreditsMenu)UnityEngine.Object.FindObjectOfType(typeof(CreditsMenu))).menu.content.innerDimension.height = 2;
		}
		// The editor's tabs in a row along the top band that its level strip and palette leave free (y < 0.12 in
		// BaseEditorBehaviour), so that a click on a tab is not also one on the level.
		EditorMenu editorMenu = (EditorMenu)UnityEngine.Object.FindObjectOfType(typeof(EditorMenu));
		if (editorMenu != null) Views.Row(editorMenu.menu, new Rect(0, 0, 1, 0.12f));
	}

	static GameObject Make<T>(string name) where T : Component {
		var go = new GameObject(name);
		go.AddComponent<T>();
		return go;
	}

	static T Hidden<T>() where T : Behaviour { T behaviour = Make<T>(typeof(T).Name).GetComponent<T>(); behaviour.enabled = false; return behaviour; }

	static GameObject Camera() {
		GameObject go = Make<Camera>("Camera");
		go.GetComponent<Camera>().orthographic = true;
		go.AddComponent<BoxedCam>();
		return go;
	}

	static Animation Clips(GameObject go, params string[] names) {
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string name in names) animation.AddClip(new AnimationClip(name, 1f), name);
		return animation;
	}

	// The player: the skater with its model, wheels, board and jet pack, and one move of each kind.
	static void Player() {
		GameObject player = new GameObject("Player");
		GameObject model = Child(player, "Model", Vector3.zero);
		Clips(model, "LeanForward", "LeanBackward");
		GameObject jetPack = Child(player, "JetPack", new Vector3(-0.4f, 1f, 0));
		jetPack.active = false;
		player.AddComponent<Rigidbody>();
		BoxCollider body = player.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 0.75f, 0);
		body.size = new Vector3(0.8f, 1.5f, 0.5f);
		RigidSkater skater = player.AddComponent<RigidSkater>();
		skater.skaterModel = model;
		skater.frontWheels = Child(player, "FrontWheels", new Vector3(0.3f, 0.05f, 0));
		skater.backWheels = Child(player, "BackWheels", new Vector3(-0.3f, 0.05f, 0));
		skater.frontWheels.AddComponent<SkaterWheel>();
		skater.backWheels.AddComponent<SkaterWheel>();
		// The board, as the garage's (Assets): blank, its skin on the second material.
		GameObject board = Child(player, "Board", new Vector3(0, 0.15f, 0));
		board.AddComponent<MeshFilter>().sharedMesh = Assets.Box(-0.4f, 0.4f, -0.05f, 0.05f, -0.12f, 0.12f);
		board.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
		skater.leanForwardClip = model.animation.GetClip("LeanForward");
		skater.leanBackwardClip = model.animation.GetClip("LeanBackward");
		Skater.SkaterFSM moves = skater.Moves;
		moves.idleMoves.list.Add(Move(new IdleMove()));
		moves.rollingMoves.list.Add(Move(new RollingMove()));
		moves.accelerationMoves.list.Add(Move(new AccelerationMove()));
		moves.jumpMoves.list.Add(Move(new JumpMove()));
		moves.grindMoves.list.Add(Move(new GrindMove()));
		moves.airMoves.list.Add(Move(new AirMove()));
		moves.landMoves.list.Add(Move(new LandMove()));
		moves.specialMoves.list.Add(Move(new SpecialMove()));
		moves.crashMoves.list.Add(Move(new CrashMove()));
		moves.fallMoves.list.Add(Move(new FallMove()));
		moves.winMoves.list.Add(Move(new WinMove()));
		player.AddComponent<Player>().jet_pack = jetPack;
		player.AddComponent<SkaterSoundBehaviour>();
		player.AddComponent<ScoreBehaviour>();
		player.AddComponent<CamTarget>();
		player.AddComponent<PlayerInputButtons>();
		player.AddComponent<ItemBehaviourCollector>();
	}

	static T Move<T>(T move) where T : AMove {
		move.name = typeof(T).Name;
		move.animationClip = new AnimationClip(typeof(T).Name, 0.5f);
		return move;
	}

	static GameObject Child(GameObject parent, string name, Vector3 position) {
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}
}
