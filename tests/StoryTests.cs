/*
 * Plays the story and survival modes through the host and checks what the world map, the level
 * lists, the result screen and the stored settings show. Settings, Skater and Timer look up the
 * live objects on each read, so they follow a restart. Ride drives a level to its end, and tests
 * that set campaign_levelprogress or highscores before OpenCity find the map opened to match.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The story's world map and level lists, a level's end and its result, and survival.
public class StoryTests : GameTest {
	static GlobalSettings Settings { get { return GlobalSettings.Instance; } }
	static Player Skater { get { return (Player)Object.FindObjectOfType(typeof(Player)); } }
	static TimerBehaviour Timer { get { return (TimerBehaviour)Object.FindObjectOfType(typeof(TimerBehaviour)); } }

	void OpenCity(string city) {
		Click("continueButton");
		Click(city);
		// Two frames after the city click, so its level list is drawn.
		game.Frames(2);
	}

	// Holds accelerate from the intro on, presses jump while the skater rolls up to 3 units before an obstacle's
	// x, waits for the result's buttons, where the won skater stays though accelerate is held, and lets go.
	void Ride(params float[] obstacles) {
		WaitFor("gamePauseButton");
		game.Hold("Accelerate");
		ASkater skater = Skater.GetComponent<ASkater>();
		// At most 3000 frames of riding, then up to 40 s more to wait for the result's buttons.
		for (int i = 0; i < 3000 && game.Find("Level accomplished!!") == null; i++) {
			float x = skater.transform.position.x;
			// Jumps only from the ground and only within 3 units before an obstacle's x.
			if (skater.IsOnGround && obstacles.Any(o => x >= o - 3 && x < o)) game.Press("Jump");
			game.Frames(1);
		}
		WaitFor("okButton", 40);
		float won = skater.transform.position.x;
		game.Seconds(1);
		Assert.Equal(won, skater.transform.position.x);
		game.Release("Accelerate");
	}

	[Fact]
	public void WorldMapAndLevelListsOpenUpToTheProgressAndAPickPlaysTheLevel() {
		StartAtTitle();
		OpenCity("buttonUSA");
		Assert.Null(game.Find("buttonUK"));
		// An open level is drawn with the "button" style; a locked one with "box".
		Assert.Equal("button", game.Find("Docks").style);
		Assert.Equal("box", game.Find("Rooftops").style);
		// Two backButtons are drawn; the one at the same x as Docks belongs to the list.
		game.Click(game.Screen.First(d => d.text == "backButton" && d.rect.x == game.Find("Docks").rect.x)); // the list's
		Assert.Null(game.Find("Docks"));
		Click("backButton");
		WaitFor("continueButton");

		// With progress 201 the map shows the UK and France but not Russia, and Rooftops opens.
		Settings.campaign_levelprogress = 201;
		Settings.highscore.SetScore("story/NEW_YORK/rooftops", 1234);
		Settings.highscore.SetTime("story/NEW_YORK/rooftops", 75);
		Settings.highscore.SetPerfect("story/NEW_YORK/rooftops");
		OpenCity("buttonUSA");
		Assert.NotNull(game.Find("buttonUK"));
		Assert.NotNull(game.Find("buttonFrance"));
		Assert.Null(game.Find("buttonRussia"));
		Assert.Equal("button", game.Find("Rooftops").style);
		Assert.Equal("bestScorePerfect", game.Find("1234").style);
		// The stored 75 s is shown as 01:15, and a perfect run draws its best score with the
		// "bestScorePerfect" style.
		Assert.NotNull(game.Find("01:15"));
		Click("Rooftops");
		WaitFor("Level 2");
		LevelBehaviour level = (LevelBehaviour)Object.FindObjectOfType(typeof(LevelBehaviour));
		Assert.Equal("story/NEW_YORK/rooftops", level.level_name);
		Assert.Equal(10, level.slices.Count);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AStoryLevelsResultCountsItsPartsKeepsTheBestAndMovesTheProgressOn() {
		StartAtTitle();
		OpenCity("buttonUSA");
		Click("Docks");
		Ride(13, 33);
		ScoreCounter counter = (ScoreCounter)Object.FindObjectOfType(typeof(ScoreCounter));
		// The time bonus is 1000 for each second under 50: a 30 s run gives (50 − 30) × 1000 =
		// 20000.
		int seconds = Mathf.RoundToInt(Timer.GetTime()), bonus = (50 - seconds) * 1000;
		int total = bonus + counter.Score + 5000; // no crash: the perfect bonus
		string time = Shuffle_.FormatAsTime(seconds);
		Assert.NotNull(game.Find(time));
		Assert.NotNull(game.Find(bonus.ToString()));
		Assert.NotNull(game.Find(counter.HighestCombo.ToString()));
		// The total is drawn twice, as the points and as the new best.
		Assert.Equal(2, game.Screen.Count(d => d.text == total.ToString())); // the points and the new best
		Assert.True(Settings.highscore.IsPerfect("story/NEW_YORK/docks"));
		Click("okButton");
		WaitFor("buttonUSA");
		// Finishing Docks moves the progress from 0 to 1.
		Assert.Equal(1, Settings.campaign_levelprogress);

		StartAtTitle();
		OpenCity("buttonUSA");
		Assert.Equal("button", game.Find("Rooftops").style);
		Assert.NotNull(game.Find(total.ToString()));
		Assert.NotNull(game.Find(time));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void TheLastLevelOfACityOpensTheNextCityWithItsPostcard() {
		StartAtTitle();
		Settings.campaign_levelprogress = 1;
		OpenCity("buttonUSA");
		Click("Rooftops");
		Ride(54, 83);
		Click("okButton");
		WaitFor("buttonUK");
		// Finishing Rooftops, USA's last level, moves the progress to 100.
		Assert.Equal(100, Settings.campaign_levelprogress);
		Assert.Contains(game.Screen, d => d.style == "postcardLondon");
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ACustomLevelRestartsAndItsOkGoesBackWithoutProgress() {
		Directory.CreateDirectory(Path.Combine(writePath, "xml/levels"));
		// Two flat slices and an end slice, with a new board at x 1200.
		File.WriteAllText(Path.Combine(writePath, "xml/levels/mine.xml"), "<Level city=\"PARIS\"><Slices>"
			+ "<Slice theme=\"wood\" mesh=\"Slices/Meshes/Flat\" /><Slice theme=\"wood\" mesh=\"Slices/Meshes/Flat\" />"
			+ "<Slice theme=\"wood\" mesh=\"Slices/Meshes/End\" /></Slices><Items><Item x=\"100\" y=\"100\" resource_path=\"Items/SpawnPoint\" />"
			+ "<Item x=\"1200\" y=\"100\" resource_path=\"Items/skateboard_1\" /></Items></Level>");
		StartAtTitle();
		Click("levelEditorButton");
		Click("playLevelButton");
		Click("mine");
		Ride();
		Assert.Contains(game.Screen, d => d.style == "Board02");
		Assert.True(Settings.IsBoardUnlocked(1));
		// The best is read after the first ride, so the second ride's screen must show it again.
		int best = Settings.highscore.GetScore("mine");
		Click("restartButton");
		Assert.Null(game.Find("okButton"));
		Assert.Equal(1f, Skater.transform.position.x, 1);
		Assert.True(Timer.GetTime() < 0.1f);
		Ride();
		Assert.NotNull(game.Find(best.ToString()));
		Click("okButton");
		WaitFor("buttonUSA");
		// A custom level leaves the story progress at 0.
		Assert.Equal(0, Settings.campaign_levelprogress);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void SurvivalRunsOnItsCountdownAndTheTableKeepsTheNamedScore() {
		StartAtTitle();
		Click("continueButton");
		Click("buttonSurvival");
		Click("playButton");
		WaitFor("Survival");
		WaitFor("00:29"); // from GO on, down from 30 s
		float start = Timer.GetTime();
		game.Hold("Accelerate");
		int frames = 0;
		for (; game.Find("+2s") == null; frames++) game.Frames(1);
		// Once "+2s" shows, the timer lies about 2 s above where counting down from start would
		// put it: start − frames × frame time + 2.
		Assert.InRange(Timer.GetTime() - (start - frames * Host.FrameTime), 1.9f, 2.1f);
		game.Press("Jump");
		// Waits up to 60 s for the game-over text.
		WaitFor("learn to play!!!", 60);
		game.Release("Accelerate");
		WaitFor("okButton", 30);
		Click("okButton");
		Assert.NotNull(game.Find("Please enter your name!"));
		game.Click(game.Screen.First(d => d.kind == "TextField"));
		game.Type("Ann");
		Click("okButton");
		// Exactly one entry is stored, with a score above 0.
		int score = Settings.survival_highscore.entries.Single().score;
		Assert.True(score > 0);

		StartAtTitle();
		Click("continueButton");
		Click("buttonSurvival");
		WaitFor("Ann");
		Assert.NotNull(game.Find(score.ToString()));
		Assert.Empty(game.Errors);
	}
}
