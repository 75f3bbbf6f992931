/*
 * Shows the high-score list for the level selected in Preferences, drawn over that level's
 * background. Start builds everything through CreateAndAddChildren: the background and home
 * sprite, the panel and titles, up to ten animated score rows, the score bar and a three-button
 * control bar. Every level-specific lookup goes through Preferences.GetSelectedLevelName, so the
 * screen reflects whichever level is selected when Start runs. The buttons either open dialogs or
 * switch to the level-select or in-progress screens.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class HighscoresScreen : BaseScreen
{
	/// <summary>
	/// Both sprites are kept as fields and stay null until Start builds them.
	/// </summary>
	protected FSprite boardBackgroundSprite = null;
    protected FSprite cpuSprite = null;

	/// <summary>
	/// Nothing is built here; all children are created in Start.
	/// </summary>
	public HighscoresScreen()
	{
	}
	
	public override void Start()
	{
		base.Start();
		CreateAndAddChildren();
	}
	
    protected override void CreateAndAddChildren()
    {
        // Board background.
        boardBackgroundSprite = new FSprite(Levels.GetBackgroundByName(Preferences.GetSelectedLevelName()));
        boardBackgroundSprite.x = UIConstants.BOARD_POS.x;
        boardBackgroundSprite.y = UIConstants.BOARD_POS.y;
        // Scaling by BOARD_SIZE over the texture's source width makes the background exactly one
        // board wide.
        boardBackgroundSprite.scale = UIConstants.BOARD_SIZE / boardBackgroundSprite.element.sourceSize.x;
        AddChild(boardBackgroundSprite);

        Point homePosition = Levels.GetHomePositionByName(Preferences.GetSelectedLevelName());
        cpuSprite = new FSprite("cpu");
        // Converts the home tile to screen coordinates. Columns run right from the board's left
        // edge, while rows run down from its top edge and y grows upward, hence the minus. The 0.5
        // moves the point to the tile centre, so tile (0, 0) lands half a tile right of the left
        // edge and half a tile below the top edge.
        cpuSprite.x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + (homePosition.x + 0.5f) * UIConstants.BOARD_TILE_SIZE;
        cpuSprite.y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - (homePosition.y + 0.5f) * UIConstants.BOARD_TILE_SIZE;
        // The scale grows in proportion to BOARD_TILE_SIZE.
        cpuSprite.scale = UIConstants.BOARD_TILE_SIZE * 3 / 160f;
        AddChild(cpuSprite);

        // Background.
        FSprite box = new FSprite("box");
        box.x = UIConstants.BOARD_POS.x;
        box.y = UIConstants.BOARD_POS.y;
        box.scale = 416f / box.element.sourceSize.x;
        AddChild(box);

        // Title.
        FSprite titleSprite = new FSprite("highscores");
        titleSprite.x = UIConstants.BOARD_POS.x;
        titleSprite.y = UIConstants.BOARD_POS.y + 0.325f * UIConstants.BOARD_SIZE;
        titleSprite.scale = 1f;
        AddChild(titleSprite);

        // Level.
        FLabel levelLabel = new FLabel(UIConstants.STYLE.fontNameNormal, Levels.GetLevelTitleByName(Preferences.GetSelectedLevelName()));
        levelLabel.x = UIConstants.BOARD_POS.x;
        levelLabel.y = UIConstants.BOARD_POS.y + 0.2f * UIConstants.BOARD_SIZE;
        levelLabel.color = UIConstants.HEADING_COLOR;
        levelLabel.scale = UIConstants.GAME_OVER_TITLE_SCALE;
        AddChild(levelLabel);

        // High scores.
        float y = UIConstants.BOARD_POS.y + 0.125f * UIConstants.BOARD_SIZE;
        // Rows start 0.125 board sizes above centre and step down 0.05 each, so the tenth row sits
        // at 0.125 − 0.45 = −0.325 board sizes.
        float deltaY = -0.05f * UIConstants.BOARD_SIZE;
        HiscoreTable table = Preferences.GetHiscoreTable(Preferences.GetSelectedLevelName());
        GoTweenConfig tweenConfig = null;
		// animationStart advances 0.02 s after every animated label, and there are three per row.
		// Row i's name, time and score therefore start at 0.06i, 0.06i + 0.02 and 0.06i + 0.04 s.
		// With ten rows, the last tween starts at 0.58 s and ends at 0.78 s.
		float animationStart = 0f;
        float animationStartDelta = 0.02f;
        float animationDuration = 0.2f;
        // A missing table leaves the list empty, but the bars below are still built.
        if (table != null)
        {
            List<HiscoreScore> scoreList = table.GetScoreList();
            // Shows at most ten entries even if the list holds more; with fewer entries the
            // remaining rows are left blank.
            for (int i = 0; i < scoreList.Count && i < 10; i++)
            {
                HiscoreScore score = scoreList[i];

                StringBuilder timeText = new StringBuilder();
                // A time of −1 marks a score with no time and leaves the time label empty.
                if (score.GetTime() == -1f)
                {
                    // No time.
                }
                else
                {
                    int minutes = (int)(score.GetTime() / 60);
                    // Seconds are truncated: 125.9 s gives minutes 2 and seconds 5, formatted as
                    // 02:05. From 100 minutes up, three minute digits are used.
                    int seconds = (int)(score.GetTime() - (minutes * 60));
                    if (minutes > 99)
                    {
                        timeText.Append(minutes.ToString("000"));
                    }
                    else
                    {
                        timeText.Append(minutes.ToString("00"));
                    }
                    timeText.Append(":");
                    timeText.Append(seconds.ToString("00"));
                }

                // Player's Rank.
                StringBuilder rankLabelText = new StringBuilder();
                // Ranks are 1-based and follow list order. The rank label is not tweened, so it
                // shows at once.
                rankLabelText.Append(i + 1);
                rankLabelText.Append(".");
                FLabel rankLabel = new FLabel(UIConstants.STYLE.fontNameNormal, rankLabelText.ToString());
                rankLabel.anchorX = 0f;
                rankLabel.x = UIConstants.BOARD_POS.x - 0.4f * UIConstants.BOARD_SIZE;
                rankLabel.y = y;
                rankLabel.color = UIConstants.HEADING_COLOR;
                rankLabel.scale = UIConstants.GAME_OVER_LABEL_SCALE;
                AddChild(rankLabel);

                // Player's Name.
                FLabel nameLabel = new FLabel(UIConstants.STYLE.fontNameNormal, score.GetName());
                nameLabel.anchorX = 1f;
                // The name is right-aligned to a point 0.15 board sizes left of centre, between
                // the rank column and the time column.
                nameLabel.x = UIConstants.BOARD_POS.x - 0.15f * UIConstants.BOARD_SIZE;
                nameLabel.y = y;
                nameLabel.scale = 0f;
                AddChild(nameLabel);
                // Each label gets a fresh config and only the delay differs. The linear 0.2 s
                // growth from scale 0 reveals the entries one after another.
                tweenConfig = new GoTweenConfig();
                tweenConfig.setDelay(animationStart);
                tweenConfig.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
                tweenConfig.setEaseType(GoEaseType.Linear);
                Go.to(nameLabel, animationDuration, tweenConfig);
                animationStart += animationStartDelta;

                // Player's Time.
                FLabel timeLabel = new FLabel(UIConstants.STYLE.fontNameNormal, timeText.ToString());
                timeLabel.anchorX = 1f;
                timeLabel.x = UIConstants.BOARD_POS.x + 0.1f * UIConstants.BOARD_SIZE;
                timeLabel.y = y;
                timeLabel.scale = 0f;
                AddChild(timeLabel);
                tweenConfig = new GoTweenConfig();
                tweenConfig.setDelay(animationStart);
                tweenConfig.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
                tweenConfig.setEaseType(GoEaseType.Linear);
                Go.to(timeLabel, animationDuration, tweenConfig);
                animationStart += animationStartDelta;

                // Player's Score.
                FLabel scoreLabel = new FLabel(UIConstants.STYLE.fontNameNormal, score.GetScore().ToString());
                scoreLabel.anchorX = 1f;
                scoreLabel.x = UIConstants.BOARD_POS.x + 0.4f * UIConstants.BOARD_SIZE;
                scoreLabel.y = y;
                scoreLabel.scale = 0f;
                AddChild(scoreLabel);
                tweenConfig = new GoTweenConfig();
                tweenConfig.setDelay(animationStart);
                tweenConfig.floatProp("scale", UIConstants.GAME_OVER_LABEL_SCALE);
                tweenConfig.setEaseType(GoEaseType.Linear);
                Go.to(scoreLabel, animationDuration, tweenConfig);
                animationStart += animationStartDelta;

                // Update Y.
                y += deltaY;
            }
        }

        // Score bar container.
        FSprite scoreBar = new FSprite("title");
        // Same score-bar layout and button wiring as the game-over screen, but with the title art
        // behind it.
        scoreBar.x = UIConstants.SCORE_BAR_POS.x;
        scoreBar.y = UIConstants.SCORE_BAR_POS.y;
        scoreBar.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
        AddChild(scoreBar);
        Button scoreBarLeftButton = new ChangeElementButton("button_normal", "button_active");
        scoreBarLeftButton.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
        scoreBarLeftButton.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
        scoreBarLeftButton.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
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
        scoreBarRightButton.SignalRelease += HandleRightScoreBarButtonSignalRelease;
        AddChild(scoreBarRightButton);
        FSprite scoreBarRightIcon = new FSprite("button_icon_gears");
        scoreBarRightIcon.x = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x;
        scoreBarRightIcon.y = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y;
        scoreBarRightIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64f;
        AddChild(scoreBarRightIcon);

        // Control bar container.
        Button controlBarLeftButton = new ChangeElementButton("control_button", "control_button_active");
        // The left and centre buttons sit 1.5 and 0.5 button widths left of the bar centre. Each
        // icon is raised 5 units and each caption lowered 22.5 units from its button's centre.
        controlBarLeftButton.x = UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        controlBarLeftButton.y = UIConstants.CONTROL_BAR_POS.y;
        controlBarLeftButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
        controlBarLeftButton.SignalRelease += HandleOptionsButtonSignalRelease;
        AddChild(controlBarLeftButton);
        FSprite controlBarLeftIcon = new FSprite("settings_icon");
        controlBarLeftIcon.x = UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        controlBarLeftIcon.y = UIConstants.CONTROL_BAR_POS.y + 5f;
        controlBarLeftIcon.scale = UIConstants.CONTROL_BAR_HEIGHT / 2f / 100;
        AddChild(controlBarLeftIcon);
        AddLabel("OPTIONS", UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH, UIConstants.CONTROL_BAR_POS.y - 22.5f, UIConstants.CONTROL_BUTTON_LABEL_SCALE);
        Button controlBarCenterButton = new ChangeElementButton("control_button", "control_button_active");
        controlBarCenterButton.x = UIConstants.CONTROL_BAR_POS.x - 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        controlBarCenterButton.y = UIConstants.CONTROL_BAR_POS.y;
        controlBarCenterButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
        controlBarCenterButton.SignalRelease += HandleLevelsButtonSignalRelease;
        AddChild(controlBarCenterButton);
        FSprite controlBarCenterIcon = new FSprite("levels_icon");
        controlBarCenterIcon.x = UIConstants.CONTROL_BAR_POS.x - 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        controlBarCenterIcon.y = UIConstants.CONTROL_BAR_POS.y + 5f;
        controlBarCenterIcon.scale = UIConstants.CONTROL_BAR_HEIGHT / 2f / 100;
        AddChild(controlBarCenterIcon);
        AddLabel("LEVELS", UIConstants.CONTROL_BAR_POS.x - 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH, UIConstants.CONTROL_BAR_POS.y - 22.5f, UIConstants.CONTROL_BUTTON_LABEL_SCALE);
        Button controlBarRightButton = new ChangeElementButton("control_button_2", "control_button_2_active");
        // This button sits one full button width right of centre, unlike the half-width offsets
        // used for the two buttons on the left, as its art is twice as wide.
        controlBarRightButton.x = UIConstants.CONTROL_BAR_POS.x + 1f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        controlBarRightButton.y = UIConstants.CONTROL_BAR_POS.y;
        controlBarRightButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
        controlBarRightButton.SignalRelease += HandlePlayButtonSignalRelease;
        AddChild(controlBarRightButton);
        FSprite controlBarRightIcon = new FSprite("play_icon");
        controlBarRightIcon.anchorX = 1f;
        // With anchorX 1, the icon's right edge is placed 5 units inside two button widths right
        // of the bar centre.
        controlBarRightIcon.x = UIConstants.CONTROL_BAR_POS.x + 2f * UIConstants.CONTROL_BAR_BUTTON_WIDTH - 5f;
        controlBarRightIcon.y = UIConstants.CONTROL_BAR_POS.y + 5f;
        controlBarRightIcon.scale = UIConstants.CONTROL_BAR_HEIGHT / 2f / 100;
        AddChild(controlBarRightIcon);
        tweenConfig = new GoTweenConfig();
        tweenConfig.setDelay(0f);
        // Iterations of −1 with PingPong loop without end, fading the play icon to transparent and
        // back over 0.5 s each way so it blinks.
        tweenConfig.setIterations(-1, GoLoopType.PingPong);
        tweenConfig.floatProp("alpha", 0f);
        Go.to(controlBarRightIcon, 0.5f, tweenConfig);
        // The level name and description hang from their top-left corners (anchorX 0, anchorY 1),
        // starting 5 units right of the bar centre, so longer text extends right and down.
        FLabel controlBarRightTitleLabel = AddLabel(Preferences.GetSelectedLevelName(),
            UIConstants.CONTROL_BAR_POS.x + 5f, UIConstants.CONTROL_BAR_POS.y + 29f, UIConstants.CONTROL_BUTTON_TITLE_SCALE);
        controlBarRightTitleLabel.anchorX = 0f;
        controlBarRightTitleLabel.anchorY = 1f;
        FLabel controlBarRightLabel = AddLabel(Levels.GetLevelDescriptionByName(Preferences.GetSelectedLevelName()),
            UIConstants.CONTROL_BAR_POS.x + 5f, UIConstants.CONTROL_BAR_POS.y, UIConstants.CONTROL_BUTTON_LABEL_SCALE);
        controlBarRightLabel.anchorX = 0f;
        controlBarRightLabel.anchorY = 1f;
    }
    
    /// <summary>
    /// Handlers are wired in CreateAndAddChildren. Options, instructions and main menu open
    /// dialogs, while levels and play call ShowScreen to move to another screen.
    /// </summary>
    protected void HandleOptionsButtonSignalRelease(Button button)
    {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.OPTIONS);
    }

    protected void HandleLevelsButtonSignalRelease(Button button)
    {
        CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.LEVEL_SELECT);
    }

    private void HandlePlayButtonSignalRelease(Button button)
    {
        CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.GAME_IN_PROGRESS);
    }

    protected void HandleLeftScoreBarButtonSignalRelease(Button button)
    {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.INSTRUCTIONS);
    }

    protected void HandleRightScoreBarButtonSignalRelease(Button button)
    {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.MAIN_MENU);
    }
}
