/*
 * Starts the game and checks the boot path: the splash scene for the first frames, then the title
 * menu, with no errors.
 */
using Xunit;

public class BootTests : GameTest {
	[Fact]
	public void SplashPlaysThenTitleMenuIsOnScreen() {
		Start();
		game.Frames(2);
		Assert.Equal("Splash", UnityEngine.Application.loadedLevelName);
		Assert.Null(game.Find("continueButton"));
		WaitFor("continueButton");
		Assert.Equal("Title", UnityEngine.Application.loadedLevelName);
		Assert.NotNull(game.Find("exitButton"));
		Assert.Empty(game.Errors);
	}
}
