/*
 * Drives the game through the Player harness to check level selection, each level's board, home
 * tile, tower limits and waves, the defeat and victory endings, when a level counts as finished,
 * and par time. The helpers turn a grid index or a tile coordinate into a stage tap or into the
 * exact text ScreenText prints, so assertions can match whole screen lines. Each test starts with
 * Player.Boot, then usually taps a level button and Play before reading the running level through
 * CyberspaceDefenderBehaviour.INSTANCE. The last two tests construct levels directly and drive
 * them with Update instead of the UI.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// Index of each level's button in the level-select grid, row by row.
	const int EASY = 0, NORMAL = 1, HARD = 2, TROJAN_SWARM = 3, TRAPPED = 4, FORKED_PATH = 5, BLACK_ICE = 6, DRIP_FEED = 7, LAST_STAND = 8;

	/// <summary>
	/// The board is cut into 15 cells a side and each button covers 4 of them, so a button's centre
	/// lies 3.5 cells in plus 4 per column or row; column is index % 3 and row is index / 3. For
	/// BLACK_ICE (6) that is column 0, row 2, giving x = left + 3.5 cells and y = top − 11.5 cells.
	/// </summary>
	static void TapLevelButton(int index)
	{
		float size = UIConstants.BOARD_SIZE / 15f;
		Player.Tap(UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + size * (3.5f + 4 * (index % 3)),
			UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - size * (3.5f + 4 * (index / 3)));
	}

	/// <summary>
	/// Returns the screen line for the cpu sprite at the centre of tile (x, y), with y counted down
	/// from the board's top edge. Both coordinates are rounded to whole numbers with the invariant
	/// culture so the text matches ScreenText whatever the machine's locale.
	/// </summary>
	static string CpuAt(int x, int y)
	{
		float sx = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + (x + 0.5f) * UIConstants.BOARD_TILE_SIZE;
		float sy = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - (y + 0.5f) * UIConstants.BOARD_TILE_SIZE;
		return "sprite cpu (" + sx.ToString("0", CultureInfo.InvariantCulture) + ", " + sy.ToString("0", CultureInfo.InvariantCulture) + ")";
	}

	static Level CurrentLevel
	{
		get { return CyberspaceDefenderBehaviour.INSTANCE.currentLevel; }
	}

	static void KillAllCreeps(Board board)
	{
		// Iterates a copy because a killed creep can change the creep list, and killed trojans
		// split into new creeps.
		foreach (Creep creep in board.GetCreepList().ToArray())
		{
			creep.Hit(1e9f, 1f);
		}
	}

	[Fact]
	public void SelectingALevelShowsItsBoardAndIsKeptAfterARestart()
	{
		Player.Boot();
		// After boot NORMAL is selected, and its cpu stands on tile (18, 18).
		Assert.Contains(CpuAt(18, 18), Player.ScreenText());

		TapLevelButton(BLACK_ICE);
		Player.Wait(1);

		string screen = Player.ScreenText();
		Assert.Contains("sprite select_black_ice_highlighted", screen);
		Assert.DoesNotContain("sprite select_normal_highlighted", screen);
		Assert.Contains("sprite bg_black_ice", screen);
		Assert.Contains(CpuAt(10, 18), screen);
		Assert.Contains("label \"BLACK ICE\"", screen);
		Assert.Contains("label \"A BLACK ICE TOWER\\nGUARDS THE MIDDLE.\"", screen);
		Assert.DoesNotContain("label \"NORMAL\"", screen);

		// The highlight, background and cpu position must survive a restart, so the selection has
		// to be stored and not only held in memory.
		Player.Restart();
		screen = Player.ScreenText();
		Assert.Contains("sprite select_black_ice_highlighted", screen);
		Assert.Contains("sprite bg_black_ice", screen);
		Assert.Contains(CpuAt(10, 18), screen);
	}

	/// <summary>
	/// Each row gives the level button, its background sprite, the cpu tile, how many creeps should
	/// be on the board once the first wave has spawned, the first wave label, and the tower-bar
	/// count labels in screen order joined by |.
	/// </summary>
	[Theory]
	[InlineData(EASY, "bg_easy", 18, 18, 1, "1/50\\nVIRUS", "COUNT: 3")]
	[InlineData(HARD, "bg_hard", 18, 18, 2, "1/50\\nVIRUS", "COUNT: 1")]
	[InlineData(TROJAN_SWARM, "bg_trojan_swarm", 18, 18, 2, "1/50\\nTROJAN", "COUNT: 2")]
	[InlineData(TRAPPED, "bg_surrounded", 10, 10, 4, "1/50\\nVIRUS", "COUNT: 2")]
	[InlineData(FORKED_PATH, "bg_forked_path", 10, 9, 2, "1/50\\nVIRUS", "COUNT: 2")]
	[InlineData(BLACK_ICE, "bg_black_ice", 10, 18, 2, "1/50\\nVIRUS", "COUNT: 2")]
	[InlineData(DRIP_FEED, "bg_drip_feed", 10, 4, 2, "1/50\\nVIRUS", "COUNT: 4|COUNT: 1|COUNT: 2|COUNT: 1")]
	[InlineData(LAST_STAND, "bg_last_stand", 18, 18, 2, "1/INF.\\nVIRUS", "COUNT: 4|COUNT: 1|COUNT: 1")]
	public void PlayingALevelShowsItsBoardTowerLimitsAndWaves(int level, string background, int homeX, int homeY, int entrances, string firstWave, string countLabels)
	{
		Player.Boot();
		TapLevelButton(level);
		TestGame.TapPlay();

		string screen = Player.ScreenText();
		Assert.Contains("sprite " + background, screen);
		Assert.Contains(CpuAt(homeX, homeY), screen);
		// Each line starts with label and a quote, so the label text begins at index 7 and runs to
		// the next quote; label "COUNT: 3" yields COUNT: 3.
		IEnumerable<string> counts = TestGame.ScreenLines("label \"COUNT: ").Select(line => line.Substring(7, line.IndexOf('"', 7) - 7));
		Assert.Equal(countLabels, string.Join("|", counts));
		Assert.Contains("label \"" + firstWave + "\"", screen);

		// At 30.5 seconds each entrance has let in exactly one creep, and the wave label has not
		// yet reached 4/.
		Player.Wait(30.5f);
		Assert.Equal(entrances, CurrentLevel.GetBoard().GetCreepCount());
		Assert.DoesNotContain("label \"4/", Player.ScreenText());

		// N sends a wave early, which brings the wave label to 4/.
		Player.Key(KeyCode.N);
		Assert.Contains("label \"4/", Player.ScreenText());
	}

	[Fact]
	public void BlackIceStartsWithItsTowerInTheRing()
	{
		Player.Boot();
		TapLevelButton(BLACK_ICE);
		TestGame.TapPlay();

		List<Tower> towers = CurrentLevel.GetBoard().GetTowerList();
		Assert.Single(towers);
		Assert.Equal(BlackIceTower.NAME, towers[0].GetName());
		// The level begins with one Black Ice tower already placed on tile (9, 9).
		Assert.Equal(9, towers[0].position.x);
		Assert.Equal(9, towers[0].position.y);
		Assert.Contains("sprite turret_gun7_level0", Player.ScreenText());
	}

	[Fact]
	public void ANormalGameLeftToRunEndsInDefeat()
	{
		Player.Boot();
		TestGame.TapPlay();
		// Two waves are sent early so the player loses sooner.
		Player.Key(KeyCode.N);
		Player.Key(KeyCode.N);

		// Polls for up to 120 seconds and stops as soon as gameOver is set; the 3 extra seconds
		// let the end screen appear.
		for (int i = 0; i < 120 && !CyberspaceDefenderBehaviour.INSTANCE.playerGameData.gameOver; i++)
		{
			Player.Wait(1);
		}
		Player.Wait(3);

		Assert.True(CyberspaceDefenderBehaviour.INSTANCE.playerGameData.lives < 0);
		string screen = Player.ScreenText();
		Assert.Contains("sprite defeat", screen);
		Assert.Contains("label \"NORMAL (PAR TIME 25:00)\"", screen);
	}

	[Fact]
	public void ClearingTheLastWaveIsAVictory()
	{
		Player.Boot();
		TapLevelButton(EASY);
		TestGame.TapPlay();
		// Sends all 50 waves early, so the only thing left is clearing the board.
		for (int i = 0; i < 50; i++)
		{
			Player.Key(KeyCode.N);
		}

		// Kills every creep before each frame for at most 3600 frames, so the game can only end by
		// clearing the last wave.
		for (int i = 0; i < 3600 && !CyberspaceDefenderBehaviour.INSTANCE.playerGameData.gameOver; i++)
		{
			KillAllCreeps(CurrentLevel.GetBoard());
			Player.Frame();
		}
		Player.Wait(3);

		Assert.True(CyberspaceDefenderBehaviour.INSTANCE.playerGameData.won);
		string screen = Player.ScreenText();
		Assert.Contains("sprite victory", screen);
		Assert.Contains("label \"EASY (PAR TIME 25:00)\"", screen);
	}

	[Fact]
	public void ALevelIsFinishedOnlyWhenEveryWaveIsSentAndTheBoardIsClear()
	{
		Player.Boot();
		// A BaseLevel driven without the UI; each Update(0.1f) advances it by a tenth of a second,
		// so 100 calls are 10 seconds.
		Level level = new BaseLevel();
		level.Start();
		Assert.False(level.IsFinished());

		for (int i = 0; i < 50; i++)
		{
			level.GetLevelProgressTracker().SendNextWaveEarly();
		}
		for (int i = 0; i < 100; i++)
		{
			level.Update(0.1f);
		}
		Assert.True(level.GetLevelProgressTracker().IsFinished());
		Assert.True(level.GetBoard().GetCreepCount() > 0);
		// Every wave has been sent, but creeps remain, so the level as a whole must not be
		// finished yet.
		Assert.False(level.IsFinished());

		// Killed trojans split, so killing goes on until the board is clear.
		for (int i = 0; i < 20 && level.GetBoard().GetCreepCount() > 0; i++)
		{
			KillAllCreeps(level.GetBoard());
			// Split-off creeps are still present at this point, so the level must stay unfinished
			// until an Update runs with an empty board.
			Assert.False(level.IsFinished());
			level.Update(0.1f);
		}
		Assert.True(level.IsFinished());
	}

	/// <summary>
	/// Two empty waves with intervals of 65 and 30.5 seconds, so the par time is their sum, 95.5
	/// seconds. The sequence is built on the first call and kept in creepWaveSequence, so later
	/// calls return the same object.
	/// </summary>
	class ShortLevel : BaseLevel
	{
		public override CreepWaveSequence GetCreepWaveSequence()
		{
			if (creepWaveSequence == null)
			{
				creepWaveSequence = new CreepWaveSequence();
				creepWaveSequence.AddCreepWave(new CreepWave(), 65f);
				creepWaveSequence.AddCreepWave(new CreepWave(), 30.5f);
			}
			return creepWaveSequence;
		}
	}

	[Fact]
	public void ParTimeIsTheSumOfTheWaveIntervalsAsMinutesAndSeconds()
	{
		Player.Boot();
		Assert.Equal(95.5f, new ShortLevel().GetParTime());
		// 95.5 seconds is 1 minute 35 seconds; the half second is dropped, which gives 01:35.
		Assert.Equal("01:35", new ShortLevel().GetParTimeString());
		Assert.Equal("25:00", Levels.GetLevelByName("DRIP FEED").GetParTimeString());

		Level lastStand = Levels.GetLevelByName("LAST STAND");
		// LAST STAND reports NO_PAR_TIME and shows it as INFINITY.
		Assert.Equal(BaseLevel.NO_PAR_TIME, lastStand.GetParTime());
		Assert.Equal("INFINITY", lastStand.GetParTimeString());
	}
}
