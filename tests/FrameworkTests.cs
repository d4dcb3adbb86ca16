/*
 * Checks the menu framework under the title menus: the path router's matching, how the menu module
 * runs its controllers, the scene module's one-at-a-time loading, the app's module registry and
 * settings, and two GUI controls with their cloning. Every test starts the game first, and the
 * bundled self-checks report through the log, which the tests read back.
 */
using System;
using System.Linq;
using Obdalio;
using Obdalio.Modules.Menu;
using Obdalio.Modules.Scene;
using UnityEngine;
using Xunit;

// The menu framework's routing and scene module, on which the title's menus rest.
public class FrameworkTests : GameTest {
	[Fact]
	public void RoutesMatchWholeRequestsAndRunEveryMatchingController() {
		Start();
		string editor = new EditorSceneController().Path;
		// A match gives the whole matched request first, then each group; a route with no groups
		// gives an empty array, and a failed match gives null.
		Assert.Equal(new[] { "new/Mine/PARIS", "new", "Mine", "PARIS" }, PathRouter.match("/editor/new/Mine/PARIS", editor));
		// The groups of the branch not taken are dropped, so the name follows "load".
		Assert.Equal(new[] { "load/My level", "load", "My level" }, PathRouter.match("/editor/load/My level", editor));
		Assert.Empty(PathRouter.match("/", "/"));
		// Without its last part the new branch does not match, giving null.
		Assert.Null(PathRouter.match("/editor/new/Mine", editor));
		Assert.Null(PathRouter.match("/x", "/"));

		// Add returns the module, so the same controller type goes in twice and both copies run on
		// one request, logging the same line twice.
		Obdalio.Modules.Menu.Module menu = new Obdalio.Modules.Menu.Module().Add(new ModuleTest.MC1()).Add(new ModuleTest.MC1());
		int n = game.Log.Count;
		// The result is a flag set: Found and Ok together.
		Assert.Equal(ExecutionResult.Found | ExecutionResult.Ok, menu.Execute("test/22/view", "more"));
		Assert.Equal(new[] { "Log: 22, view, more, ", "Log: 22, view, more, " }, game.Log.Skip(n));
		Assert.Equal(ExecutionResult.NotFound, menu.Execute("test/a/view"));
		// No match gives NotFound and a warning naming the request.
		Assert.Equal("Warning: No controller found that matches \"test/a/view\"", game.Log.Last());

		// The bundled checks log what they expect.
		n = game.Log.Count;
		ModuleTest.run();
		PathRouterTest.run();
		Assert.Equal(new[] {
			"Log: 22, view, ", "Log: True", "Warning: No controller found that matches \"test/a/view\"", "Log: True",
			"Log: Found in test/b: ", "Log: Found in test/([a-zA-Z^/])/start: c, ",
			"Log: Found in test/([a-zA-Z^/])/start/(afterLoad|beforeLoad): c, beforeLoad, " }, game.Log.Skip(n));
	}

	[Fact]
	public void SceneModuleLoadsOneSceneAtATimeAndCallsBackOnceLoaded() {
		StartAtTitle();
		Obdalio.Modules.Scene.Module scene = App.Instance.Scene;
		object[] got = null;
		// Load returns false when it starts a load; the state stays loading until the next frame,
		// and a second Load meanwhile is refused without calling its callback.
		Assert.False(scene.Load("Garage", a => { got = a; return true; }, null));
		Assert.Equal(State.loading, scene.CurrentState);
		Assert.False(scene.Load("Story", a => { throw new Exception("called while loading"); }, null));
		Assert.Null(got);
		game.Frames(1);
		Assert.Equal("Garage", Application.loadedLevelName);
		Assert.Equal(State.running, scene.CurrentState);
		// With null arguments the callback gets an empty array.
		Assert.Empty(got);

		// The current scene again: the callback at once with its arguments, and no reload.
		GameObject garageMenu = GameObject.Find("GarageMenu");
		object[] args = { "x" };
		Assert.True(scene.Load("Garage", a => a == args, args));
		game.Frames(1);
		// The GarageMenu found before is still alive a frame later, so the scene was not reloaded;
		// engine objects test false once destroyed.
		Assert.True(garageMenu);
		Assert.Empty(game.Errors);
	}

