/*
 * Builds the level select screen: the selected level's board background, a CPU sprite on its home
 * tile, a 3×3 grid of level buttons, score-bar and control-bar buttons, and one title and
 * description label pair per level, of which only the selected pair is visible. Pressing a level
 * button stores that level in Preferences, then moves the highlight, scale, labels, background and
 * CPU sprite to it. Other buttons open dialogs or screens through CyberspaceDefenderBehaviour.
 * HandleUpdate freezes the screen and its wisps while a dialog is open.
 */
using System;
using UnityEngine;

public class LevelSelectScreen : BaseScreen {

    /// <summary>
    /// Scale of the selected level's button container, applied directly at start and reached by a
    /// bounce tween when a new level is picked.
    /// </summary>
    protected static float SELECTED_BUTTON_SCALE = 1.1f;
    
    private FSprite boardBackgroundSprite;
    
    private FSprite cpuSprite;
    
    /// <summary>
    /// The per-button arrays below are parallel: index i in each belongs to the same level, and the
    /// nine-slot arrays further down match their length.
    /// </summary>
    private string[] buttonLevelNames = new string[]{
        Levels.EASY_LEVEL_NAME,
        Levels.NORMAL_LEVEL_NAME,
        Levels.HARD_LEVEL_NAME,
        Levels.TROJAN_SWARM_LEVEL_NAME,
        Levels.TRAPPED_LEVEL_NAME,
        Levels.FORKED_PATH_LEVEL_NAME,
        Levels.BLACK_ICE_LEVEL_NAME,
        Levels.DRIP_FEED_LEVEL_NAME,
        Levels.LAST_STAND_LEVEL_NAME
    };

    /// <summary>
    /// Three line breaks separate the two words so the text sits above and below the button's
    /// picture; single-word names use a space as the first line to keep the word in the lower slot.
    /// </summary>
    private string[] buttonLabelStrings = new string[]{
        " \n\n\nEASY",
        " \n\n\nNORMAL",
        " \n\n\nHARD",
        "TROJAN\n\n\nSWARM",
        " \n\n\nTRAPPED",
        "FORKED\n\n\nPATH",
        "BLACK\n\n\nICE",
        "DRIP\n\n\nFEED",
        "LAST\n\n\nSTAND"
    };

    private FAtlasElement[] selectButtonAtlasElements = new FAtlasElement[]{
        Futile.atlasManager.GetElementWithName("select_easy"),
        Futile.atlasManager.GetElementWithName("select_normal"),
        Futile.atlasManager.GetElementWithName("select_hard"),
        Futile.atlasManager.GetElementWithName("select_trojan_swarm"),
        Futile.atlasManager.GetElementWithName("select_surrounded"),
        Futile.atlasManager.GetElementWithName("select_forked_path"),
        Futile.atlasManager.GetElementWithName("select_black_ice"),
        Futile.atlasManager.GetElementWithName("select_drip_feed"),
        Futile.atlasManager.GetElementWithName("select_last_stand")
    };
    
    private FAtlasElement[] selectButtonHighlightedAtlasElements = new FAtlasElement[]{
        Futile.atlasManager.GetElementWithName("select_easy_highlighted"),
        Futile.atlasManager.GetElementWithName("select_normal_highlighted"),
        Futile.atlasManager.GetElementWithName("select_hard_highlighted"),
        Futile.atlasManager.GetElementWithName("select_trojan_swarm_highlighted"),
        Futile.atlasManager.GetElementWithName("select_surrounded_highlighted"),
        Futile.atlasManager.GetElementWithName("select_forked_path_highlighted"),
        Futile.atlasManager.GetElementWithName("select_black_ice_highlighted"),
        Futile.atlasManager.GetElementWithName("select_drip_feed_highlighted"),
        Futile.atlasManager.GetElementWithName("select_last_stand_highlighted")
    };

