using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example's host in a write path of its own, as a player starts the program.
public abstract class GameTest : IDisposable {
	protected readonly string writePath = Path.Combine(Path.GetTempPath(), "skateboard-tests", Guid.NewGuid().ToString("N"));
	protected GameHost game;

	protected GameHost Start(bool editor = false) {
		Directory.CreateDirectory(writePath);
		game = new GameHost(writePath, editor);
		return game;
	}

	// Runs frames until a control showing the text is on screen.
	protected GUI.Drawn WaitFor(string text, float seconds = 10f) {
		for (int i = 0; i < seconds / Host.FrameTime; i++) {
			GUI.Drawn d = game.Find(text);
			if (d != null) return d;
			game.Frames(1);
		}
		throw new Exception("\"" + text + "\" never came on screen:\n" + game.ScreenText() + string.Join("\n", game.Errors));
	}

	protected void Click(string text) {
		WaitFor(text);
		Assert.True(game.Click(text), text);
	}

	protected GameHost StartAtTitle(bool editor = false) {
		Start(editor);
		WaitFor("continueButton");
		return game;
	}

	public void Dispose() {
		Host.SystemLanguage = SystemLanguage.English;
		if (Directory.Exists(writePath)) Directory.Delete(writePath, true);
	}
}