	public class Settings : AModule {
		public string volume = "loud";
		/// <summary>
		/// The name is the key the app keeps the module under, as GetModule below relies on.
		/// </summary>
		public override string Name() { return "settings"; }
		public override void Init() { }
	}

	[Fact]
	public void AppKeepsOneModuleANameAndWritesItsSettingsOnceTheControllersAreIn() {
		StartAtTitle();
		App.Instance.AddModule(new Settings());
		// A second module under the same name throws; an unknown name throws KeyNotFoundException,
		// and a name held by another type throws InvalidCastException.
		Assert.Throws<ApplicationException>(() => App.Instance.AddModule(new Settings()));
		Assert.Equal("loud", App.Instance.GetModule<Settings>("settings").volume);
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => App.Instance.GetModule<Settings>("sound"));
		App.Instance.AddModule(new Obdalio.Modules.Menu.Module());
		Assert.Throws<InvalidCastException>(() => App.Instance.GetModule<Settings>("menu"));
		// The settings XML holds the module's public field but nothing named Controller.
		string xml = App.Instance.getSettings();
		Assert.Contains("<volume>loud</volume>", xml);
		Assert.DoesNotContain("Controller", xml);
	}

	public class Views : APresenter {
		public Obdalio.GUI.Toggle sound;
		public Obdalio.GUI.Slider volume;
		public Obdalio.GUI.Container group;
	}

	[Fact]
	public void ToggleFlipsOnAClickAndASliderRunsFromMaxOnTheLeft() {
		StartAtTitle();
		Views views = null;
		// sound and volume are used without being set here, so building the component fills them;
		// group is swapped for a Container made in code.
		Host.Build(() => views = new GameObject("Views").AddComponent<Views>());
		views.group = new Obdalio.GUI.Container(); // made in code, with no style
		views.sound.Text = "sound";
		views.sound.dimension = new Rect(0.3f, 0.1f, 0.4f, 0.1f);
		views.volume.dimension = new Rect(0.3f, 0.5f, 0.4f, 0.1f);
		int changes = 0;
		views.sound.Change += (s, e) => changes++;
		views.volume.Change += (s, e) => changes++;
		// The toggle is drawn as "[ ] sound" when off and "[x] sound" when on.
		Click("[ ] sound");
		Assert.True(views.sound.val);
		Assert.NotNull(game.Find("[x] sound"));
		GUI.Drawn slider = game.Find("50");
		// The slider draws its value, 50, as text; a press a quarter of its width from the left
		// edge gives 75, so values fall from left to right.
		game.MoveMouse(new Vector2(slider.rect.x + slider.rect.width / 4, slider.rect.center.y));
		game.Run("mousedown");
		game.Run("mouseup");
		Assert.Equal(75f, views.volume.val, 1);
		// One change each from the toggle and the slider.
		Assert.Equal(2, changes);
		// A clone keeps what Element holds.
		views.sound.disabled = true;
		views.sound.color = Color.black;
		views.sound.texture = new Texture2D(4, 2);
		var copy = (Obdalio.GUI.Toggle)views.sound.Clone();
		// texture?.width ?? 0 lets a missing texture compare as width 0 rather than throw.
		Assert.Equal((views.sound.dimension, true, Color.black, 4), (copy.dimension, copy.disabled, copy.color, copy.texture?.width ?? 0));
		// A clone of a grid built once builds its own cells.
		var grid = new Obdalio.GUI.Grid { cols = 2, rows = 1, Prototype = new Obdalio.GUI.Label() };
		grid.Init();
		var cells = (Obdalio.GUI.Grid)grid.Clone();
		// The clone's Init builds 2 cells, cols times rows, none of them the original's.
		cells.Init();
		Assert.Equal(2, cells.elements.Count);
		Assert.DoesNotContain(grid.elements[0], cells.elements);
		Assert.Empty(game.Errors);
	}
}
