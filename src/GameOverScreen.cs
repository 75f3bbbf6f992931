/*
 * Builds the end-of-level results screen, and before anything is drawn it settles the scoring
 * numbers it will show. The constructor reads the shared level and player data from
 * CyberspaceDefenderBehaviour.INSTANCE. It splits the elapsed time into minutes and seconds, works
 * out the time and power bonuses and may raise the high-score flag, all written back into
 * PlayerGameData. Start then lays out the board, the score breakdown and the bars from those
 * stored values, so the constructor's work must come first. Each result figure pops in on its own
 * delay, HandleUpdate turns the high-score flag into a one-time dialog request, and the score-bar
 * buttons open the instructions or main-menu dialogs.
 */
using System.Text;
using UnityEngine;

public class GameOverScreen : BaseScreen
{
	/// <summary>
	/// Created in CreateAndAddChildren, so it stays null until Start has run.
	/// </summary>
	protected GameOverControlBarContainer controlBar = null;
	
	/// <summary>
	/// Results go back into the shared PlayerGameData, so the figures drawn later and any
	/// high-score dialog read the same numbers.
	/// </summary>
	public GameOverScreen()
	{
        Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
        PlayerGameData playerData = CyberspaceDefenderBehaviour.INSTANCE.playerGameData;

        // Fix up time data.
        int totalTime = (int)playerData.totalGameTime;
        // Truncation to whole seconds happens first: a totalGameTime of 125.7 gives totalTime 125,
        // so timeMinutes is 2 and timeSeconds is 5.
        playerData.timeMinutes = totalTime / 60;
        playerData.timeSeconds = totalTime % 60;

        // Calculate time bonus.
        if (playerData.won && currentLevel.GetParTime() != BaseLevel.NO_PAR_TIME && playerData.totalGameTime < currentLevel.GetParTime())
        {
            // The bonus scales the score by the unused fraction of par time, and only a win that
            // beats a defined par earns it. Example: score 10000, time 90 s and par 120 s give
            // 10000 × (1 − 0.75) = 2500. The int cast drops any fraction.
            playerData.timeBonus = (int)(playerData.score * (1f - (playerData.totalGameTime / currentLevel.GetParTime())));
        }
        else
        {
            // A loss, a level without par time, or finishing at or after par all lead here.
            // Writing zero explicitly replaces whatever the field held before.
            playerData.timeBonus = 0;
        }

        // Calculate power bonus.
        if (playerData.won && currentLevel.GetParTime() != BaseLevel.NO_PAR_TIME && playerData.totalGameTime < currentLevel.GetParTime())
        {
            // Uses the same gate as the time bonus and adds the remaining power one for one, so a
            // win under par with 30 power adds 30.
            playerData.powerBonus = playerData.power;
        }
        else
        {
            playerData.powerBonus = 0;
        }

        // Determine if it's a new highscore.
        HiscoreTable table = Preferences.GetHiscoreTable(currentLevel.GetName());
        // The comparison uses the full total, not the bare score, and it is strict, so a total
        // equal to the table's lowest entry does not qualify. This constructor only ever sets the
        // flag; HandleUpdate is what clears it.
        if (playerData.score + playerData.timeBonus + playerData.powerBonus > table.GetLowestScore())
        {
            playerData.needHiscoreDialog = true;
        }
	}
	
	public override void Start()
	{
		base.Start();
        // Children are built after base.Start, and they read the time parts and bonuses that the
        // constructor has already stored.
        CreateAndAddChildren();

        // The sound is chosen from the same won flag that picks the victory or defeat title
        // sprite.
        if (CyberspaceDefenderBehaviour.INSTANCE.playerGameData.won)
        {
            GameSounds.PlayVictory();
        }
        else
        {
            GameSounds.PlayDefeat();
        }
	}

