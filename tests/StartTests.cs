/*
 * Checks that the intro scene stays for 29 frames and has given way to the titled main menu by
 * frame 32.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheIntroLoadsTheMainMenuAfterASecond()
	{
		Play.Scene("Intro");
		Play.Frames(29);
		Assert.Equal("Intro", Application.loadedLevelName);
		Play.Frames(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("MainScreen: SWORD KNIGHTS", Play.Show());
		Play.NoErrors();
	}
}
