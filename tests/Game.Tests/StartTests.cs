/*
 * Boots the game and checks that the level-select screen shows every level caption, OPTIONS and
 * HIGHSCORES, with NORMAL selected and its description shown.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheLevelSelectScreenWithTheSelectedLevel()
	{
		Player.Boot();
		string screen = Player.ScreenText();
		foreach (string caption in new string[] { "EASY", "NORMAL", "HARD", "TROJAN", "TRAPPED", "FORKED", "BLACK", "DRIP", "LAST", "OPTIONS", "HIGHSCORES" })
		{
			Assert.Contains(caption, screen);
		}
		Assert.Contains("label \"NORMAL\"", screen);
		Assert.Contains("TWO ENTRANCES.", screen);
	}
}