    /// <summary>
    /// Filled in CreateAndAddChildren with one entry per level button; the level handler changes
    /// elements, scales and label visibility through these by index.
    /// </summary>
    private FContainer[] _selectButtonContainers = new FContainer[9];
    
    private FSprite[] selectSprites = new FSprite[9];

    private Button[] selectButtons = new Button[9];
    
    /// <summary>
    /// Button bounds in the same coordinates as the containers, used to spawn wisps along the edges
    /// of a newly picked button.
    /// </summary>
    private Rect[] selectButtonRects = new Rect[9];

    private FLabel[] levelTitleLabels = new FLabel[9];
    
    private FLabel[] levelDescriptionLabels = new FLabel[9];

    public LevelSelectScreen() {
    }

    public override void Start() {
        base.Start();
        CreateAndAddChildren();
    }

    /// <summary>
    /// While a dialog is open, the screen skips its base update and the wisps stop advancing by the
    /// frame time.
    /// </summary>
    public override void HandleUpdate() {
        if(CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen()) {
            return;
        }
        
        base.HandleUpdate();
        WispManager.INSTANCE.Update(Time.deltaTime);
    }

    protected override void CreateAndAddChildren() {
        // Shows the background of the level stored in Preferences, scaled so the element's source
        // width fills BOARD_SIZE.
        boardBackgroundSprite = new FSprite(Levels.GetBackgroundByName(Preferences.GetSelectedLevelName()));
        boardBackgroundSprite.x = UIConstants.BOARD_POS.x;
        boardBackgroundSprite.y = UIConstants.BOARD_POS.y;
        boardBackgroundSprite.scale = UIConstants.BOARD_SIZE / boardBackgroundSprite.element.sourceSize.x;
        AddChild(boardBackgroundSprite);
        
        // Home tile coordinates count from the top-left with y growing downward, and adding 0.5
        // centres the sprite in its tile: home (0, 0) lands half a tile right of the left edge and
        // half a tile below the top.
        Point homePosition = Levels.GetHomePositionByName(Preferences.GetSelectedLevelName());
        cpuSprite = new FSprite("cpu");
        cpuSprite.x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + (homePosition.x + 0.5f) * UIConstants.BOARD_TILE_SIZE;
        cpuSprite.y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - (homePosition.y + 0.5f) * UIConstants.BOARD_TILE_SIZE;
        cpuSprite.scale = UIConstants.BOARD_TILE_SIZE * 3f / 160f;
        AddChild(cpuSprite);
        
        // Splits the board into 15 units: each button spans 3 units, buttons sit 4 units apart
        // with a 1-unit gap, and a 2-unit margin surrounds the grid, so 2 + 3 + 1 + 3 + 1 + 3 + 2
        // = 15.
        float levelSelectButtonSize = UIConstants.BOARD_SIZE / 15f;

        for(int i = 0; i < buttonLevelNames.Length; i++) {
            _selectButtonContainers[i] = new FContainer();
            AddChild(_selectButtonContainers[i]);

            // Lays the buttons out row by row, three per row; i = 5 gives column 2, row 1.
            int column = i % 3;
            int row = i / 3;
            
            // Centre x is the left edge plus the 2-unit margin, plus 4 units per column, plus the
            // 1.5-unit half width, so column 0 centres at 3.5 units and column 2 at 11.5.
            float buttonCentreX = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + levelSelectButtonSize * 2;
            buttonCentreX += column * levelSelectButtonSize * 4;
            buttonCentreX += levelSelectButtonSize * 1.5f;
            
            // Rows are counted downward from the top edge with the same margin, pitch and half
            // width.
            float buttonCentreY = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - levelSelectButtonSize * 2;
            buttonCentreY -= row * levelSelectButtonSize * 4;
            buttonCentreY -= levelSelectButtonSize * 1.5f;
            
            _selectButtonContainers[i].x = buttonCentreX;
            _selectButtonContainers[i].y = buttonCentreY;
            
            // The stored level's button starts with its highlighted element and an enlarged
            // container, without a tween.
            if(buttonLevelNames[i].Equals(Preferences.GetSelectedLevelName())) {
                selectSprites[i] = new FSprite(selectButtonHighlightedAtlasElements[i]);
                _selectButtonContainers[i].scale = SELECTED_BUTTON_SCALE;
            }
            else {
                selectSprites[i] = new FSprite(selectButtonAtlasElements[i]);
            }
            // Dividing by 200 makes an element 200 units wide span three grid units.
            selectSprites[i].scale = 3f * levelSelectButtonSize / 200f;
            _selectButtonContainers[i].AddChild(selectSprites[i]);
            
            // The label sits at the container's origin, so it moves and scales with the button.
            AddLabel(buttonLabelStrings[i], 0, 0, UIConstants.LEVEL_SELECT_BUTTON_LABEL_SCALE, _selectButtonContainers[i]);

            // A button on top of the picture receives the presses; the handler finds which level
            // was pressed by matching this instance.
            selectButtons[i] = new ChangeElementButton("blank_200x200", "select_level_active");
            selectButtons[i].scale = 3f * levelSelectButtonSize / 200f;
            selectButtons[i].SignalRelease += HandleLevelButtonSignalRelease;
            _selectButtonContainers[i].AddChild(selectButtons[i]);
            
            // The rectangle is 3 units square around the container centre and does not include the
            // selection scale.
            float buttonLeft = _selectButtonContainers[i].x - levelSelectButtonSize * 1.5f;
            float buttonBottom = _selectButtonContainers[i].y - levelSelectButtonSize * 1.5f;
            float buttonRight = buttonLeft + levelSelectButtonSize * 3;
            float buttonTop = buttonBottom + levelSelectButtonSize * 3;
            
            selectButtonRects[i] = new Rect();
            selectButtonRects[i].xMin = buttonLeft;
            selectButtonRects[i].xMax = buttonRight;
            selectButtonRects[i].yMin = buttonBottom;
            selectButtonRects[i].yMax = buttonTop;
        }

        // The wisp layer is added after the board and buttons, which puts it after them in the
        // child order and before the bars added next.
        AddChild(WispManager.INSTANCE);

        FSprite title = new FSprite("title");
        title.x = UIConstants.SCORE_BAR_POS.x;
        title.y = UIConstants.SCORE_BAR_POS.y;
        title.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
        AddChild(title);
        
        Button helpButton = new ChangeElementButton("button_normal", "button_active");
        helpButton.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
        helpButton.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
        helpButton.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
        helpButton.SignalRelease += HandleLeftScoreBarButtonSignalRelease;
        AddChild(helpButton);

        FSprite helpIcon = new FSprite("button_icon_help");
        helpIcon.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
        helpIcon.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
        helpIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64f;
        AddChild(helpIcon);
        
        Button settingsButton = new ChangeElementButton("button_normal", "button_active");
        settingsButton.x = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x;
        settingsButton.y = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y;
        settingsButton.scale = UIConstants.SCORE_BAR_HEIGHT / 48f;
        settingsButton.SignalRelease += HandleRightScoreBarButtonSignalRelease;
        AddChild(settingsButton);

        FSprite settingsIcon = new FSprite("button_icon_gears");
        settingsIcon.x = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x;
        settingsIcon.y = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y;
        settingsIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64f;
        AddChild(settingsIcon);
        
        Button optionsButton = new ChangeElementButton("control_button", "control_button_active");
        // Control-bar items are placed in multiples of CONTROL_BAR_BUTTON_WIDTH from the bar
        // centre: options at -1.5, highscores at -0.5 and play at +1.
        optionsButton.x = UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        optionsButton.y = UIConstants.CONTROL_BAR_POS.y;
        optionsButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
        optionsButton.SignalRelease += HandleOptionsButtonSignalRelease;
        AddChild(optionsButton);
        
        FSprite optionsIcon = new FSprite("settings_icon");
        optionsIcon.x = UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        optionsIcon.y = UIConstants.CONTROL_BAR_POS.y + 5f;
        optionsIcon.scale = UIConstants.CONTROL_BAR_HEIGHT / 2f / 100f;
        AddChild(optionsIcon);
        
        AddLabel("OPTIONS", UIConstants.CONTROL_BAR_POS.x - 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH, UIConstants.CONTROL_BAR_POS.y - 22.5f, UIConstants.CONTROL_BUTTON_LABEL_SCALE);
        
        Button highscoresButton = new ChangeElementButton("control_button", "control_button_active");
        highscoresButton.x = UIConstants.CONTROL_BAR_POS.x - 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        highscoresButton.y = UIConstants.CONTROL_BAR_POS.y;
        highscoresButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
        highscoresButton.SignalRelease += HandleHighscoresButtonSignalRelease;
        AddChild(highscoresButton);
        
        FSprite highscoresIcon = new FSprite("highscores_icon");
        highscoresIcon.x = UIConstants.CONTROL_BAR_POS.x - 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        highscoresIcon.y = UIConstants.CONTROL_BAR_POS.y + 5f;
        highscoresIcon.scale = UIConstants.CONTROL_BAR_HEIGHT / 2f / 100f;
        AddChild(highscoresIcon);
        
        AddLabel("HIGHSCORES", UIConstants.CONTROL_BAR_POS.x - 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH, UIConstants.CONTROL_BAR_POS.y - 22.5f, UIConstants.CONTROL_BUTTON_LABEL_SCALE);
        
        Button playButton = new ChangeElementButton("control_button_2", "control_button_2_active");
        playButton.x = UIConstants.CONTROL_BAR_POS.x + 1f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
        playButton.y = UIConstants.CONTROL_BAR_POS.y;
        playButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
        playButton.SignalRelease += HandlePlayButtonSignalRelease;
        AddChild(playButton);
        
        FSprite playIcon = new FSprite("play_icon");
        // Anchored at its right edge, so the icon ends 5 units left of the point two button widths
        // right of the bar centre.
        playIcon.anchorX = 1;
        playIcon.x = UIConstants.CONTROL_BAR_POS.x + 2 * UIConstants.CONTROL_BAR_BUTTON_WIDTH - 5;
        playIcon.y = UIConstants.CONTROL_BAR_POS.y + 5f;
        playIcon.scale = UIConstants.CONTROL_BAR_HEIGHT / 2f / 100f;
        AddChild(playIcon);
        
        // Fades the play icon to transparent and back without end: -1 iterations with PingPong
        // repeat the half-second leg in alternating directions.
        GoTweenConfig hintTweenConfig = new GoTweenConfig();
        hintTweenConfig.setDelay(0f);
        hintTweenConfig.setIterations(-1, GoLoopType.PingPong);
        hintTweenConfig.floatProp("alpha", 0f, false);
        Go.to(playIcon, 0.5f, hintTweenConfig);
        
        // All nine title and description labels share one spot on the control bar; only the
        // selected level's pair is visible, and the handler swaps visibility when the choice
        // changes.
        for(int i = 0; i < buttonLevelNames.Length; i++) {
            string levelName = buttonLevelNames[i];
            bool selected = levelName.Equals(Preferences.GetSelectedLevelName());
            levelTitleLabels[i] = AddLabel(levelName, UIConstants.CONTROL_BAR_POS.x + 5, UIConstants.CONTROL_BAR_POS.y + 29, UIConstants.CONTROL_BUTTON_TITLE_SCALE);
            levelTitleLabels[i].anchorX = 0;
            levelTitleLabels[i].anchorY = 1;
            levelTitleLabels[i].isVisible = selected;
            
            levelDescriptionLabels[i] = AddLabel(Levels.GetLevelDescriptionByName(levelName), UIConstants.CONTROL_BAR_POS.x + 5, UIConstants.CONTROL_BAR_POS.y, UIConstants.CONTROL_BUTTON_LABEL_SCALE);
            levelDescriptionLabels[i].anchorX = 0;
            levelDescriptionLabels[i].anchorY = 1;
            levelDescriptionLabels[i].isVisible = selected;
        }
    }

