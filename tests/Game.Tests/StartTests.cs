using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsLevelSelectAndARestartKeepsTheChosenLevel()
	{
		Player.Boot();
		string screen = Player.ScreenText();
		foreach (string caption in new string[] { "EASY", "NORMAL", "HARD", "TROJAN", "TRAPPED", "FORKED", "BLACK", "DRIP", "LAST", "OPTIONS", "HIGHSCORES" })
		{
			Assert.Contains(caption, screen);
		}
		Assert.Contains("label \"NORMAL\"", screen);

		Player.Tap(128, 140);
		Player.Restart();

		Assert.Equal(Levels.HARD_LEVEL_NAME, Preferences.GetSelectedLevelName());
		Assert.Contains("label \"HARD\"", Player.ScreenText());
		Assert.DoesNotContain("label \"NORMAL\"", Player.ScreenText());
	}
}
