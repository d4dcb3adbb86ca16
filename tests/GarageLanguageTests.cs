using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : GameTest {
	// A mouse drag across the garage's empty half, dx pixels to the right.
	void Drag(int dx) {
		game.Run("mouse 700 300");
		game.Run("mousedown");
		game.Run("mouse " + (700 + dx) + " 300");
		game.Run("mouseup");
	}

	// Once the boards have moved: they stand in a row, the front one is scaled up at the centre; its board number.
	int Front() {
		game.Seconds(1.2f);
		Transform[] boards = GameObject.Find("BoardSelector").transform.Cast<Transform>().ToArray();
		Assert.Equal(3, boards.Length);
		Assert.True(boards[0].position.x < boards[1].position.x && boards[1].position.x < boards[2].position.x);
		Transform front = boards.Single(b => b.localScale.x == 2f);
		Assert.Equal(0f, front.position.x, 3);
		Vector2 uv = front.FindChild("Board").renderer.materials[1].mainTextureOffset;
		return Enumerable.Range(0, 14).Single(i => SkateboardTextureHelper.GetUVOffsetOfSkin((SkateboardTextureHelper.SkateboardSkins)i) == uv);
	}

	[Fact]
	public void DraggingChoosesAmongTheUnlockedBoardsOkKeepsItBackDoesNot() {
		StartAtTitle();
		// Boards 2 and 5 unlocked through the game's settings, as the new-board item does.
		Singleton<GlobalSettings>.Instance.UnlockBoard(2);
		Singleton<GlobalSettings>.Instance.UnlockBoard(5);
		Click("garageButton");
		WaitFor("okButton");
		Assert.NotNull(game.Find("In the Garage Emily and her board can be customized."));
		Assert.Equal(0, Front());
		Drag(60);
		Assert.Equal(0, Front());
		Drag(-30);
		Assert.Equal(0, Front());
		Drag(-60);
		Assert.Equal(2, Front());
		Drag(-60);
		Drag(-60);
		Assert.Equal(5, Front());
		Click("okButton");
		WaitFor("continueButton");
		Assert.Null(game.Find("In the Garage"));
		// The skater rides the chosen board.
		Click("continueButton");
		Click("buttonUSA");
		Click("Docks");
		WaitFor("GO!");
		Assert.Equal(SkateboardTextureHelper.GetUVOffsetOfSkin(SkateboardTextureHelper.SkateboardSkins.Board06), GameObject.Find("Player").transform.FindChild("Board").renderer.materials[1].mainTextureOffset);
		Assert.Empty(game.Errors);

		Start();
		Click("garageButton");
		WaitFor("okButton");
		Assert.Equal(5, Front());
		Drag(60);
		Assert.Equal(2, Front());
		Click("backButton");
		Click("garageButton");
		WaitFor("okButton");
		Assert.Equal(5, Front());
		Assert.Equal(5, Singleton<GlobalSettings>.Instance.board);
		Assert.Empty(game.Errors);
	}
}

public class LanguageTests : GameTest {
	// The new-level menu's message for a missing name, in the chosen language.
	void NameMissingShows(string message) {
		if (game.Find("okButton") == null) {
			Click("levelEditorButton");
			Click("newLevelButton");
		}
		Click("okButton");
		WaitFor(message);
	}

	[Fact]
	public void TheSystemLanguageIsTheDefaultTheDebugPanelSwitchesItAndTheChoiceIsKept() {
		Host.SystemLanguage = SystemLanguage.French;
		StartAtTitle(editor: true);
		NameMissingShows("Donne un nom à ton niveau !");

		// Nothing picked: the next start follows the system language.
		Host.SystemLanguage = SystemLanguage.Italian;
		StartAtTitle(editor: true);
		NameMissingShows("Dai un nome al tuo livello!");
		Click("de");
		NameMissingShows("Gib deinem Level einen Namen!");
		Assert.NotNull(game.Find("pref lang: German"));
		Assert.Empty(game.Errors);

		StartAtTitle();
		Assert.Null(game.Find("pref lang"));
		Assert.DoesNotContain(game.Screen, d => d.text == "de");
		NameMissingShows("Gib deinem Level einen Namen!");
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AnUntranslatedSystemLanguageFallsBackToEnglish() {
		Host.SystemLanguage = SystemLanguage.Japanese;
		StartAtTitle(editor: true);
		NameMissingShows("Enter a name for your level!");
	}
}