    protected void HandleOptionsButtonSignalRelease(Button button) {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.OPTIONS);
    }

    protected void HandleHighscoresButtonSignalRelease(Button button) {
        CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.HIGHSCORES);
    }
    private void HandlePlayButtonSignalRelease(Button button) {
        CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.GAME_IN_PROGRESS);
    }

    private void HandleLeftScoreBarButtonSignalRelease(Button button) {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.INSTRUCTIONS);
    }

    private void HandleRightScoreBarButtonSignalRelease(Button button) {
        CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.MAIN_MENU);
    }

    /// <summary>
    /// Walks every button to find the index of the one released; pressing the level that is already
    /// selected changes nothing.
    /// </summary>
    private void HandleLevelButtonSignalRelease(Button button) {
        for(int i = 0; i < selectButtons.Length; i++) {
            if(selectButtons[i] == button) {
                string selectedLevelName = buttonLevelNames[i];
                
                if(selectedLevelName.Equals(Preferences.GetSelectedLevelName())) {
                    continue;
                }
                
                // The old index must be found before SetSelectedLevelName, because Preferences
                // returns the new name afterward. It stays -1 if the stored name matches no
                // button, and then there is nothing to un-highlight.
                string oldSelectedLevelName = Preferences.GetSelectedLevelName();
                int oldSelectedIndex = -1;
                for(int j = 0; j < buttonLevelNames.Length; j++) {
                    if(buttonLevelNames[j].Equals(oldSelectedLevelName)) {
                        oldSelectedIndex = j;
                        break;
                    }
                }
                
                Preferences.SetSelectedLevelName(selectedLevelName);
                
                if(oldSelectedIndex != -1) {
                    selectSprites[oldSelectedIndex].element = selectButtonAtlasElements[oldSelectedIndex];
                    // Snaps the old button back to normal scale at once, while the new one bounces
                    // up over half a second. A bounce still running on the old one is stopped.
                    Go.killAllTweensWithTarget(_selectButtonContainers[oldSelectedIndex]);
                    _selectButtonContainers[oldSelectedIndex].scale = 1f;
                }
                
                // The new button gets its highlighted picture and a ring of wisps along its
                // rectangle.
                selectSprites[i].element = selectButtonHighlightedAtlasElements[i];
                ParticleUtils.AddWispsAlongEdges(selectButtonRects[i], 1);
                
                GoTweenConfig tweenConfig = new GoTweenConfig();
                tweenConfig.floatProp("scale", SELECTED_BUTTON_SCALE);
                tweenConfig.setEaseType(GoEaseType.BounceOut);
                Go.to(_selectButtonContainers[i], 0.5f, tweenConfig);
                
                if(oldSelectedIndex != -1) {
                    levelTitleLabels[oldSelectedIndex].isVisible = false;
                    levelDescriptionLabels[oldSelectedIndex].isVisible = false;
                }
                levelTitleLabels[i].isVisible = true;
                levelDescriptionLabels[i].isVisible = true;
                
                // The background and CPU position are read again from Preferences, which now holds
                // the new level, using the same tile-centre formula as at start.
                boardBackgroundSprite.element = Levels.GetBackgroundByName(Preferences.GetSelectedLevelName());
                
                Point homePosition = Levels.GetHomePositionByName(Preferences.GetSelectedLevelName());
                cpuSprite.x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + (homePosition.x + 0.5f) * UIConstants.BOARD_TILE_SIZE;
                cpuSprite.y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - (homePosition.y + 0.5f) * UIConstants.BOARD_TILE_SIZE;
            }
        }
    }
}
