/*
 * Drives the level editor through screen input alone, one scenario per test, and checks the level
 * it builds. Helpers first reach an empty editor, then turn level and palette positions into mouse
 * points through the two cameras, scrolling until those points are in view. The slices, items and
 * decorations are written out as strings that each test compares whole. Every test ends by
 * asserting the game logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The level editor with the mouse as a person uses it: the level strip is seen through the Main Camera, the
// palette strip at the bottom of the screen through the GUI3DCamera; mouse points are screen pixels from the
// bottom left, as the engine's.
public class EditorTests : GameTest {
	LevelBehaviour Level { get { return (LevelBehaviour)Object.FindObjectOfType(typeof(LevelBehaviour)); } }
	static Camera Cam(string name) { return GameObject.Find(name).GetComponent<Camera>(); }

	// Title, level editor, new level, a name, OK.
	void NewLevel() {
		StartAtTitle();
		Click("levelEditorButton");
		Click("newLevelButton");
		WaitFor("okButton");
		// The name box is found among what the GUI drew this frame, and a press on its centre
		// comes before typing so that the name goes into it.
		game.MoveMouse(game.Screen.First(d => d.kind == "TextField").rect.center);
		Press(Input.mousePosition);
		game.Type("mine");
		Click("okButton");
		InEditor();
	}

	// Once the editor shows its tabs, its level comes a frame later.
	void InEditor() {
		WaitFor("slicesTab");
		game.Seconds(1);
	}

	// Moves the mouse to the point, then presses and lets go the button there.
	void Press(Vector3 point, int button = 0) {
		// Two frames with the mouse at rest before the button goes down, and one each for down and
		// up, so the press and the release land in separate frames.
		Host.SetMouse(point);
		game.Frames(2);
		Host.SetMouseButton(button, true);
		game.Frames(1);
		Host.SetMouseButton(button, false);
		game.Frames(1);
	}

	// A point of the level as it is seen on the screen.
	Vector3 At(float x, float y) { return Cam("Main Camera").WorldToScreenPoint(new Vector3(x, y, 0)); }

	// Scrolls the level with the mouse at the screen's left or right end until x is in view.
	void See(float x) {
		// At is recomputed every frame because the camera moves; the loop stops once x is within
		// 312 pixels of 512, or after 200 frames. Example: x seen at 900 is 388 away, so the mouse
		// sits at 1019 until x shows at 824 or less.
		for (int i = 0; i < 200 && Mathf.Abs(At(x, 0).x - 512) > 312; i++) {
			Host.SetMouse(new Vector3(At(x, 0).x < 512 ? 5 : 1019, 384, 0));
			game.Frames(1);
		}
		// The mouse goes back to the middle and a second passes so the scrolling stops before the
		// next press.
		Host.SetMouse(new Vector3(512, 384, 0));
		game.Seconds(1);
	}

	// A palette entry as it is seen on the screen: the middle of its look.
	Vector3 Palette(string name) {
		// Palette entries are clones named after their prefab; slices are measured by their
		// visualisation, other entries by their first renderer.
		Transform entry = GameObject.Find("LevelEditor").GetComponentsInChildren<Transform>().First(t => t.gameObject.name == name + "(Clone)");
		SliceBehaviour slice = entry.GetComponent<SliceBehaviour>();
		Renderer look = slice != null ? slice.visualisation.renderer : entry.GetComponentInChildren<Renderer>();
		return Cam("GUI3DCamera").WorldToScreenPoint(look.bounds.center);
	}

	// Scrolls the palette with the mouse at its left or right end until the entry is in view, then picks it
	// there, where it stays.
	void Pick(string name) {
		// One frame first so the palette reflects a tab clicked just before.
		game.Frames(1);
		// The palette scrolls until the entry is within 412 pixels of 512, so with the mouse at y
		// 60 on the strip it ends at least 100 pixels from either end.
		for (int i = 0; i < 200 && Mathf.Abs(Palette(name).x - 512) > 412; i++) {
			Host.SetMouse(new Vector3(Palette(name).x < 512 ? 5 : 1019, 60, 0));
			game.Frames(1);
		}
		Host.SetMouse(Palette(name));
		game.Frames(1);
		// Two readings a frame apart must match, so the palette has stopped moving before the
		// press.
		Vector3 seen = Palette(name);
		game.Frames(1);
		Assert.Equal(seen, Palette(name));
		Press(seen);
	}

	string Slices() {
		// Each slice reads as its name, ~ when mirrored, :theme, +obstacle path, then @x, for
		// example "Spikes~:concrete@30".
		return string.Join(" ", Level.slices.Select(s => s.gameObject.name.Replace("(Clone)", "") + (s.mirrored ? "~" : "") + ":" + s.theme
			+ (s.obstacle ? "+" + s.obstacle.GetComponent<ResourcePathHolder>().resource_path : "") + "@" + s.transform.position.x));
	}
	static string Things(System.Collections.Generic.IEnumerable<Component> things) {
		// Each thing reads as its resource path followed by its world position to one decimal, for
		// example "Items/Rain(13.0, 1.0, 0.0)".
		return string.Join(" ", things.Select(t => t.GetComponent<ResourcePathHolder>().resource_path + t.transform.position));
	}

	[Fact]
	public void SlicesGoInAfterTheSelectedOneAndTheLastIsNeverRemoved() {
		NewLevel();
		Assert.Equal("Flat:wood@0", Slices());
		Pick("Spot");
		Click("concreteTab");
		Click("mirrorTab");
		Pick("Spikes");
		// Each new slice goes in after the one just picked and takes the theme and mirror tab
		// active at that moment.
		Assert.Equal("Flat:wood@0 Spot:wood@10 Spikes~:concrete@30", Slices());
		// Every theme tab repaints each slice of the palette in that theme.
		foreach (string theme in new[] { "wood", "metal", "concrete", "stripes" }) {
			Click(theme + "Tab");
			Assert.All(GameObject.Find("Slices Prefabs").GetComponentsInChildren<SliceBehaviour>(), s => Assert.Equal(theme, s.theme));
		}
		Click("mirrorTab");
		See(5);
		Press(At(5, -1));
		Pick("Rail");
		// Pressing at x 5 selects Flat, so Rail goes in right after it and Spot and Spikes move
		// along; Rail takes the theme clicked last, stripes.
		Assert.Equal("Flat:wood@0 Rail:stripes@10 Spot:wood@22 Spikes~:concrete@42", Slices());
		See(27);
		// A left press on Spot at x 27 selects it, then a right press there removes it.
		Press(At(27, -1));
		Press(At(27, -1), 1);
		Assert.Equal("Flat:wood@0 Rail:stripes@10 Spikes~:concrete@32", Slices());
		// Each round aims at the centre of whatever slice is first at that moment, since the
		// slices shift after every removal.
		for (int i = 0; i < 3; i++) {
			See(Level.slices[0].visualisation.renderer.bounds.center.x);
			Press(At(Level.slices[0].visualisation.renderer.bounds.center.x, -1), 1);
		}
		Assert.Equal("Flat:wood@0", Slices());
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void InsertedAndRemovedSlicesMoveTheLaterItemsAndDecorationsAlong() {
		StartAtTitle(editor: true);
		Click("levelEditorButton");
		Click("loadLevelButton");
		Click("story/LONDON/riverside");
		InEditor();
		string items = Things(Level.items), decorations = Things(Level.decorations);
		// Rain at x 13 and the lamp at 15 lie beyond the first slice, which ends at 10.
		Assert.Contains("Items/Rain(13.0, 1.0, 0.0)", items);
		Assert.Equal("Decorations/Lamp(15.0, -2.0, -1.5)", decorations);
		Pick("Toxic");
		Assert.Equal("Flat:wood@0 Toxic:wood@10 Flat:wood@20", string.Join(" ", Slices().Split(' ').Take(3)));
		// Toxic goes in at 10 and the next Flat moves from 10 to 20, so things from x 10 on move
		// by 10: Rain 13 to 23, the item at 17 to 27, the lamp 15 to 25.
		Assert.Equal(items.Replace("(13.0", "(23.0").Replace("(17.0", "(27.0"), Things(Level.items));
		Assert.Equal("Decorations/Lamp(25.0, -2.0, -1.5)", Things(Level.decorations));
		// x 15 lies on Toxic, 10 to 20; the right press removes it and everything moves back.
		Press(At(15, -1), 1);
		Assert.Equal(items, Things(Level.items));
		Assert.Equal(decorations, Things(Level.decorations));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ObstacleSnapsToTheNearestAnchorAndTheRightButtonClearsIt() {
		NewLevel();
		Pick("Spot");
		Pick("Spot");
		Click("obstaclesTab");
		Pick("Wall");
		See(20);
		// x 18 falls on the Spot starting at 10, and the wall snaps to that slice's anchor at x
		// 15, y 0.01, not to where the mouse was.
		Press(At(18, 2));
		Assert.Equal("Flat:wood@0 Spot:wood+Obstacles/Wall@10 Spot:wood@20", Slices());
		Assert.Equal(new Vector3(15, 0.01f, 0), Level.slices[1].obstacle.transform.position);
		Press(At(23, 2));
		Assert.Equal("Flat:wood@0 Spot:wood+Obstacles/Wall@10 Spot:wood+Obstacles/Wall@20", Slices());
		// A right press at (19, 3) near the first wall removes only that wall.
		Press(At(19, 3), 1);
		Assert.Equal("Flat:wood@0 Spot:wood@10 Spot:wood+Obstacles/Wall@20", Slices());
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void DecorationsGoOnlyWhollyInsideASliceAndNotOnAnother() {
		NewLevel();
		Click("decorationTab");
		Pick("Sign");
		// Only the first of these four presses places a sign; the second would overlap it, and the
		// fourth, at 9.8, lies at the end of Flat, which stops at 10.
		Press(At(5, -1.5f));
		Press(At(5.5f, -1.5f));
		Press(At(8, -0.3f));
		Press(At(9.8f, -1.5f));
		Assert.Equal("Decorations/Sign(5.0, -1.5, -2.0)", Things(Level.decorations));
		// x 7 is clear of the sign at 5 and inside Flat, so this one stays; both signs sit at z
		// -2.
		Press(At(7, -1.5f));
		Assert.Equal("Decorations/Sign(5.0, -1.5, -2.0) Decorations/Sign(7.0, -1.5, -2.0)", Things(Level.decorations));
		// A right press near the sign at 7 removes it and leaves the one at 5.
		Press(At(6.8f, -1.4f), 1);
		Assert.Equal("Decorations/Sign(5.0, -1.5, -2.0)", Things(Level.decorations));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ItemsGoOffTheSlicesAndATeleporterIsFollowedByItsTarget() {
		NewLevel();
		Click("itemsTab");
		Pick("Letter_A");
		// Only the press at (3, 1) places a letter: 3.3 is too close to it, and (6, 0) is refused
		// as well.
		Press(At(3, 1));
		Press(At(3.3f, 1));
		Press(At(6, 0));
		Assert.Equal("Items/Letter_A(3.0, 1.0, 0.0)", Things(Level.items));
		Pick("Teleporter");
		Press(At(6, 2));
		// While a teleporter waits for its target the save tab is drawn in the box style; placing
		// the target at (9, 2) ends that.
		Assert.Equal("box", game.Find("saveTab").style);
		Press(At(9, 2));
		Assert.Equal("Items/Letter_A(3.0, 1.0, 0.0) Items/Teleporter(6.0, 2.0, 0.0) Items/Target(9.0, 2.0, 0.0)", Things(Level.items));
		Assert.NotEqual("box", game.Find("saveTab").style);
		Pick("Letter_B");
		// Removing the teleporter also removes its target.
		Press(At(6.2f, 2.1f), 1);
		Assert.Equal("Items/Letter_A(3.0, 1.0, 0.0)", Things(Level.items));
		Pick("Teleporter");
		Press(At(6, 2));
		// Picking another item before placing a target drops the lone teleporter, and the save tab
		// returns to normal.
		Pick("Letter_B");
		Assert.Equal("Items/Letter_A(3.0, 1.0, 0.0)", Things(Level.items));
		Assert.NotEqual("box", game.Find("saveTab").style);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SavedLevelLoadsBackTheSame() {
		NewLevel();
		Pick("Spot");
		Click("obstaclesTab");
		Pick("Box");
		Press(At(14, 1));
		Click("decorationTab");
		Pick("Lamp");
		Press(At(12, -1.2f));
		Click("itemsTab");
		Pick("Letter_A");
		Press(At(16, 2));
		string made = Slices() + " " + Things(Level.decorations) + " " + Things(Level.items);
		Assert.Equal("Flat:wood@0 Spot:wood+Obstacles/Box@10 Decorations/Lamp(12.0, -1.2, -2.0) Items/Letter_A(16.0, 2.0, 0.0)", made);
		Click("saveTab");
		WaitFor("Level saved!");
		Click("returnTab");
		Click("okButton");
		WaitFor("continueButton");
		// The saved level is opened by its name through the menu's /editor/load route.
		Obdalio.App.Instance.Menu.Execute("/editor/load/mine");
		InEditor();
		Assert.Equal(made, Slices() + " " + Things(Level.decorations) + " " + Things(Level.items));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void PlayRunsTheLevelWithTheHudAndStopBringsTheEditorBack() {
		NewLevel();
		Pick("Spot");
		Click("itemsTab");
		Pick("Float");
		Press(At(11, 1));
		Assert.Null(game.Find("gamePauseButton"));
		Click("playTab");
		WaitFor("stopTab");
		Transform player = GameObject.Find("Player").transform;
		// Play starts the player at x 10, where the Spot picked last begins; rewind_play further
		// down starts it at x 1.
		Assert.Equal(10, player.position.x);
		Assert.NotNull(game.Find("gamePauseButton"));
		Assert.Null(game.Find("slicesTab"));
		game.Hold("Accelerate");
		game.Seconds(1.5f);
		// A second and a half of Accelerate carries the player past the Float item at x 11, and
		// the jet pack is then on.
		Assert.True(player.position.x > 11, player.position.ToString());
		game.Release("Accelerate");
		GameObject jetPack = ((Player)Object.FindObjectOfType(typeof(Player))).jet_pack;
		Assert.True(jetPack.active);
		Click("stopTab");
		WaitFor("slicesTab");
		Assert.Null(game.Find("gamePauseButton"));
		Click("playTab"); // stopped while floating, the next play has no jet pack
		WaitFor("stopTab");
		Assert.False(jetPack.active);
		Click("stopTab");
		WaitFor("slicesTab");
		Click("rewind_playTab");
		WaitFor("stopTab");
		Assert.Equal(1, player.position.x);
		Assert.NotNull(game.Find("gamePauseButton"));
		Click("stopTab");
		WaitFor("slicesTab");
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ReturnAsksThroughTheDialogThenGoesToTheTitle() {
		NewLevel();
		Click("returnTab");
		// The question replaces the editor tabs until Back brings them back; OK then leaves for
		// the title.
		WaitFor("Do you really want to leave the level editor?");
		Assert.Null(game.Find("slicesTab"));
		Click("backButton");
		WaitFor("slicesTab");
		Assert.Null(game.Find("Do you really want to leave the level editor?"));
		Click("returnTab");
		Click("okButton");
		WaitFor("continueButton");
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Empty(game.Errors);
	}
}
