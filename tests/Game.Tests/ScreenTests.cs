/*
 * Taps the stage at fixed control positions to check the level-select screen, the in-game score
 * bar and tower bar, the game-over bar, the highscores screen, and when a button fires. The
 * positions are stage coordinates, and one position may mean a different control on each screen,
 * as HELP toggles mute in a game. StartGameAndAbandonIt ends a game through the options dialog,
 * which leads to the defeat screen that several tests start from. Half-second waits give a dialog
 * time to open or close before the next tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	// Control positions as the screens lay them out (stage coordinates).
	static readonly Vector2 HELP = UIConstants.SCORE_BAR_LEFT_BUTTON_POS;
	static readonly Vector2 GEARS = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS;
	static readonly Vector2 WAVES = UIConstants.SCORE_BAR_POS;
	/// <summary>
	/// The four bar buttons sit on one row, 120 apart; PLAY lies on the same row.
	/// </summary>
	static readonly Vector2 BAR_1 = new Vector2(-180, -264);
	static readonly Vector2 BAR_2 = new Vector2(-60, -264);
	static readonly Vector2 BAR_3 = new Vector2(60, -264);
	static readonly Vector2 BAR_4 = new Vector2(180, -264);
	static readonly Vector2 PLAY = new Vector2(120, -264);
	static readonly Vector2 DIALOG_CLOSE = new Vector2(190, 222);
	static readonly Vector2 ABANDON = new Vector2(0, 4);
	static readonly Vector2 BOARD = new Vector2(-100, 100);
	static readonly Vector2 PLACED_TOWER = new Vector2(-96, 156);

	static void Tap(Vector2 p)
	{
		Player.Tap(p.x, p.y);
	}

	static void StartGameAndAbandonIt()
	{
		Tap(PLAY);
		// GEARS opens the options dialog during a game, and ABANDON in it ends the game in defeat.
		Tap(GEARS);
		Player.Wait(0.5f);
		Tap(ABANDON);
		Player.Wait(0.5f);
	}

	[Fact]
	public void LevelSelectIgnoresTapsUnderADialogAndPlayStartsTheSelectedLevel()
	{
		Player.Boot();
		Tap(HELP);
		// With the help dialog open, a level-button tap and a Play tap are both ignored, so NORMAL
		// stays selected and the select screen stays up.
		Player.Tap(-128, 140);
		Tap(PLAY);
		Assert.Equal(Levels.NORMAL_LEVEL_NAME, Preferences.GetSelectedLevelName());
		Assert.Contains("sprite select_easy", Player.ScreenText());

		Tap(DIALOG_CLOSE);
		Player.Wait(0.5f);
		Tap(PLAY);

		string screen = Player.ScreenText();
		Assert.DoesNotContain("sprite select_easy", screen);
		Assert.Contains("label \"SCORE\"", screen);
		Assert.Equal(Levels.NORMAL_LEVEL_NAME, CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetName());
	}

	[Fact]
	public void ScoreBarMutesAndSendsTheNextWave()
	{
		Player.Boot();
		Tap(PLAY);
		Assert.Contains("sprite button_icon_sound", Player.ScreenText());

		// During a game the HELP position is the mute toggle, which also sets the listener volume
		// to zero.
		Tap(HELP);
		Assert.True(Preferences.IsMuteSound());
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("sprite button_icon_mute", Player.ScreenText());
		Assert.DoesNotContain("sprite button_icon_sound", Player.ScreenText());

		Assert.DoesNotContain("3/50", Player.ScreenText());
		// Tapping the wave display sends the next wave; the label changes only after a frame.
		Tap(WAVES);
		Player.Frame();
		Assert.Contains("label \"3/50\\nMUTATOR\"", Player.ScreenText());
	}

	[Fact]
	public void TowerBarShowsUnaffordableCostsInRed()
	{
		Player.Boot();
		TestGame.TapPlay();
		FLabel[] labels = TestGame.VisibleNodes(Futile.stage).OfType<FLabel>().ToArray();
		// A cost of 5 is affordable at the start and shows white; a cost of 100 is not and shows
		// red.
		Assert.Equal(Color.white, labels.First(label => label.text == "5").color);
		Assert.Equal(Color.red, labels.First(label => label.text == "100").color);
	}

	[Fact]
	public void GameOverShowsTheResultAndItsBarLeadsOn()
	{
		Player.Boot();
		StartGameAndAbandonIt();

		string screen = Player.ScreenText();
		Assert.Contains("sprite defeat", screen);
		Assert.Contains("label \"NORMAL (PAR TIME 25:00)\"", screen);
		Assert.Contains("label \"BEAT LEVEL FOR TIME BONUS!\"", screen);
		Assert.Contains("label \"DOWNLOAD\\nA NEW APP\\nFROM OUR\\nSPONSOR!\"", screen);

		// BAR_4 on the game-over bar starts a new game.
		Tap(BAR_4);
		Assert.Contains("label \"SCORE\"", Player.ScreenText());
		Tap(GEARS);
		// After more than 600 seconds of play, abandoning makes an interstitial due; BAR_3 clears
		// that flag and returns to level select.
		Player.Wait(601f);
		Tap(ABANDON);
		Player.Wait(0.5f);
		Assert.True(CyberspaceDefenderBehaviour.INSTANCE.IsTimeForInterstitial());
		Tap(BAR_3);
		Assert.False(CyberspaceDefenderBehaviour.INSTANCE.IsTimeForInterstitial());
		Assert.Contains("sprite select_easy", Player.ScreenText());

		StartGameAndAbandonIt();
		// BAR_2 on the game-over bar opens highscores.
		Tap(BAR_2);
		Assert.Contains("sprite highscores", Player.ScreenText());
	}

	[Fact]
	public void HighscoresListTheSelectedLevelsTableAndLeadBackOrIntoAGame()
	{
		Player.Boot();
		// Selects HARD, and BAR_2 on the level-select bar opens its highscores table.
		Player.Tap(128, 140);
		Tap(BAR_2);

		string screen = Player.ScreenText();
		// The rows sit on the board, 12 above the screen's centre, as the title and level do.
		Assert.Contains("label \"1.\" (-192, 72)", screen);
		Assert.Contains("label \"10.\" (-192, -144)", screen);
		Assert.Contains("label \"HARD (PAR TIME 25:00)\"", screen);
		// Names and scores appear only after a short wait.
		Player.Wait(1f);
		Assert.Contains("label \"AAA\" (-72, 72)", Player.ScreenText());
		Assert.Contains("label \"10000\" (192, 72)", Player.ScreenText());

		// BAR_1 on the highscores bar opens the options dialog.
		Tap(BAR_1);
		Player.Wait(0.5f);
		Assert.Contains("label \"OPTIONS\" (0, 222)", Player.ScreenText());
		Tap(DIALOG_CLOSE);
		Player.Wait(0.5f);

		// BAR_2 leads back to level select with HARD still highlighted; pressing it again reopens
		// highscores, where the tap at PLAY starts HARD.
		Tap(BAR_2);
		Assert.Contains("sprite select_hard_highlighted", Player.ScreenText());
		Tap(BAR_2);
		Tap(PLAY);
		Assert.Equal(Levels.HARD_LEVEL_NAME, CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetName());
	}

	[Fact]
	public void AButtonFiresOnlyOnAReleaseOverItAndNotWhileHidden()
	{
		Player.Boot();
		// Pressed on PLAY but released elsewhere, the button does not fire.
		Player.Down(PLAY.x, PLAY.y);
		Player.Up(PLAY.x, 0);
		Assert.Contains("sprite select_easy", Player.ScreenText());

		Player.Down(PLAY.x, PLAY.y);
		// A release 100 to the right and 20 up still lands on PLAY, so the game starts.
		Player.Move(PLAY.x + 100, PLAY.y + 20);
		Player.Up(PLAY.x + 100, PLAY.y + 20);
		Assert.DoesNotContain("sprite select_easy", Player.ScreenText());

		// The hidden placing bar's wide PLACE button lies over SELL of the selected-tower bar.
		Player.Tap(-198, -264);
		// After the tower-bar tap, tapping the board and then the placed tower opens the
		// selected-tower bar.
		Tap(BOARD);
		Player.Frame();
		Tap(PLACED_TOWER);
		Player.Frame();
		// BAR_2 must reach SELL and not the hidden PLACE button lying under it, which the SELLING
		// label confirms.
		Tap(BAR_2);
		Player.Frame();
		Assert.Contains("label \"SELLING...\"", Player.ScreenText());
	}
}
