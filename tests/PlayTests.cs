/*
 * Plays levels through the host: Docks enters the first story level from the title, and Custom
 * writes a small level file of wooden slices and items into the write path and opens it through
 * the app's menu command. Go waits until the intro gives up control and then hooks the skater's
 * state machine, so the moves list holds each state entered from then on. The tests check that
 * list, the skater's position, speed and velocity, the score, the sounds played and the HUD's
 * drawn text against expected numbers, stepping frames with Until, which fails with the skater's x
 * and move once its time runs out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Playing a level: the intro, the moves, the camera, the HUD, pause, restart and the way back; crashes, falls,
// respawns, surfaces and grinds with their scores; the items and their effects; the letters' words.
public class PlayTests : GameTest {
	static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	static RigidSkater Skater { get { return Find<RigidSkater>(); } }
	/// <summary>
	/// The current state of the skater's move machine, by its StateID, such as "rolling", "air" or
	/// "crash".
	/// </summary>
	static string Move { get { return ((AMove)Skater.Moves.Current).StateID; } }
	static float X { get { return Skater.transform.position.x; } }
	static int Score { get { return Find<ScoreCounter>().Score; } }
	/// <summary>
	/// Takes the first object whose type is exactly T, not a subclass, and returns its collider's
	/// world bounds; tests use min.x and max.x as where a trigger or surface begins and ends.
	/// </summary>
	static Bounds Of<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().First(c => c.GetType() == typeof(T)).collider.bounds; }
	/// <summary>
	/// Every clip played so far by the music player's AudioSources, by name; tests look for an
	/// item's sound here to know it was picked up.
	/// </summary>
	static List<string> Sounds { get { return MusicPlayerBehaviour.instance.GetComponents<AudioSource>().SelectMany(a => a.played).Select(p => p.Key.name).ToList(); } }
	/// <summary>
	/// The clock is the first drawn text shaped like mm:ss.
	/// </summary>
	string Clock { get { return game.Screen.First(d => Regex.IsMatch(d.text, @"^\d\d:\d\d$")).text; } }
	/// <summary>
	/// The HUD draws the score as the control just before the clock.
	/// </summary>
	string HudScore { get { var s = game.Screen.ToList(); return s[s.FindIndex(d => d.text == Clock) - 1].text; } }
	/// <summary>
	/// Filled by the handler that Go adds; each entry is the StateID of the state being entered.
	/// </summary>
	readonly List<string> moves = new List<string>();

	// Runs frames until the condition holds.
	void Until(Func<bool> done, float seconds = 10f) {
		// The condition is checked before each frame, so one that already holds runs no frames;
		// the limit is seconds divided by the host's frame time.
		for (int i = 0; !done(); i++) {
			if (i > seconds / Host.FrameTime) Assert.Fail("timed out at x " + X + " in " + Move + "\n" + string.Join("\n", game.Errors));
			game.Frames(1);
		}
	}
	/// <summary>
	/// Presses jump on the first frame the skater is past x.
	/// </summary>
	void JumpAt(float x) { Until(() => X > x); game.Press("Jump"); }
	// Plays the first story level, or a level file written to the write path (slices by mesh name, items as name:x).
	void Docks() { StartAtTitle(); Click("continueButton"); Click("buttonUSA"); Click("Docks"); Go(); }
	void Go() {
		WaitFor("GO!");
		Until(() => !Find<LevelIntro>().enabled);
		// Hooked only after the intro, so states entered before then are not recorded; the first
		// ones recorded in a ride are land, acceleration and rolling.
		Skater.Moves.StateChange += (s, e) => moves.Add(((AMove)((FSMStateChangeEventArgs<IFSMState<ASkater>>)e).next).StateID);
	}
	/// <summary>
	/// Custom("rail", "Flat Flat Rail Flat Flat") writes five slices with meshes
	/// "Slices/Meshes/Flat" and "Slices/Meshes/Rail"; each "name:x" item becomes an Item with that
	/// x, y 100 and resource_path "Items/name", after a SpawnPoint at x 100 that every level gets.
	/// With slices null no file is written, and the command opens whatever the name finds.
	/// </summary>
	void Custom(string name, string slices = "Flat Flat Flat", string items = "") {
		Directory.CreateDirectory(Path.Combine(writePath, "xml/levels"));
		if (slices != null) File.WriteAllText(Path.Combine(writePath, "xml/levels/" + name + ".xml"), "<Level city=\"LONDON\"><Slices>"
			+ string.Concat(slices.Split(' ').Select(s => "<Slice theme=\"wood\" mesh=\"Slices/Meshes/" + s + "\" />")) + "</Slices><Items>"
			+ string.Concat(("SpawnPoint:100 " + items).Trim().Split(' ').Select(i => "<Item x=\"" + i.Split(':')[1] + "\" y=\"100\" resource_path=\"Items/" + i.Split(':')[0] + "\" />"))
			+ "</Items></Level>");
		// A running host is kept unless game was set to null, as the item test does for each item.
		if (game == null) StartAtTitle();
		Obdalio.App.Instance.Menu.Execute("/level/custom/" + name);
		Go();
	}

	[Fact]
	public void TheIntroGivesControlAtGoAndTheSkaterRidesJumpsAndPausesRestartsAndLeaves() {
		StartAtTitle(); Click("continueButton"); Click("buttonUSA"); Click("Docks");
		// Holding accelerate during the countdown leaves the skater at x 1 without control.
		WaitFor("Level startet in... 3");
		game.Hold("Accelerate");
		WaitFor("Level startet in... 1");
		Assert.Equal(1f, X, 2);
		Assert.False(Skater.controllable);
		Go();
		Until(() => Skater.Speed > 5 && Move == "rolling");
		Assert.Equal(new[] { "land", "acceleration", "rolling" }, moves.Take(3));
		// The camera stays between 0 and 10 units ahead of the skater.
		Assert.InRange(Find<FollowerCam>().transform.position.x - X, 0f, 10f);
		JumpAt(Of<ObstacleTrigger>().min.x - 3.5f);
		Until(() => Move == "air");
		// Jump is pressed again in the air with accelerate released; the moves show one jump only.
		game.Release("Accelerate");
		game.Press("Jump");
		Until(() => Move == "rolling");
		Assert.Equal(new[] { "jump", "air", "land", "rolling" }, moves.Skip(moves.Count - 4));
		Until(() => Move == "idle"); // the board's friction brings it to rest
		Assert.Equal(0f, Skater.Velocity.x);
		Assert.NotEqual("00:00", Clock);
		Assert.Equal(Score.ToString(), HudScore);
		// While paused, both the clock and the skater's x stay the same for a second.
		Click("gamePauseButton");
		string paused = Clock; float x = X;
		game.Seconds(1);
		Assert.Equal(paused, Clock);
		Assert.Equal(x, X);
		Click("unpauseButton");
		// 1.1 s, more than a whole second, so the mm:ss clock must have moved on.
		game.Seconds(1.1f);
		Assert.NotEqual(paused, Clock);
		// Restart puts the skater back at x 1 with the clock and score at zero.
		Click("restartLevelButton");
		game.Frames(1);
		Assert.Equal(1f, X, 2);
		Assert.Equal("00:00", Clock);
		Assert.Equal("0", HudScore);
		Click("backToMenuButton");
		// While the leave question shows, the skater has no control and the timer stands still.
		WaitFor("Do you really want to leave the level?");
		Assert.False(Skater.controllable);
		game.Seconds(0.5f);
		float asked = Find<TimerBehaviour>().GetTime();
		game.Seconds(1);
		Assert.Equal(asked, Find<TimerBehaviour>().GetTime());
		Click("backButton");
		WaitFor("gamePauseButton");
		// Back resumes play: control returns and time runs at full speed again.
		Assert.True(Skater.controllable);
		Assert.Equal(1f, Time.timeScale);
		Click("backToMenuButton");
		Click("okButton");
		WaitFor("continueButton");
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void MovesKeepToTheirTransitions() {
		// The level ends in spikes, which bring the crash below.
		Custom("flat", "Flat Flat Flat Flat Spikes");
		game.Hold("Accelerate");
		Until(() => X > 15);
		Assert.InRange(Skater.Velocity.x, 6f, Skater.maxSpeed - 0.5f); // rolling takes no push near the top speed
		game.Press("Jump");
		Until(() => Move == "air");
		float vy = Skater.Velocity.y;
		game.Press("Jump");
		game.Seconds(0.3f);
		// Over 0.3 s the upward speed falls by more than 2, so the second press gave no new push.
		Assert.True(Skater.Velocity.y < vy - 2); // no second jump in the air
		Until(() => Move == "crash");
		game.Release("Accelerate");
		game.Press("Jump");
		game.Seconds(1.5f);
		Assert.Equal("crash", Move); // a crash holds until the respawn, whatever the buttons
		Until(() => Move == "land");
		// Acceleration entries come and go while accelerate is held and are filtered out; after
		// the crash the skater passes through air to land.
		Assert.Equal(new[] { "jump", "air", "land", "rolling", "crash", "air", "land" }, moves.SkipWhile(m => m != "jump").Where(m => m != "acceleration"));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void AnObstacleCrashesAndAGapDropsTheSkaterAndEachRespawnsItAfterTheCrashTimeAndAJumpScores() {
		Docks();
		Bounds box = Of<ObstacleTrigger>(), gap = Of<FallTrigger>();
		game.Hold("Accelerate");
		// The first pass rides into the obstacle; the second jumps it 3.5 units early and rides on
		// into the gap.
		foreach (string end in new[] { "crash", "fall" }) {
			if (end == "fall") {
				JumpAt(box.min.x - 3.5f);
				Until(() => Move == "air");
				int before = Score;
				Until(() => Move == "rolling");
				// The jump's points, drawn on the PlayerAttachedScore text, are added when the
				// skater lands.
				Assert.Equal(before + int.Parse(Find<PlayerAttachedScore>().GetComponent<TextMesh>().text), Score);
			}
			Until(() => Move == end);
			// A crash comes before the obstacle's left edge; a fall comes inside the gap's bounds.
			Assert.InRange(X, end == "crash" ? 0 : gap.min.x, end == "crash" ? box.min.x : gap.max.x);
			float crashed = Time.time;
			Until(() => X < 2);
			// Getting back below x 2 takes 2 to 2.1 s after the crash or fall.
			Assert.InRange(Time.time - crashed, 2f, 2.1f);
		}
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ARailGrindsToItsEndAndTheLandingAddsTheGrindCounterAndTheTrick() {
		Custom("rail", "Flat Flat Rail Flat Flat");
		game.Hold("Accelerate");
		JumpAt(Of<Grind>().min.x - 4);
		Until(() => Move == "grind");
		int before = Score;
		Until(() => Move != "grind");
		Assert.Equal("air", Move);
		// The grind ends at the rail's end: the skater goes into the air within 1 unit past it.
		Assert.InRange(X, Of<Grind>().max.x, Of<Grind>().max.x + 1);
		Until(() => Move == "rolling");
		Assert.Equal(new[] { "jump", "air", "grind", "air", "land", "acceleration", "rolling" }, moves.SkipWhile(m => m != "jump"));
		// The landing adds both the grind counter's text and the trick's text.
		Assert.Equal(before + int.Parse(Find<TextMeshScript>().GetComponent<TextMesh>().text) + int.Parse(Find<PlayerAttachedScore>().GetComponent<TextMesh>().text), Score);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void CrashTriggersRespawnAtTheLastSpawnPointAndToxicOilAndPuddleAct() {
		Custom("test_level", null);
		game.Hold("Accelerate");
		JumpAt(30.5f);
		Until(() => Move == "crash");
		Assert.InRange(X, 54, Of<CrashTrigger>().min.x); // the spikes, past the second spawn point
		Until(() => X < 60);
		// The respawn puts the skater at the second spawn point, (54, 1, 0).
		Assert.Equal(new Vector3(54, 1, 0), Skater.transform.position);
		JumpAt(75);
		Until(() => !Skater.controllable);
		// The jump at 75 ends with the skater losing control; the time is taken on that frame.
		float paralyzed = Time.time;
		foreach (var (surface, factor) in new[] { (Of<OilSurface>(), 1.5f), (Of<PuddleSurface>(), 1 / 1.5f) }) {
			Until(() => X > surface.min.x);
			float speed = Skater.Speed;
			Until(() => X > surface.max.x);
			// Across the oil the speed grows by more than 1.5 times; across the puddle it falls
			// below 1/1.5 of its entry speed.
			Assert.True(factor > 1 ? Skater.Speed > speed * factor : Skater.Speed < speed * factor);
		}
		Until(() => Skater.controllable);
		// Control comes back 2 to 2.05 s after it was lost.
		Assert.InRange(Time.time - paralyzed, 2f, 2.05f);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void ItemsActWithTheirMessageAndSoundAndTheTriggerOnceOnesStayTakenAfterARespawn() {
		StartAtTitle();
		// Progress 100 opens the UK and its Riverside level.
		GlobalSettings.Instance.campaign_levelprogress = 100;
		Click("continueButton"); Click("buttonUK"); Click("Riverside");
		Go();
		game.Hold("Accelerate");
		Until(() => Sounds.Contains("ITEM_RAIN"));
		game.Frames(1);
		Assert.NotNull(game.Find("Es regnet!"));
		Assert.True(Find<WeatherEffectObject>().IsEmitting());
		Until(() => Sounds.Contains("ITEM_SCORE_MULTIPLIER"));
		game.Frames(1);
		Assert.NotNull(game.Find("Score Multiplier"));
		Assert.Equal(2, Find<ScoreCounter>().Multiplier);
		Click("gamePauseButton"); // the message holds while time stands still and fades on after
		Click("unpauseButton");
		game.Frames(1);
		Assert.NotNull(game.Find("Score Multiplier"));
		Until(() => Move == "crash"); // the wall
		Until(() => X < 2);
		// Lists each item that has no "_" and is not a spawn point, "(Clone)" stripped, "+" if
		// active and "-" if not: after the respawn Rain is back, but the Multiplier stays taken.
		Assert.Equal("Rain+ Multiplier-", string.Join(" ", Find<LevelBehaviour>().items.Where(i => !i.name.Contains("_") && !i.name.Contains("Spawn")).Select(i => i.name.Replace("(Clone)", "") + (i.gameObject.active ? "+" : "-"))));
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void EachItemKindDoesWhatItsEffectSaysUntilItsTimeRunsOut() {
		Func<FollowerCam> cam = Find<FollowerCam>;
		Func<bool> speed16 = () => Skater.maxSpeed == 16, emitting = () => Find<WeatherEffectObject>().IsEmitting(), floating = () => !Skater.controllable && Find<Player>().jet_pack.active;
		// Each row gives the item, its message (null when none is checked), its sound, a check
		// that its effect is on, and its duration in seconds (0 when no end is checked).
		foreach (var (item, message, sound, on, time) in new (string, string, string, Func<bool>, float)[] {
				("Boost", "Boost", "ITEM_BOOST", () => Skater.Velocity.x > 10, 0), ("BulletTime", "Slow Motion", "ITEM_BULLETTIME", () => Time.timeScale == 0.5f, 2.5f),
				("CamFlip", "Die Welt dreht sich", "ITEM_CAMFLIP", () => !cam().animation.IsPlaying("FlipCamera_RotationBack"), 5), ("ExtraPoints", null, "ITEM_GENERIC", () => Score == 100, 0),
				("FastForward", null, "ITEM_GENERIC", () => Time.timeScale == 2, 10), ("Float", "Float", "ITEM_JETPACK", floating, 2.5f),
				("Multiplier", "Score Multiplier", "ITEM_SCORE_MULTIPLIER", () => Find<ScoreCounter>().Multiplier == 2, 5), ("SpeedLimit", "Speed Limit", "ITEM_SPEED_LIMIT", speed16, 5),
				("Spring", "Spring", "ITEM_SPRING", () => Skater.Velocity.y > 5, 0), ("TimeBonus", "-2s", "ITEM_TIME_BONUS", () => Find<TimerBehaviour>().GetTime() < 0.1f, 0),
				("ZoomOut", "Camera Zoom", "ITEM_ZOOM", () => cam().orthoDistanceScale == 1.4f, 3.5f), ("Rain", "Es regnet!", "ITEM_RAIN", emitting, 5), ("Snow", "Es schneit!", "ITEM_SNOW", emitting, 5),
				("skateboard_1", "New board!", "ITEM_NEW_BOARD", () => GlobalSettings.Instance.IsBoardUnlocked(1), 0), ("Letter_A", "A", "ITEM_LETTER", () => Find<IngameHUD>().menu.HUDLetters.Text == "A", 0),
				("Teleporter", "Portal", "ITEM_TELEPORT", () => X > 24, 0) }) {
			// Clearing game makes Custom start a fresh host for each item.
			game = null;
			// The item lies at x 400; the teleporter gets its target at 2500 as well, so its check
			// is that the skater is past x 24.
			Custom(item, "Flat Flat Flat Flat", item + ":400" + (item == "Teleporter" ? " Target:2500" : ""));
			game.Hold("Accelerate");
			Until(() => Sounds.Contains(sound));
			// One more frame after the sound, so the item's message is drawn.
			game.Frames(1);
			float start = Time.time;
			Assert.True(message == null || game.Find(message) != null, item);
			Assert.True(on() && (item != "CamFlip" || cam().animation.IsPlaying("FlipCamera_Rotation")), item);
			Assert.Empty(game.Errors);
			if (time == 0) continue;
			// The effect must still be on 0.1 s before its time ends and off 0.1 s after.
			Until(() => Time.time > start + time - 0.1f);
			Assert.True(on(), item);
			Until(() => Time.time > start + time + 0.1f);
			Assert.False(on(), item);
			Assert.Empty(game.Errors);
		}
	}

	[Fact]
	public void ASecondPickupRefreshesTheRunningEffectAndTheNewBoardIsUnlockedOnce() {
		// Boards at 300 and 800, speed limits at 500 and 600.
		Custom("refresh", "Flat Flat Flat Flat Flat Flat Flat Flat Flat Flat", "skateboard_1:300 SpeedLimit:500 SpeedLimit:600 skateboard_1:800");
		game.Hold("Accelerate");
		Until(() => Skater.maxSpeed == 16);
		float start = Time.time;
		Until(() => X > 9);
		game.Release("Accelerate");
		Assert.NotNull(game.Find("Speed Limit"));
		// By x 9, just past the second board, no "New board!" message is on screen, though both
		// pickups played the sound.
		Assert.Null(game.Find("New board!"));
		Assert.Equal(2, Sounds.Count(n => n == "ITEM_NEW_BOARD"));
		// Counting from the first limit, it still holds at 9.8 s and is back to 8 by 10.2 s, so
		// the two pickups keep it about 10 s.
		Until(() => Time.time > start + 9.8f);
		Assert.Equal(16, Skater.maxSpeed);
		Until(() => Time.time > start + 10.2f);
		Assert.Equal(8, Skater.maxSpeed);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void LettersSpellingAListedWordGiveItsBonusOnce() {
		Docks();
		game.Hold("Accelerate");
		// The word and its bonus are drawn as one text.
		WaitFor("MEOW\n2500");
		game.Seconds(1);
		// A second later the score is exactly 2500, so the bonus was counted once.
		Assert.Equal(2500, Score);
		Assert.Empty(game.Errors);
	}

	[Fact]
	public void LettersMoreThanThreeSecondsApartSpellNothing() {
		// V, E, X, L, E are close together; the Y lies far along at 3500.
		Custom("words", "Flat Flat Flat Flat", "Letter_V:300 Letter_E:400 Letter_X:500 Letter_L:600 Letter_E:700 Letter_Y:3500");
		game.Hold("Accelerate");
		Until(() => X > 8);
		Assert.NotNull(game.Find("VEXLE"));
		Until(() => X > 36);
		// The Y starts a fresh row of letters, and no word bonus reached the score.
		Assert.Contains(game.Screen, d => d.text == "Y");
		Assert.Equal(0, Score);
		Assert.Empty(game.Errors);
	}
}
