/*
 * Exercises the tower-defence board in two ways: by driving the booted game with taps, drags, keys
 * and frames through Player and reading back the rendered screen text, or by building a
 * free-standing board and stepping it frame by frame. The coordinate helpers turn tile indexes and
 * control-bar button offsets into stage positions, so the UI tests rely on UIConstants matching
 * the game's layout. Board tests place towers with Put, park pathless creeps with Stand, and
 * advance time with Run or TimeToHome, which collect the per-frame BoardStepResult. The last tests
 * run the A* path finder on hand-built BoardMaps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BoardTests
{
	/// <summary>
	/// These serve both as slots on the control bar's tower row (TapTowerButton) and as indexes
	/// into Towers.TEMPLATES, so they must follow that order.
	/// </summary>
	const int ANTIVIRUS = 0, ADAPTIVE = 3, MD5_HASH = 4, RECHARGER = 5, EMP = 6, BLACK_ICE = 7;

	/// <summary>
	/// A property rather than a field, so every read goes through the current singleton and sees
	/// the data of whatever game the latest Boot or Restart started.
	/// </summary>
	static PlayerGameData Data { get { return CyberspaceDefenderBehaviour.INSTANCE.playerGameData; } }

	/// <summary>
	/// Re-resolved on each access, so it follows the current level's board; it needs a running
	/// level, as after StartNormalGame.
	/// </summary>
	static Board GameBoard { get { return CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetBoard(); } }

	// The finger that puts a tower's top-left tile at (x, y): with the cursor offset on, the
	// default, the tower is drawn two tiles above the finger.
	static float FingerX(int x) { return UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + (x + 1) * UIConstants.BOARD_TILE_SIZE; }
	/// <summary>
	/// Rows count downward from the board's top edge, so they are subtracted. The extra two tiles
	/// over FingerX's one are the cursor offset.
	/// </summary>
	static float FingerY(int y) { return UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - (y + 3) * UIConstants.BOARD_TILE_SIZE; }
	/// <summary>
	/// Where a placed tower is drawn, and so where a tap must land to select it; it undoes the two
	/// tiles that FingerY adds.
	/// </summary>
	static float TowerY(int y) { return FingerY(y) + 2 * UIConstants.BOARD_TILE_SIZE; }
	/// <summary>
	/// Buttons start after a bookend at the bar's left end, -BOARD_HALF_SIZE; the +0.5 picks the
	/// centre of button i, so i = 0 lands half a button width past the bookend.
	/// </summary>
	static float TowerButtonX(int i) { return -UIConstants.BOARD_HALF_SIZE + UIConstants.CONTROL_BAR_TOWER_BOOKEND_WIDTH + (i + 0.5f) * UIConstants.CONTROL_BAR_TOWER_BUTTON_WIDTH; }

	/// <summary>
	/// Every tap helper runs one frame so the game has handled the touch before the next assertion
	/// reads the screen.
	/// </summary>
	static void TapTile(int x, int y) { Player.Tap(FingerX(x), FingerY(y)); Player.Frame(); }
	static void TapTower(int x, int y) { Player.Tap(FingerX(x), TowerY(y)); Player.Frame(); }
	static void TapTowerButton(int i) { Player.Tap(TowerButtonX(i), UIConstants.CONTROL_BAR_POS.y); Player.Frame(); }
	// Control-bar buttons by their centre in button widths: CANCEL -1.5, SELL or DETONATE -0.5,
	// PLACE 0.5, UPGRADE and the level-select PLAY 1.
	static void TapBar(float widths) { Player.Tap(UIConstants.CONTROL_BAR_POS.x + widths * UIConstants.CONTROL_BAR_BUTTON_WIDTH, UIConstants.CONTROL_BAR_POS.y); Player.Frame(); }

	/// <summary>
	/// Boots to the level select and presses PLAY, one button width right of the bar's centre,
	/// leaving a level running for Data and GameBoard.
	/// </summary>
	static void StartNormalGame()
	{
		Player.Boot();
		TapBar(1);
	}

	/// <summary>
	/// The returned board is not GameBoard. Tests that use it advance it themselves with Run or
	/// TimeToHome.
	/// </summary>
	static Board NewBoard()
	{
		Player.Boot();
		// The EASY board: a three-tile mouth at the top left, the core at (18, 18).
		return new OneEntranceBoard();
	}

	/// <summary>
	/// The position is set before AddTower, which judges placement at that tile. Asserting the
	/// result makes a refused placement fail here instead of in a later check.
	/// </summary>
	static T Put<T>(Board board, T tower, int x, int y) where T : Tower
	{
		tower.SetPosition(x, y);
		Assert.True(board.AddTower(tower));
		return tower;
	}

	// Added as a Trojan adds its children, with no path: it stands still. A tower at (8, 8) has its
	// centre d tiles above a creep standing at (8.5, 8.5 + d).
	static Creep Stand(Board board, Creep creep, float x, float y)
	{
		creep.CreateContainer();
		creep.SetPosition(x, y);
		board.AddCreep(creep);
		return creep;
	}

	static Creep Virus(Board board, float lifeMultiplier = 1f)
	{
		// Level 1 virus. lifeMultiplier scales its life: the tests assert 50 for the default 1 and
		// 500 for 10.
		return new VirusCreep(board, 1, lifeMultiplier, 1f);
	}

	/// <summary>
	/// Merges every frame's lists and power bonus into one total, because each BoardStepResult only
	/// holds what happened during its own frame. seconds is rounded to whole frames.
	/// </summary>
	static BoardStepResult Run(Board board, float seconds)
	{
		BoardStepResult total = new BoardStepResult();
		BoardStepResult step = new BoardStepResult();
		for (int i = 0; i < (int)Math.Round(seconds / Player.FRAME_SECONDS); i++)
		{
			// step is reused, so without Clear each frame would add the earlier frames' entries to
			// total again.
			step.Clear();
			board.Update(Player.FRAME_SECONDS, step);
			total.creepsKilledList.AddRange(step.creepsKilledList);
			total.creepsReachedDestinationList.AddRange(step.creepsReachedDestinationList);
			total.towersSoldList.AddRange(step.towersSoldList);
			total.playerPowerBonus += step.playerPowerBonus;
		}
		return total;
	}

	/// <summary>
	/// Returns the elapsed time, including the frame in which this creep shows up in the reached
	/// list. The 6000-frame cap turns a creep that never arrives into a failure instead of an
	/// endless loop.
	/// </summary>
	static float TimeToHome(Board board, Creep creep)
	{
		BoardStepResult step = new BoardStepResult();
		int frames = 0;
		while (!step.creepsReachedDestinationList.Contains(creep))
		{
			Assert.True(frames++ < 6000, "the creep never got home");
			step.Clear();
			board.Update(Player.FRAME_SECONDS, step);
		}
		return frames * Player.FRAME_SECONDS;
	}

	/// <summary>
	/// Adds up the straight-line distance between consecutive steps, so a diagonal step counts √2
	/// and a straight one 1. A path of a single step has length 0.
	/// </summary>
	static float WalkingLength(PathFinderPath path)
	{
		float length = 0;
		for (int i = 1; i < path.getLength(); i++)
		{
			length += Vector2.Distance(new Vector2(path.getStep(i - 1).getX(), path.getStep(i - 1).getY()), new Vector2(path.getStep(i).getX(), path.getStep(i).getY()));
		}
		return length;
	}

	[Fact]
	public void ATowerPressedOrDraggedFromTheBarIsPlacedPaidForAndCounted()
	{
		StartNormalGame();
		TapTowerButton(ANTIVIRUS);
		TapTile(4, 4);
		string screen = Player.ScreenText();
		// The tower is placed by the tap alone, which shows that drag and drop is on by default.
		// Power is shown as four zero-padded digits.
		Assert.Contains("sprite turret_gun1_level0 (-120, 132)", screen);
		Assert.Contains("label \"0045\"", screen);

		// The level allows two rechargers; this one is dragged from its button and dropped.
		Player.Down(TowerButtonX(RECHARGER), UIConstants.CONTROL_BAR_POS.y);
		// While the finger is still down, moving it shows the range preview before anything is
		// placed.
		Player.Move(FingerX(8), FingerY(4));
		Player.Frame();
		Assert.Contains("sprite range", Player.ScreenText());
		Player.Up(FingerX(8), FingerY(4));
		Player.Frame();
		screen = Player.ScreenText();
		// The two asserted sprites, at tiles 4 and 8, are drawn at x -120 and -24: 96 apart, which
		// is 24 per tile.
		Assert.Contains("sprite turret_gun5_level0 (-24, 132)", screen);
		Assert.Contains("label \"0005\"", screen);
		Assert.Contains("label \"COUNT: 1\"", screen);
		Assert.Equal(2, GameBoard.GetTowerList().Count);
	}

	[Fact]
	public void WithoutDragAndDropTouchingPositionsTheTowerAndPlacePlacesIt()
	{
		Player.Boot();
		// With drag and drop off, a tap only positions the tower and nothing is built until PLACE
		// (0.5 widths) is pressed.
		Preferences.SetDragNDrop(false);
		TapBar(1);
		TapTowerButton(ANTIVIRUS);
		Assert.Contains("label \"SELECT TOWER POSITION...\"", Player.ScreenText());

		TapTile(4, 4);
		Assert.Empty(GameBoard.GetTowerList());
		Assert.Contains("label \"PLACE TOWER\"", Player.ScreenText());

		// A new tower, here after a cancel, must be positioned again before PLACE acts.
		TapBar(-1.5f);
		TapTowerButton(ANTIVIRUS);
		TapBar(0.5f);
		Assert.Empty(GameBoard.GetTowerList());

		TapTile(4, 4);
		TapBar(0.5f);
		// Same tile and same 45 power as the drag path, so both routes charge the same cost.
		Assert.Equal(4, GameBoard.GetTowerList()[0].position.x);
		Assert.Equal(4, GameBoard.GetTowerList()[0].position.y);
		Assert.Equal(45, Data.power);
	}

	[Fact]
	public void RefusedPlacementsAreToastedAndCostNothing()
	{
		StartNormalGame();
		TapTowerButton(ANTIVIRUS);
		// The blocked tile beside the top entrance, the entrance itself, the core's neighbours.
		foreach (int[] tile in new int[][] { new int[] { 7, 0 }, new int[] { 9, 0 }, new int[] { 16, 16 } })
		{
			TapTile(tile[0], tile[1]);
			// Each refusal shows a toast, and the tower stays pending, so the next tile can be
			// tried without pressing the button again.
			Assert.Contains("label \"POSITION BLOCKED!\"", Player.ScreenText());
			Assert.Empty(GameBoard.GetTowerList());
		}

		// Two towers under the top entrance leave it a way out; a third would wall it in.
		TapTile(8, 1);
		TapTowerButton(ANTIVIRUS);
		TapTile(10, 1);
		TapTowerButton(ANTIVIRUS);
		TapTile(12, 1);
		// Power fell from 45 after one antivirus to 40 after two, so each costs 5. The refused
		// third one leaves both the tile and the power untouched.
		Assert.Contains("label \"BLOCKING PATHS!\"", Player.ScreenText());
		Assert.Equal(2, GameBoard.GetTowerList().Count);
		Assert.True(GameBoard.IsTowerBuildableAt(new Point(12, 1)));
		Assert.Equal(40, Data.power);

		// CANCEL drops the pending antivirus. The MD5 hash is then refused for lack of power with
		// 40 left, and the refusal is also free.
		TapBar(-1.5f);
		TapTowerButton(MD5_HASH);
		TapTile(4, 10);
		Assert.Contains("label \"REQUIRES 100 POWER!\"", Player.ScreenText());
		Assert.Equal(40, Data.power);
	}

	[Fact]
	public void UnbuildableTilesAndTilesUnderCreepsTakeNoTower()
	{
		Player.Boot();
		Board board = new BlackIceBoard();
		Assert.False(board.IsTowerBuildableAt(new Point(7, 7)));
		Assert.True(board.IsTowerBuildableAt(new Point(5, 5)));

		// A creep at (5.4, 6.4) sits in tile (5, 6), yet it still makes (5, 5) refuse a tower.
		Stand(board, Virus(board), 5.4f, 6.4f);
		Assert.False(board.IsTowerBuildableAt(new Point(5, 5)));
	}

	[Fact]
	public void CreepsFromEveryEntranceWalkTheShortestWayHomeAndCostALifeEach()
	{
		StartNormalGame();
		// Waits for the first wave to appear, so the frame count below covers only the walk.
		while (GameBoard.GetCreepCount() == 0)
		{
			Player.Frame();
		}
		int frames = 0;
		// Counts frames until the first life is lost, which is the walking time of the fastest
		// creep.
		while (Data.lives == 10)
		{
			Player.Frame();
			frames++;
		}
		// The creep from the other entrance must arrive within this 0.1 s, which brings the lives
		// from 10 to 8.
		Player.Wait(0.1f);
		Assert.Equal(8, Data.lives);
		Assert.Contains("label \"08\"", Player.ScreenText());
		// One tile in from off the board, then 8 diagonal and 10 straight steps to (18, 18) at one
		// tile a second.
		float shortest = 1 + 8 * Mathf.Sqrt(2) + 10;
		Assert.InRange(frames * Player.FRAME_SECONDS, shortest - 0.1f, shortest + 0.1f);
	}

	[Fact]
	public void CreepsWalkRoundNewTowersAndBackOnceTheyAreSold()
	{
		Board board = NewBoard();
		Creep first = Virus(board);
		board.ReleaseCreep(first);
		float open = TimeToHome(board, first);

		Creep second = Virus(board);
		board.ReleaseCreep(second);
		// Three seconds in, the second creep is mid-walk when the wall goes up, so it has to
		// replan its route from where it stands.
		Run(board, 3);
		// A wall across the board, x 2 to 17, put up while the creep walks; rechargers don't shoot.
		List<Tower> wall = new List<Tower>();
		for (int x = 2; x < 18; x += 2)
		{
			wall.Add(Put(board, new RechargerTower(), x, 9));
		}
		// The three seconds already run plus the remaining walk must exceed the open time by more
		// than two seconds.
		Assert.True(3 + TimeToHome(board, second) > open + 2);

		foreach (Tower tower in wall)
		{
			// Setting STATE_SOLD directly makes the board report all of them sold on the next
			// step. It must also free their tiles, since the third creep matches the open time
			// within 0.05 s.
			tower.SetState(BaseTower.STATE_SOLD);
		}
		Assert.Equal(wall.Count, Run(board, 0.1f).towersSoldList.Count);
		Creep third = Virus(board);
		board.ReleaseCreep(third);
		Assert.InRange(TimeToHome(board, third), open - 0.05f, open + 0.05f);
	}

	[Fact]
	public void AntivirusShootsTheFirstCreepInRangeOncePerReload()
	{
		Board board = NewBoard();
		Put(board, new AntivirusTower(), 8, 8);
		Creep other = Stand(board, Virus(board), 8.5f, 10.5f);
		Creep target = Stand(board, Virus(board), 8.5f, 11f);
		// Across 1.3 s the creep 2.5 tiles away takes one 10-point hit, while the one 2 tiles away
		// is left at its full 50.
		Run(board, 1.3f);
		Assert.Equal(40, target.GetCurrentLife());
		Assert.Equal(50, other.GetCurrentLife());
	}

	[Fact]
	public void HeuristicsSplashesTheCreepsAroundItsTarget()
	{
		Board board = NewBoard();
		Put(board, new HeuristicsTower(), 8, 8);
		// Nine tiles below the tower centre, too far for either the shot or the splash.
		Creep far = Stand(board, Virus(board), 8.5f, 17.5f);
		Creep beside = Stand(board, Virus(board), 9.5f, 11.5f);
		Creep target = Stand(board, Virus(board), 8.5f, 11.5f);
		Run(board, 0.1f);
		Assert.Equal(40, target.GetCurrentLife());
		// One tile from the hit point, half the splash range: 10 * (0.6 * 0.5 + 0.2).
		Assert.Equal(45, beside.GetCurrentLife(), 3);
		Assert.Equal(50, far.GetCurrentLife());
	}

	[Fact]
	public void FirewallHitsAndSlowsTheCreepsInItsConeOnly()
	{
		Board board = NewBoard();
		Put(board, new FirewallTower(), 8, 8);
		Creep behind = Stand(board, Virus(board), 8.5f, 6.5f);
		Creep aside = Stand(board, Virus(board), 9.5f, 10.5f);
		Creep target = Stand(board, Virus(board), 8.5f, 11.5f);
		Run(board, 0.1f);
		// Both creeps in the cone lose 2 life and fall to 0.9 speed. The creep two tiles the other
		// way, behind the tower, is untouched.
		foreach (Creep creep in new Creep[] { target, aside })
		{
			Assert.Equal(48, creep.GetCurrentLife());
			Assert.Equal(0.9f, creep.GetMaxSpeed(), 3);
		}
		Assert.Equal(50, behind.GetCurrentLife());
		Assert.Equal(1f, behind.GetMaxSpeed());

		// Aimed straight up, the cone reaches across 0 degrees to a creep at about 350.
		board = NewBoard();
		Put(board, new FirewallTower(), 8, 8);
		Creep across = Stand(board, Virus(board), 8f, 5.5f);
		// Two tiles straight above the centre, this creep sets the aim. across lies half a tile
		// left of that line.
		Stand(board, Virus(board), 8.5f, 6.5f);
		Run(board, 0.1f);
		Assert.Equal(48, across.GetCurrentLife());
	}

	[Theory]
	[InlineData(ADAPTIVE, 5f)]
	[InlineData(BLACK_ICE, 25f)]
	public void BeamsBurnThroughArmourAtTheirRatePerSecond(int towerIndex, float perSecond)
	{
		Board board = NewBoard();
		Put(board, Towers.TEMPLATES[towerIndex].Duplicate(), 8, 8);
		// Armour 20 stops any shot of 20 or less that doesn't pierce it.
		Creep worm = Stand(board, new WormCreep(board, 20, 1f, 1f), 8.5f, 11.5f);
		float life = worm.GetCurrentLife();
		Run(board, 2);
		// Over 2 s the expected loss is perSecond × 2, for example 10 for ADAPTIVE, with 5%
		// allowed either way for frame rounding.
		Assert.InRange(life - worm.GetCurrentLife(), perSecond * 2 * 0.95f, perSecond * 2 * 1.05f);
	}

	[Fact]
	public void MD5HashHitsEveryCreepInRangeAtOnce()
	{
		Board board = NewBoard();
		Put(board, new MD5HashTower(), 8, 8);
		// Three tiles below the centre and out of range, while the other two creeps are two tiles
		// away on opposite sides.
		Creep outside = Stand(board, Virus(board, 10f), 8.5f, 11.5f);
		Creep above = Stand(board, Virus(board, 10f), 8.5f, 6.5f);
		Creep below = Stand(board, Virus(board, 10f), 8.5f, 10.5f);
		Run(board, 0.1f);
		Assert.Equal(450, above.GetCurrentLife());
		Assert.Equal(450, below.GetCurrentLife());
		Assert.Equal(500, outside.GetCurrentLife());
	}

	[Fact]
	public void RechargerPaysOnePowerEveryTwoSeconds()
	{
		Board board = NewBoard();
		Put(board, new RechargerTower(), 8, 8);
		// Over 5 seconds the power arrives at 2 s and 4 s, so the total bonus is 2.
		Assert.Equal(2, Run(board, 5).playerPowerBonus);
	}

	[Fact]
	public void EMPDetonationHitsAndSlowsEveryCreepThenTheTowerIsGone()
	{
		Board board = NewBoard();
		EMPTower emp = Put(board, new EMPTower(), 8, 8);
		Creep far = Stand(board, Virus(board, 10f), 8.5f, 19f);
		Creep near = Stand(board, Virus(board, 10f), 8.5f, 10.5f);
		// Setting STATE_FIRING directly is the detonation. Within 1.6 s it takes 25 from both the
		// near creep and the one 10.5 tiles off, halves their speed, and the tower then comes back
		// as sold.
		emp.SetState(BaseTower.STATE_FIRING);
		BoardStepResult result = Run(board, 1.6f);
		foreach (Creep creep in new Creep[] { near, far })
		{
			Assert.Equal(475, creep.GetCurrentLife());
			Assert.Equal(0.5f, creep.GetMaxSpeed());
		}
		Assert.Equal(new Tower[] { emp }, result.towersSoldList);
		Assert.Empty(board.GetTowerList());
	}

	[Fact]
	public void ADeadTrojanSplitsIntoTwoBountylessVirusesThatWalkOn()
	{
		Board board = NewBoard();
		Creep trojan = new TrojanCreep(board, 1, 1f, 1f);
		board.ReleaseCreep(trojan);
		// Three seconds of walking put the trojan on its path before it dies, so its children have
		// somewhere to go on from.
		Run(board, 3);
		// A hit far beyond its life kills it on the next step.
		trojan.Hit(1000, 1);
		Assert.Equal(new Creep[] { trojan }, Run(board, 0.1f).creepsKilledList);

		Creep[] children = board.GetCreepList().ToArray();
		Assert.Equal(2, children.Length);
		foreach (Creep child in children)
		{
			Assert.Equal("VIRUS", child.GetName());
			Assert.Equal(0, child.GetPowerBounty());
			Assert.Equal(0, child.GetScoreBounty());
		}
		// Forty seconds is enough for both children to reach the core, which shows that they walk
		// on from where the trojan fell.
		Assert.Equal(children.Length, Run(board, 40).creepsReachedDestinationList.Count);
	}

	[Fact]
	public void AWormTurtlesWithFourTimesTheArmourAndATenthOfTheSpeed()
	{
		Board board = NewBoard();
		Creep worm = Stand(board, new WormCreep(board, 4, 1f, 1f), 8.5f, 11.5f);
		Assert.Equal(4, worm.GetArmour());
		// After 5.1 s the worm has turtled: armour 4 becomes 16, and speed drops to a tenth of the
		// 1.5 it returns to afterwards.
		Run(board, 5.1f);
		Assert.Equal(16, worm.GetArmour());
		Assert.Equal(0.15f, worm.GetMaxSpeed(), 4);
		// It stays turtled for 2 + 4 * 0.05 seconds.
		Run(board, 2.3f);
		Assert.Equal(4, worm.GetArmour());
		Assert.Equal(1.5f, worm.GetMaxSpeed(), 4);
	}

	[Fact]
	public void AMutatorHeals()
	{
		Board board = NewBoard();
		Creep mutator = Stand(board, new MutatorCreep(board, 1, 1f, 1f), 8.5f, 11.5f);
		// Starts below full life so that healing has room to show.
		mutator.Hit(10, 0);
		float hurt = mutator.GetCurrentLife();
		Run(board, 10);
		Assert.True(mutator.GetCurrentLife() > hurt);
	}

	[Fact]
	public void ShotsPlayTheirSoundAndMutingSilencesThem()
	{
		Board board = NewBoard();
		Put(board, new AntivirusTower(), 8, 8);
		Stand(board, Virus(board), 8.5f, 10.5f);
		// Sound playback is logged to standard error, which is redirected here so the test can
		// read it.
		StringWriter log = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(log);
		try
		{
			Run(board, 0.1f);
			// Muting between the two shots still logs the second sound, but at volume 0.00.
			Preferences.SetMuteSound(true);
			Run(board, 1.3f);
		}
		finally
		{
			// Restored in finally, so a failing assertion cannot leave the console redirected for
			// later tests.
			Console.SetError(stderr);
		}
		List<string> sounds = new List<string>();
		foreach (string line in log.ToString().Split('\n'))
		{
			if (line.StartsWith("sound "))
			{
				sounds.Add(line.Trim());
			}
		}
		Assert.Equal(new string[] { "sound explosion_very_small_pop volume 1.00", "sound explosion_very_small_pop volume 0.00" }, sounds);
	}

	[Fact]
	public void ASelectedTowerUpgradesToItsMaxLevelAndSellsForItsValue()
	{
		StartNormalGame();
		TapTowerButton(ANTIVIRUS);
		TapTile(4, 4);
		TapTower(4, 4);
		Tower tower = GameBoard.GetTowerList()[0];
		// UPGRADE (1 width) on the selected tower. The first upgrade takes power from 45 to 40, so
		// it costs 5.
		TapBar(1);
		Assert.Contains("label \"UPGRADING...\"", Player.ScreenText());
		Assert.Contains("label \"0040\"", Player.ScreenText());
		Player.Wait(1.1f);
		Assert.Equal(1, tower.level);

		Data.power = 1000;
		for (int level = 2; level <= BaseTower.MAX_LEVEL; level++)
		{
			Player.Key(KeyCode.U);
			// Each level has its own upgrade time; the extra 0.1 s lets it finish before the next
			// key press.
			Player.Wait(BaseTower.UPGRADE_TIME[level] + 0.1f);
		}
		Assert.Equal(BaseTower.MAX_LEVEL, tower.level);
		Assert.Contains("label \"MAX. LEVEL\"", Player.ScreenText());
		// The four asserted costs cover levels 2 to MAX_LEVEL, so MAX_LEVEL here is 5.
		Assert.Equal(1000 - 10 - 15 - 20 - 50, Data.power);
		Player.Key(KeyCode.U);
		// At the maximum level U does nothing, so power stays at 905.
		Assert.Equal(905, Data.power);

		TapBar(-0.5f);
		Assert.Contains("label \"SELLING...\"", Player.ScreenText());
		Player.Wait(2.1f);
		Assert.Empty(GameBoard.GetTowerList());
		// Selling pays back 63 after the two seconds that SELLING takes, and it frees the tile.
		Assert.Equal(905 + 63, Data.power);
		Assert.True(GameBoard.IsTowerBuildableAt(new Point(4, 4)));
		Assert.DoesNotContain("label \"SELLING...\"", Player.ScreenText());
	}

	[Fact]
	public void KeysSellUpgradeAndDetonateAndAnEMPIsNeverSold()
	{
		StartNormalGame();
		Data.power = 1000;
		TapTowerButton(EMP);
		TapTile(4, 4);
		TapTowerButton(EMP);
		TapTile(4, 12);
		TapTowerButton(ANTIVIRUS);
		TapTile(10, 4);
		List<Tower> towers = new List<Tower>(GameBoard.GetTowerList());

		TapTower(10, 4);
		// S sells the selected antivirus, which moves it into STATE_SELLING.
		Player.Key(KeyCode.S);
		Assert.Equal(BaseTower.STATE_SELLING, towers[2].GetState());
		// CANCEL leaves the bar; the sale goes on.
		TapBar(-1.5f);
		Assert.DoesNotContain("label \"SELLING...\"", Player.ScreenText());
		Player.Wait(2.1f);
		// Two EMPs at 100 each and the antivirus at 5 were spent, and the sale returned 3.
		Assert.Equal(1000 - 200 - 5 + 3, Data.power);

		TapTower(4, 4);
		Assert.Contains("label \"DETONATE\"", Player.ScreenText());
		// S leaves an EMP in STATE_READY, while D (below) detonates it.
		Player.Key(KeyCode.S);
		Assert.Equal(BaseTower.STATE_READY, towers[0].GetState());
		Player.Key(KeyCode.U);
		Player.Wait(1.1f);
		Assert.Equal(1, towers[0].level);
		Player.Key(KeyCode.D);
		Assert.Equal(BaseTower.STATE_FIRING, towers[0].GetState());
		Player.Wait(1.6f);

		TapTower(4, 12);
		// For an EMP the bar's SELL slot reads DETONATE and fires it instead of selling.
		TapBar(-0.5f);
		Assert.Equal(BaseTower.STATE_FIRING, towers[1].GetState());
		Player.Wait(1.6f);
		Assert.Empty(GameBoard.GetTowerList());
		// 798 is the power after the sale. The further 100 is the EMP's upgrade, and neither
		// detonation pays anything back.
		Assert.Equal(798 - 100, Data.power);
	}

	[Fact]
	public void NoWayToTheTargetGivesNoPath()
	{
		BoardMap map = new BoardMap(5, 5);
		for (int y = 0; y < 5; y++)
		{
			// Walls off the whole column x = 2, cutting the left side from the right.
			map.setBlocked(2, y, true);
		}
		PathFinder finder = new AStarPathFinder(map, 1000, true);
		Assert.Null(finder.findPath(null, 0, 0, 4, 4));

		// Opening the bottom tile of the wall gives a way through. Blocking the target itself then
		// makes the search fail again.
		map.setBlocked(2, 4, false);
		Assert.NotNull(finder.findPath(null, 0, 0, 4, 4));
		map.setBlocked(4, 4, true);
		Assert.Null(finder.findPath(null, 0, 0, 4, 4));
	}

	[Fact]
	public void ASearchMayStartOnABlockedTileAndTakesTheShortestWalkRoundBlockedOnes()
	{
		BoardMap map = new BoardMap(7, 7);
		foreach (int[] tile in new int[][] { new int[] { 0, 0 }, new int[] { 0, 6 }, new int[] { 1, 6 }, new int[] { 3, 2 }, new int[] { 3, 3 }, new int[] { 3, 4 }, new int[] { 5, 2 }, new int[] { 5, 6 } })
		{
			map.setBlocked(tile[0], tile[1], true);
		}
		PathFinderPath path = new AStarPathFinder(map, 1000, true).findPath(null, 0, 0, 6, 6);
		Assert.Equal(0, path.getStep(0).getX());
		Assert.Equal(0, path.getStep(0).getY());
		Assert.Equal(6, path.getStep(path.getLength() - 1).getX());
		Assert.Equal(6, path.getStep(path.getLength() - 1).getY());
		// Starts at 1 because the start tile (0, 0) is itself blocked, yet the search still leaves
		// it.
		for (int i = 1; i < path.getLength(); i++)
		{
			Step step = path.getStep(i);
			Assert.False(map.isBlocked(step.getX(), step.getY()));
			Assert.True(Math.Abs(step.getX() - path.getStep(i - 1).getX()) <= 1 && Math.Abs(step.getY() - path.getStep(i - 1).getY()) <= 1);
		}
		// Eight steps either way; four of them straight instead of two saves 0.83 of a tile.
		Assert.Equal(9, path.getLength());
		Assert.Equal(4 * Mathf.Sqrt(2) + 4, WalkingLength(path), 3);
	}

	[Fact]
	public void AReusedFinderForgetsItsLastSearch()
	{
		PathFinder finder = new AStarPathFinder(new BoardMap(20, 20), 1000, true);
		// On an open 20 × 20 map a corner-to-corner path is 19 diagonal steps, which is 20 tiles.
		// The second search, between the other corners, must match it with nothing left over from
		// the first.
		Assert.Equal(20, finder.findPath(null, 0, 0, 19, 19).getLength());
		Assert.Equal(20, finder.findPath(null, 19, 0, 0, 19).getLength());
	}
}