    public override void HandleUpdate()
    {
        // Runs on every update, but the flag is cleared right after the request, so the
        // new-high-score dialog is asked for once per game over.
        if (CyberspaceDefenderBehaviour.INSTANCE.playerGameData.needHiscoreDialog)
        {
            CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.NEW_HIGHSCORE);
            CyberspaceDefenderBehaviour.INSTANCE.playerGameData.needHiscoreDialog = false;
        }
    }

    protected override void CreateAndAddChildren()
    {
        Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
        PlayerGameData playerData = CyberspaceDefenderBehaviour.INSTANCE.playerGameData;

        // Board.
        Board board = CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetBoard();
        // The level's own board is positioned at the board position and added under this screen,
        // so the final board state stays visible behind the results.
        board.x = UIConstants.BOARD_POS.x;
        board.y = UIConstants.BOARD_POS.y;
        AddChild(board);

        // Board particle manager.
        AddChild(PopManager.INSTANCE);
        // The singleton particle managers are added after the board and before the box. Later
        // children draw over earlier ones, so effects sit above the board and beneath the results
        // panel.
        AddChild(WispManager.INSTANCE);

        // Score particle manager.
        AddChild(CyberspaceDefenderWordParticleManager.INSTANCE);

        // Row offsets from board.
        float boardRowOne = 0.02f * UIConstants.BOARD_SIZE;
        // These two offsets split one result row into a raised title line and a lowered detail
        // line. The small title sits 0.02 board sizes above the row centre and its detail text
        // 0.01 below, so both fit beside the single right-hand figure.
        float boardRowTwo = -0.01f * UIConstants.BOARD_SIZE;

        // Background.
        FSprite box = new FSprite("box");
        box.x = UIConstants.BOARD_POS.x;
        box.y = UIConstants.BOARD_POS.y;
        // Dividing by the texture's source width makes the box's drawn width 416 units whatever
        // size the texture is.
        box.scale = 416f / box.element.sourceSize.x;
        AddChild(box);

        // Title.
        FSprite titleSprite;
        if (playerData.won)
        {
            titleSprite = new FSprite("victory");
        }
        else
        {
            titleSprite = new FSprite("defeat");
        }
        titleSprite.x = UIConstants.BOARD_POS.x;
        titleSprite.y = UIConstants.BOARD_POS.y + 0.325f * UIConstants.BOARD_SIZE;
        titleSprite.scale = 1f;
        AddChild(titleSprite);

        // One builder is reused. It holds the level line first and is reset by setting Length to 0
        // before the time text is built.
        StringBuilder builder = new StringBuilder();

        // Level.
        builder.Append(currentLevel.GetName());
        builder.Append(" (PAR TIME ");
        builder.Append(currentLevel.GetParTimeString());
        builder.Append(")");
        FLabel levelLabel = new FLabel(UIConstants.STYLE.fontNameNormal, builder.ToString());
        levelLabel.x = UIConstants.BOARD_POS.x;
        levelLabel.y = UIConstants.BOARD_POS.y + 0.2f * UIConstants.BOARD_SIZE;
        levelLabel.color = UIConstants.HEADING_COLOR;
        levelLabel.scale = UIConstants.GAME_OVER_TITLE_SCALE;
        AddChild(levelLabel);

        // Score.
        FLabel scoreTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "SCORE:");
        // Titles use anchorX 0 at 0.4 board sizes left of centre and figures use anchorX 1 at 0.4
        // right of centre. This left-aligns the titles and right-aligns the numbers against common
        // edges, and the same pattern repeats for every row below.
        scoreTitleLabel.anchorX = 0f;
        scoreTitleLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
        scoreTitleLabel.y = UIConstants.BOARD_POS.y + 0.1f * UIConstants.BOARD_SIZE;
        scoreTitleLabel.color = UIConstants.HEADING_COLOR;
        scoreTitleLabel.scale = UIConstants.GAME_OVER_LABEL_SCALE;
        AddChild(scoreTitleLabel);
        // Zero-padded to seven digits: a score of 2500 shows as 0002500, and larger values simply
        // get longer.
        FLabel scoreLabel = new FLabel(UIConstants.STYLE.fontNameNormal, playerData.score.ToString("0000000"));
        scoreLabel.anchorX = 1f;
        scoreLabel.x = UIConstants.BOARD_POS.x + 0.4f * UIConstants.BOARD_SIZE;
        scoreLabel.y = UIConstants.BOARD_POS.y + 0.1f * UIConstants.BOARD_SIZE;
        // Starts at scale 0 so the tween below can grow it into view.
        scoreLabel.scale = 0f;
        AddChild(scoreLabel);
        // The five result figures pop in one after another, with delays of 0, 0.5, 1, 1.5 and 2
        // seconds. Each takes one second with a bounce, so the total finishes last, three seconds
        // in.
        GoTweenConfig gameOverScreenPopConfig = new GoTweenConfig();
        gameOverScreenPopConfig.setDelay(0f);
        gameOverScreenPopConfig.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
        gameOverScreenPopConfig.setEaseType(GoEaseType.BounceOut);
        Go.to(scoreLabel, 1f, gameOverScreenPopConfig);

        // Time.
        if (playerData.won == true && currentLevel.GetParTime() != BaseLevel.NO_PAR_TIME && playerData.totalGameTime < currentLevel.GetParTime())
        {
            // This is the same condition that granted the time bonus, so the percent-of-par detail
            // appears only when a time bonus was paid.
            FLabel timeTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "TIME:");
            timeTitleLabel.anchorX = 0f;
            timeTitleLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
            timeTitleLabel.y = UIConstants.BOARD_POS.y + boardRowOne;
            timeTitleLabel.color = UIConstants.HEADING_COLOR;
            timeTitleLabel.scale = UIConstants.GAME_OVER_LABEL_SMALL_SCALE;
            AddChild(timeTitleLabel);

            // Example: 90 s against a 120 s par gives 75, shown as "75.0% OF PAR TIME". With the
            // "#.0" format a value below 1 loses its leading zero, so 0.5 shows as ".5".
            float percentOfParTime = playerData.totalGameTime * 100 / currentLevel.GetParTime();
            string timeLabelText = percentOfParTime.ToString("#.0") + "% OF PAR TIME";
            FLabel timeLabel = new FLabel(UIConstants.STYLE.fontNameNormal, timeLabelText);
            timeLabel.anchorX = 0f;
            timeLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
            timeLabel.y = UIConstants.BOARD_POS.y + boardRowTwo;
            timeLabel.color = UIConstants.HEADING_COLOR;
            timeLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
            AddChild(timeLabel);
        }
        else
        {
            // Without a detail line, the title sits on the row centre at full label scale instead
            // of in the small raised position.
            FLabel timeTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "TIME:");
            timeTitleLabel.anchorX = 0f;
            timeTitleLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
            timeTitleLabel.y = UIConstants.BOARD_POS.y;
            timeTitleLabel.color = UIConstants.HEADING_COLOR;
            timeTitleLabel.scale = UIConstants.GAME_OVER_LABEL_SCALE;
            AddChild(timeTitleLabel);
        }
        builder.Length = 0;
        // Below 100 minutes, a leading space plus two digits keeps the text as wide as the
        // three-digit form. For example, 2 minutes 5 seconds becomes " 02:05" and 125 minutes 0
        // seconds becomes "125:00".
        if (playerData.timeMinutes < 100)
        {
            builder.Append(" ");
            builder.Append(playerData.timeMinutes.ToString("00"));
        }
        else
        {
            builder.Append(playerData.timeMinutes.ToString("000"));
        }
        builder.Append(":");
        builder.Append(playerData.timeSeconds.ToString("00"));
        FLabel timeLabel2 = new FLabel(UIConstants.STYLE.fontNameNormal, builder.ToString());
        timeLabel2.anchorX = 1f;
        timeLabel2.x = UIConstants.BOARD_POS.x + 0.4f * UIConstants.BOARD_SIZE;
        timeLabel2.y = UIConstants.BOARD_POS.y;
        timeLabel2.scale = 0f;
        AddChild(timeLabel2);
        GoTweenConfig gameOverScreenPop2Config = new GoTweenConfig();
        gameOverScreenPop2Config.setDelay(0.5f);
        gameOverScreenPop2Config.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
        gameOverScreenPop2Config.setEaseType(GoEaseType.BounceOut);
        Go.to(timeLabel2, 1f, gameOverScreenPop2Config);

        // Time Bonus.
        FLabel timeBonusTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "TIME BONUS:");
        timeBonusTitleLabel.anchorX = 0f;
        timeBonusTitleLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
        timeBonusTitleLabel.y = UIConstants.BOARD_POS.y - 0.1f * UIConstants.BOARD_SIZE + boardRowOne;
        timeBonusTitleLabel.color = UIConstants.HEADING_COLOR;
        timeBonusTitleLabel.scale = UIConstants.GAME_OVER_LABEL_SMALL_SCALE;
        AddChild(timeBonusTitleLabel);
        // The detail under TIME BONUS is one of four texts: the multiplier when a bonus was paid,
        // a prompt to win after a loss, a prompt to beat par after a slow win, or a par-time-only
        // note when the level has no par time.
        if (currentLevel.GetParTime() != BaseLevel.NO_PAR_TIME)
        {
            if (playerData.won == true && playerData.totalGameTime < currentLevel.GetParTime())
            {
                // This is the same fraction used for timeBonus, expressed in percent. 90 s of a
                // 120 s par gives 25.0, matching a 2500 bonus on a 10000 score.
                float timeMultiplier = 100f - (playerData.totalGameTime * 100f / currentLevel.GetParTime());
                string timeBonusLabelText = "SCORE X " + timeMultiplier.ToString("#.0") + "%";
                FLabel timeBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, timeBonusLabelText);
                timeBonusLabel.anchorX = 0f;
                timeBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
                timeBonusLabel.y = UIConstants.BOARD_POS.y - 0.1f * UIConstants.BOARD_SIZE + boardRowTwo;
                timeBonusLabel.color = UIConstants.HEADING_COLOR;
                timeBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
                AddChild(timeBonusLabel);
            }
            else
            {
                // Reached on a loss or on a win at or after par; the won flag alone separates the
                // two cases.
                if (playerData.won == false)
                {
                    FLabel timeBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "BEAT LEVEL FOR TIME BONUS!");
                    timeBonusLabel.anchorX = 0f;
                    timeBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
                    timeBonusLabel.y = UIConstants.BOARD_POS.y - 0.1f * UIConstants.BOARD_SIZE + boardRowTwo;
                    timeBonusLabel.color = UIConstants.HEADING_COLOR;
                    timeBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
                    AddChild(timeBonusLabel);
                }
                else
                {
                    FLabel timeBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "BEAT PAR TIME FOR BONUS!");
                    timeBonusLabel.anchorX = 0f;
                    timeBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
                    timeBonusLabel.y = UIConstants.BOARD_POS.y - 0.1f * UIConstants.BOARD_SIZE + boardRowTwo;
                    timeBonusLabel.color = UIConstants.HEADING_COLOR;
                    timeBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
                    AddChild(timeBonusLabel);
                }
            }
        }
        else
        {
            FLabel timeBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "(LEVELS WITH PAR TIME ONLY)");
            timeBonusLabel.anchorX = 0f;
            timeBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
            timeBonusLabel.y = UIConstants.BOARD_POS.y - 0.1f * UIConstants.BOARD_SIZE + boardRowTwo;
            timeBonusLabel.color = UIConstants.HEADING_COLOR;
            timeBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
            AddChild(timeBonusLabel);
        }
        // Shows the stored timeBonus, so it reads 0000000 whenever the detail line is a prompt or
        // the par-time-only note.
        FLabel timeBonusLabel2 = new FLabel(UIConstants.STYLE.fontNameNormal, playerData.timeBonus.ToString("0000000"));
        timeBonusLabel2.anchorX = 1f;
        timeBonusLabel2.x = UIConstants.BOARD_POS.x + 0.4f * UIConstants.BOARD_SIZE;
        timeBonusLabel2.y = UIConstants.BOARD_POS.y - 0.1f * UIConstants.BOARD_SIZE;
        timeBonusLabel2.scale = 0f;
        AddChild(timeBonusLabel2);
        GoTweenConfig gameOverScreenPop3Config = new GoTweenConfig();
        gameOverScreenPop3Config.setDelay(1f);
        gameOverScreenPop3Config.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
        gameOverScreenPop3Config.setEaseType(GoEaseType.BounceOut);
        Go.to(timeBonusLabel2, 1f, gameOverScreenPop3Config);

        // Power Bonus.
        FLabel powerBonusTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "POWER BONUS:");
        powerBonusTitleLabel.anchorX = 0f;
        powerBonusTitleLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
        powerBonusTitleLabel.y = UIConstants.BOARD_POS.y - 0.2f * UIConstants.BOARD_SIZE + boardRowOne;
        powerBonusTitleLabel.color = UIConstants.HEADING_COLOR;
        powerBonusTitleLabel.scale = UIConstants.GAME_OVER_LABEL_SMALL_SCALE;
        AddChild(powerBonusTitleLabel);
        // Same four-way choice as the time bonus, except that the detail shows the remaining power
        // when a bonus was paid.
        if (currentLevel.GetParTime() != BaseLevel.NO_PAR_TIME)
        {
            if (playerData.won == true && playerData.totalGameTime < currentLevel.GetParTime())
            {
                FLabel powerBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, playerData.power + " POWER REMAINING");
                powerBonusLabel.anchorX = 0f;
                powerBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
                powerBonusLabel.y = UIConstants.BOARD_POS.y - 0.2f * UIConstants.BOARD_SIZE + boardRowTwo;
                powerBonusLabel.color = UIConstants.HEADING_COLOR;
                powerBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
                AddChild(powerBonusLabel);
            }
            else
            {
                if (playerData.won == false)
                {
                    FLabel powerBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "BEAT LEVEL FOR POWER BONUS!");
                    powerBonusLabel.anchorX = 0f;
                    powerBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
                    powerBonusLabel.y = UIConstants.BOARD_POS.y - 0.2f * UIConstants.BOARD_SIZE + boardRowTwo;
                    powerBonusLabel.color = UIConstants.HEADING_COLOR;
                    powerBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
                    AddChild(powerBonusLabel);
                }
                else
                {
                    FLabel powerBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "BEAT PAR TIME FOR BONUS!");
                    powerBonusLabel.anchorX = 0f;
                    powerBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
                    powerBonusLabel.y = UIConstants.BOARD_POS.y - 0.2f * UIConstants.BOARD_SIZE + boardRowTwo;
                    powerBonusLabel.color = UIConstants.HEADING_COLOR;
                    powerBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
                    AddChild(powerBonusLabel);
                }
            }
        }
        else
        {
            FLabel powerBonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "(LEVELS WITH PAR TIME ONLY)");
            powerBonusLabel.anchorX = 0f;
            powerBonusLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
            powerBonusLabel.y = UIConstants.BOARD_POS.y - 0.2f * UIConstants.BOARD_SIZE + boardRowTwo;
            powerBonusLabel.color = UIConstants.HEADING_COLOR;
            powerBonusLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
            AddChild(powerBonusLabel);
        }
        // Padded like the other figures, so a power bonus of 30 shows as 0000030.
        FLabel powerBonusLabel2 = new FLabel(UIConstants.STYLE.fontNameNormal, playerData.powerBonus.ToString("0000000"));
        powerBonusLabel2.anchorX = 1f;
        powerBonusLabel2.x = UIConstants.BOARD_POS.x + 0.4f * UIConstants.BOARD_SIZE;
        powerBonusLabel2.y = UIConstants.BOARD_POS.y - 0.2f * UIConstants.BOARD_SIZE;
        powerBonusLabel2.scale = 0f;
        AddChild(powerBonusLabel2);
        GoTweenConfig gameOverScreenPop4Config = new GoTweenConfig();
        gameOverScreenPop4Config.setDelay(1.5f);
        gameOverScreenPop4Config.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
        gameOverScreenPop4Config.setEaseType(GoEaseType.BounceOut);
        Go.to(powerBonusLabel2, 1f, gameOverScreenPop4Config);

        // Total.
        FLabel totalTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "TOTAL:");
        totalTitleLabel.anchorX = 0f;
        totalTitleLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
        totalTitleLabel.y = UIConstants.BOARD_POS.y - 0.3f * UIConstants.BOARD_SIZE;
        totalTitleLabel.color = UIConstants.HEADING_COLOR;
        totalTitleLabel.scale = UIConstants.GAME_OVER_LABEL_SCALE;
        AddChild(totalTitleLabel);
        // Summed from the same three stored parts that the constructor compared with the
        // high-score table, so the shown total matches the one that set the flag.
        FLabel totalLabel = new FLabel(UIConstants.STYLE.fontNameNormal, (playerData.score + playerData.timeBonus + playerData.powerBonus).ToString("0000000"));
        totalLabel.anchorX = 1f;
        totalLabel.x = UIConstants.BOARD_POS.x + 0.4f * UIConstants.BOARD_SIZE;
        totalLabel.y = UIConstants.BOARD_POS.y - 0.3f * UIConstants.BOARD_SIZE;
        totalLabel.scale = 0f;
        AddChild(totalLabel);
        GoTweenConfig gameOverScreenPop5Config = new GoTweenConfig();
        gameOverScreenPop5Config.setDelay(2f);
        gameOverScreenPop5Config.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
        gameOverScreenPop5Config.setEaseType(GoEaseType.BounceOut);
        Go.to(totalLabel, 1f, gameOverScreenPop5Config);

        // Bonus.
        if (playerData.won == false && currentLevel.GetParTime() != BaseLevel.NO_PAR_TIME)
        {
            // Shown only after a loss in a level that has a par time. In a level without par time,
            // the bonus rows show their par-time-only note instead.
            FLabel bonusLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "(COMPLETE LEVEL FOR BONUSES!)");
            bonusLabel.x = UIConstants.BOARD_POS.x;
            bonusLabel.y = UIConstants.BOARD_POS.y - 0.4f * UIConstants.BOARD_SIZE;
            bonusLabel.color = UIConstants.HEADING_COLOR;
            bonusLabel.scale = UIConstants.GAME_OVER_TITLE_SCALE;
            AddChild(bonusLabel);
        }

        // Score bar container.
        FSprite scoreBar = new FSprite("game_over");
        scoreBar.x = UIConstants.SCORE_BAR_POS.x;
        scoreBar.y = UIConstants.SCORE_BAR_POS.y;
        // The bar, both buttons and both icons all scale from SCORE_BAR_HEIGHT by fixed divisors,
        // so they resize together if that constant changes.
        scoreBar.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
        AddChild(scoreBar);
        Button scoreBarLeftButton = new ChangeElementButton("button_normal", "button_active");
        scoreBarLeftButton.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
        scoreBarLeftButton.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
        scoreBarLeftButton.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
        // Releasing this button opens the instructions dialog. Its help icon is a separate sprite
        // added afterwards at the same position, so it draws on top of the button.
        scoreBarLeftButton.SignalRelease += HandleLeftScoreBarButtonSignalRelease;
        AddChild(scoreBarLeftButton);
        FSprite scoreBarLeftIcon = new FSprite("button_icon_help");
        scoreBarLeftIcon.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
        scoreBarLeftIcon.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
        scoreBarLeftIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64f;
        AddChild(scoreBarLeftIcon);
        Button scoreBarRightButton = new ChangeElementButton("button_normal", "button_active");
        scoreBarRightButton.x = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x;
        scoreBarRightButton.y = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y;
        scoreBarRightButton.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
        // Releasing this button opens the main-menu dialog; the gears icon is layered over it the
        // same way.
        scoreBarRightButton.SignalRelease += HandleRightScoreBarButtonSignalRelease;
        AddChild(scoreBarRightButton);
        FSprite scoreBarRightIcon = new FSprite("button_icon_gears");
        scoreBarRightIcon.x = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x;
        scoreBarRightIcon.y = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y;
        scoreBarRightIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64f;
        AddChild(scoreBarRightIcon);

        // Control bar.
        controlBar = new GameOverControlBarContainer();
        // The control bar is placed as a single unit at the control bar position and kept in
        // controlBar.
        controlBar.x = UIConstants.CONTROL_BAR_POS.x;
        controlBar.y = UIConstants.CONTROL_BAR_POS.y;
        AddChild(controlBar);
    }

    /// <summary>
    /// Signal handlers wired in CreateAndAddChildren; the button argument is not used.
    /// </summary>
    protected void HandleLeftScoreBarButtonSignalRelease(Button button)
    {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.INSTRUCTIONS);
    }

    protected void HandleRightScoreBarButtonSignalRelease(Button button)
    {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.MAIN_MENU);
    }
}
