/*
 * Drives the title's menus as a player would: each test starts the game at the title, clicks
 * controls by the text they show, and checks the drawn controls, the loaded scene and the stored
 * settings. SaveNewLevel and LeaveEditor chain an editor round trip that ends back at the title,
 * so the next step starts there. A second StartAtTitle in a test starts a new host over the same
 * write path, which is how the tests check what a restart keeps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The title's menus: the main menu, options, help and credits, a new level and the custom level lists.
public class MenuTests : GameTest {
	// The options' two bars as drawn: the sound's value, then the music's.
	string[] Bars() { return game.Screen.Where(d => d.kind == "Box" && d.text != "").Select(d => d.text).ToArray(); }

	// From the title: a new level with the name, saved in the editor, and back to the title.
	void SaveNewLevel(string name) {
		Click("levelEditorButton");
		Click("newLevelButton");
		WaitFor("NEW_YORK");
		// The text field is clicked first so that Type goes into it; "User Level" shows once the
		// editor has opened the new level, and only then is it saved.
		game.Click(game.Screen.First(d => d.kind == "TextField"));
		game.Type(name);
		Click("okButton");
		WaitFor("User Level");
		Click("saveTab");
		LeaveEditor();
	}

	/// <summary>
	/// Leaves through the editor's return tab and the okButton that follows it, then waits for the
	/// title so that callers go on from there.
	/// </summary>
	void LeaveEditor() {
		Click("returnTab");
		Click("okButton");
		WaitFor("continueButton");
	}

	[Fact]
	public void TitleMenuOpensEachOfItsScreensAndExitQuits() {
		StartAtTitle();
		Click("continueButton");
		WaitFor("buttonUSA");
		Assert.Equal("Story", Application.loadedLevelName);
		Click("backButton");
		Click("garageButton");
		WaitFor("okButton");
		Assert.Equal("Garage", Application.loadedLevelName);
		Click("backButton");
		Click("levelEditorButton");
		WaitFor("newLevelButton");
		Assert.Null(game.Find("continueButton"));
		Click("backButton");
		Click("optionsButton");
		WaitFor("lessButton");
		Assert.Null(game.Find("continueButton"));
		Click("okButton");
		Click("exitButton");
		// Exit loads no scene to check, so the host's Quit flag is read instead.
		Assert.True(game.Quit);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void OptionsBarsSetTheVolumesAndKeepThemAcrossARestart() {
		StartAtTitle();
		Click("optionsButton");
		WaitFor("lessButton");
		// Both bars start full. The expected result below is 0.9 for the sound and 0.95 for the
		// music: two steps of 0.05 on one bar and one step on the other.
		Assert.Equal(new[] { "1", "1" }, Bars());
		game.Click(game.Screen.First(d => d.text == "lessButton"));
		game.Click(game.Screen.First(d => d.text == "lessButton"));
		Click("lessButton");
		game.Frames(1);
		Assert.Equal(new[] { "0.9", "0.95" }, Bars());
		// The music player's first AudioSource follows the music bar; the second plays the clicks
		// at the sound bar's value.
		AudioSource[] player = GameObject.Find("MusicPlayer").GetComponents<AudioSource>();
		Assert.Equal(0.95f, player[0].volume, 3);
		// The last click sounded at the effect volume.
		Assert.Equal(0.9f, player[1].played.Last().Value, 3);
		Click("okButton");
		WaitFor("continueButton");

		// A new host on the same write path, so what follows can only come from what the game
		// stored.
		StartAtTitle();
		// The boot scene's music plays from the title, before any click, at the stored volume.
		AudioSource music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal(0.95f, music.volume, 3);
		Click("optionsButton");
		WaitFor("lessButton");
		Assert.Equal(new[] { "0.9", "0.95" }, Bars());
		// Two more steps of 0.05 from 0.95 would reach 1.05, yet the music bar reads 1, so it
		// stops at its top while the sound stays at 0.9.
		Click("moreButton");
		Click("moreButton");
		Assert.Equal(new[] { "0.9", "1" }, Bars());
		// The music is compared exactly at its top value; the sound, reached by repeated float
		// steps, is compared to three places.
		Assert.Equal(1f, GlobalSettings.Instance.music_volume);
		Assert.Equal(0.9f, GlobalSettings.Instance.sfx_volume, 3);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void HelpPagesThroughThreePagesAndCreditsRollAndWrap() {
		StartAtTitle();
		// Counts only labels whose left edge lies inside the screen width, so labels placed past
		// the right edge are left out.
		System.Func<int> lines = () => game.Screen.Count(d => d.kind == "Label" && d.rect.x < Screen.width);
		// Help is opened twice, to check that it starts again at its first page and returns to the
		// title each time.
		for (int visit = 0; visit < 2; visit++) {
			Click("helpButton");
			WaitFor("Continue");
			// The three pages draw 5, 14 and 3 labels; the third Continue closes help.
			Assert.Equal(5, lines());
			Click("Continue");
			Assert.Equal(14, lines());
			Click("Continue");
			Assert.Equal(3, lines());
			Click("Continue");
			WaitFor("continueButton");
			Assert.Null(game.Find("Continue"));
		}

		Click("creditsButton");
		WaitFor("closeButton");
		// Skips to the credits' scroll view in draw order and takes the y of the last label drawn
		// right after it, stopping at the first control that is not a label.
		System.Func<float> lastLine = () => game.Screen.SkipWhile(d => d.kind != "ScrollView").Skip(1).TakeWhile(d => d.kind == "Label").Last().rect.y;
		float start = lastLine();
		game.Seconds(5);
		float later = lastLine();
		// In 5 s the last line moves up by 45 to 55 pixels, about 10 a second.
		Assert.InRange(start - later, 45, 55);
		// The roll's end comes at about 15 s: it starts over from the top.
		game.Seconds(11);
		// After the restart the line lies below where it was at 5 s but no lower than at the
		// start.
		Assert.InRange(lastLine(), later + 1, start);
		Click("closeButton");
		WaitFor("continueButton");
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void NewLevelCleansTheNameCyclesCitiesAndRefusesEmptyOrTakenNames() {
		StartAtTitle();
		Click("levelEditorButton");
		Click("newLevelButton");
		WaitFor("NEW_YORK");
		Click("okButton");
		WaitFor("Enter a name for your level!");
		// Prev from NEW_YORK wraps round to MOSCOW, and two Nexts from there reach LONDON.
		Click("PrevButton");
		WaitFor("MOSCOW");
		Click("NextButton");
		Click("NextButton");
		WaitFor("LONDON");
		game.Click(game.Screen.First(d => d.kind == "TextField"));
		game.Type("My level! is-the_best, #1 of them all");
		// Cleaning drops the "!", "-", "," and "#" and keeps letters, digits, spaces and
		// underscores, giving "My level isthe_best 1 of them all"; the field then holds its first
		// 24 characters.
		Assert.Equal("My level isthe_best 1 of", game.Screen.First(d => d.kind == "TextField").text);
		Click("okButton");
		WaitFor("User Level");
		Assert.Equal("Editor", Application.loadedLevelName);
		Assert.Contains(game.Screen, d => d.text == "My level isthe_best 1 of");
		// The editor reads the name and city from EditorSceneController's static fields, set by
		// the new-level menu.
		Assert.Equal("My level isthe_best 1 of", EditorSceneController.level_name);
		Assert.Equal(Models.Level.eCity.LONDON, EditorSceneController.city);
		Assert.Empty(game.Errors);
		Click("saveTab");
		LeaveEditor();

		Click("levelEditorButton");
		Click("newLevelButton");
		WaitFor("NEW_YORK");
		game.Click(game.Screen.First(d => d.kind == "TextField"));
		// The cleaned name from the first round is typed exactly, so it matches the saved file and
		// is refused; the game stays in the Title scene.
		game.Type("My level isthe_best 1 of");
		Click("okButton");
		WaitFor("Level already exists!");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void CustomLevelListsAreDisabledUntilALevelIsSavedThenLoadAndPlayIt() {
		StartAtTitle();
		Click("levelEditorButton");
		Click("loadLevelButton");
		Click("playLevelButton");
		// With nothing saved, neither list opens: no scroll view is drawn and the editor's own
		// menu stays.
		game.Frames(1);
		Assert.DoesNotContain(game.Screen, d => d.kind == "ScrollView");
		Assert.NotNull(game.Find("newLevelButton"));
		Click("backButton");

		SaveNewLevel("Mine");
		Click("levelEditorButton");
		Click("loadLevelButton");
		WaitFor("Mine");
		// The list is built from a prototype entry, which must not be drawn itself.
		Assert.Null(game.Find("levelButtonPrototype"));
		Click("Mine");
		WaitFor("User Level");
		Assert.Contains(game.Screen, d => d.text == "Mine");
		Assert.Equal("Editor", Application.loadedLevelName);
		Assert.Equal("Mine", UnityHelpers.FindObjectOfType<LevelBehaviour>().level_name);
		LeaveEditor();

		Click("levelEditorButton");
		Click("playLevelButton");
		Click("Mine");
		WaitFor("User Level");
		Assert.Contains(game.Screen, d => d.text == "Mine");
		// Picked from the play list, the same level opens in the Level scene instead of the
		// Editor.
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal("Mine", UnityHelpers.FindObjectOfType<LevelBehaviour>().level_name);

		// In the editor the story levels are listed too: a drag into the list from below it scrolls to the last one.
		StartAtTitle(editor: true);
		Click("levelEditorButton");
		Click("loadLevelButton");
		WaitFor("Mine");
		Rect list = game.Screen.First(d => d.kind == "ScrollView").rect;
		// Button 0 is held over three mouse moves, each with its own frame so the GUI sees the
		// drag in steps, and the release gets one more frame before the click.
		Host.SetMouseButton(0, true);
		foreach (float y in new[] { list.yMax + 5, list.yMax - 5, list.y + 5 }) {
			game.MoveMouse(new Vector2(list.center.x, y));
			game.Frames(1);
		}
		Host.SetMouseButton(0, false);
		game.Frames(1);
		Click("story/PARIS/market");
		WaitFor("slicesTab");
		// A story level opened in the editor keeps its "story/..." path as its level name.
		Assert.Equal("story/PARIS/market", EditorSceneController.level_name);
	}
}
