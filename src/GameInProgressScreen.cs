/*
 * Runs a game session in which the player places towers on a board while waves of creeps come
 * through. The screen builds a layered display, advances the level each frame, turns touches and
 * key presses into choosing, selecting and placing towers, and copies score, power and lives into
 * labels. A three-state machine decides which control bar is shown: CHOOSING_TOWER,
 * SHOWING_SELECTED_TOWER and PLACING_TOWER. SetState only records a request, and HandleUpdate
 * applies it through DoSetState at the start of the next frame, so changes asked for during touch
 * handling show up one frame later. Touch handling writes placingTower, selectedTower,
 * cursorPosition and the drag flags, and the per-frame update reads them. The level and the player
 * data come from CyberspaceDefenderBehaviour.INSTANCE, and CreateAndAddChildren must run before
 * any update, because the handlers expect its sprites and bars to exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameInProgressScreen : BaseScreen
{
	/// <summary>
	/// Indexes into the layers array. CreateAndAddChildren adds the layers to the screen in this
	/// index order, so each higher layer draws over the ones below it.
	/// </summary>
	public const int LAYER_BOARD = 0;
	public const int LAYER_PARTICLES = 1;
	public const int LAYER_WAVE_INDICATOR = 2;
	public const int LAYER_CONTROLS = 3;
	public const int LAYER_CONTROL_HIGHLIGHTS = 4;
	
	/// <summary>
	/// The lives label switches between these two reds every 500 ms once lives reach zero or less.
	/// </summary>
	private static Color[] ZERO_LIVES_FLASH = new Color[] {
		new Color(1.0f, 0.0f, 0.0f, 1.0f),
		new Color(0.5f, 0.0f, 0.0f, 1.0f)
	};
	
	/// <summary>
	/// Cursor animation shared by every instance: four frames of 0.1 s each, so one full loop takes
	/// 0.4 s. The static constructor fills it before any instance can use it.
	/// </summary>
	public static FSpriteAnimation CURSOR_ANIMATION = new FSpriteAnimation();
	
	static GameInProgressScreen()
	{
		CURSOR_ANIMATION.AddFrame("cursor1", 0.1f);
		CURSOR_ANIMATION.AddFrame("cursor2", 0.1f);
		CURSOR_ANIMATION.AddFrame("cursor3", 0.1f);
		CURSOR_ANIMATION.AddFrame("cursor4", 0.1f);
	}
	
	/// <summary>
	/// state is the state now in force. pendingState is the one requested through SetState, and is
	/// GameState.NONE when nothing is waiting.
	/// </summary>
	protected GameState state;
	protected GameState pendingState;
	
	/// <summary>
	/// Index into chooseTowerButtonSprites of the highlighted tower button, or -1 for none. Change
	/// it only through SetTowerButtonPressedIndex so the button art stays in step.
	/// </summary>
	protected int towerButtonPressedIndex = -1;
	/// <summary>
	/// Board tile of the cursor. Selecting a tower sets it to that tower's position,
	/// UpdatePlacingTowerSprites sets it during placement, and PlaceTower builds at it.
	/// </summary>
	protected Point cursorPosition = new Point();
	
	protected FContainer[] layers;
	
	protected FSprite muteIcon;
	protected FSprite unmuteIcon;
	
	protected FSprite[] waveIndicatorSprites;
	protected FLabel[] waveIndicatorLabels;
	protected Button waveIndicatorClickDetectionButton;
	
	protected FLabel scoreLabel;
	protected FLabel livesLabel;
	protected FLabel powerLabel;
	
	protected Tower placingTower;
	protected Tower selectedTower;
	
	protected FSprite rangeSprite;
	
	/// <summary>
	/// The drag flag is true only while a finger is holding the tower being placed. The positioning
	/// flag is true once the placing sprites are shown and follow the touch. The last touch is read
	/// every frame by UpdatePlacingTowerSprites.
	/// </summary>
	protected bool placingTowerDragInProgress;
	protected bool placingTowerPositioningInProgress;
	protected FTouch placingTowerDragLastTouch;
	
	protected FSprite cursorSprite;
	protected FSpriteAnimator cursorAnimator;
	/// <summary>
	/// A 6 by 6 grid of tile markers around the placement cursor, indexed [x, y]; it shows which
	/// tiles are buildable.
	/// </summary>
	protected FSprite[,] towerPositioningFeedbackSprites;
	protected FSprite placingTowerSprite;
	protected FSprite bracketsSprite;
	
	protected FContainer chooseTowerControlBar;
	protected FSprite[] chooseTowerButtonSprites;
	protected FSprite[] chooseTowerIconSprites;
	protected FLabel[] chooseTowerAvailabilityLabels;
	protected FSprite[] chooseTowerCostIconSprites;
	protected FLabel[] chooseTowerCostLabels;
	
	protected SelectedTowerControlBarContainer selectedTowerControlBar;
	protected PlacingTowerControlBarContainer placingTowerControlBar;
	
	public GameInProgressScreen()
	{
	}
	
	/// <summary>
	/// Starts a new game. It creates the level, resets player data for that level and starts it,
	/// all before CreateAndAddChildren, because building the display reads the level's board and
	/// the player's score, lives and power.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		CyberspaceDefenderBehaviour.INSTANCE.CreateLevel();
		CyberspaceDefenderBehaviour.INSTANCE.playerGameData.Reset(CyberspaceDefenderBehaviour.INSTANCE.currentLevel);
		CyberspaceDefenderBehaviour.INSTANCE.currentLevel.Start();
		
		CreateAndAddChildren();
		
		SetState(GameState.CHOOSING_TOWER);
	}
	
	/// <summary>
	/// Builds the display without creating or resetting anything, so currentLevel and
	/// playerGameData must already hold the game to continue.
	/// </summary>
	public virtual void Start(SaveGame saveGame)
	{
		base.Start();
		
		CreateAndAddChildren();
		
		SetState(GameState.CHOOSING_TOWER);
	}

	/// <summary>
	/// Only records the request. HandleUpdate applies it next frame, and a second call in the same
	/// frame replaces the first.
	/// </summary>
	public void SetState(GameState state)
	{
		pendingState = state;
	}
	
	/// <summary>
	/// Applies the pending state. Each branch shows one control bar, hides the others and resets
	/// the fields the new state doesn't use. SHOWING_SELECTED_TOWER needs selectedTower to be set
	/// and PLACING_TOWER needs placingTower to be set, because the sprite helpers read their range
	/// and name.
	/// </summary>
	protected void DoSetState()
	{
		state = pendingState;
		
		pendingState = GameState.NONE;
		
		if (state == GameState.CHOOSING_TOWER)
		{
			placingTower = null;
			placingTowerControlBar.isVisible = false;
			
			placingTowerDragInProgress = false;
			placingTowerPositioningInProgress = false;
	
			selectedTower = null;
			selectedTowerControlBar.isVisible = false;
			
			chooseTowerControlBar.isVisible = true;
			
			// Clears any highlighted tower button so that none stays lit after a placement or a
			// cancel.
			SetTowerButtonPressedIndex(-1);
			
			// Both helpers hide rangeSprite, so in this state the range is always hidden.
			EnableSelectedTowerSprites(false);
			EnablePlacingTowerSprites(false);
			EnableCursor(false);
		}
		else if (state == GameState.SHOWING_SELECTED_TOWER)
		{
			placingTower = null;
			placingTowerControlBar.isVisible = false;
			
			placingTowerDragInProgress = false;
			placingTowerPositioningInProgress = false;
	
			chooseTowerControlBar.isVisible = false;
			
			selectedTowerControlBar.SetSelectedTower(selectedTower);
			selectedTowerControlBar.isVisible = true;
			
			EnablePlacingTowerSprites(false);
			// EnableCursor places the cursor from cursorPosition, which the touch handler set to
			// the selected tower's tile before asking for this state.
			EnableCursor(true);
			EnableSelectedTowerSprites(true);
		}
		else if (state == GameState.PLACING_TOWER)
		{
			selectedTower = null;
			selectedTowerControlBar.isVisible = false;
			
			chooseTowerControlBar.isVisible = false;
			
			placingTowerControlBar.SetPlacingTower(placingTower);
			placingTowerControlBar.isVisible = true;
			
			EnableSelectedTowerSprites(false);
			// A drag from a tower button has already shown the placing range.
			rangeSprite.isVisible = placingTowerPositioningInProgress;
			EnableCursor(false);
		}
		
		// Checked after every state change, but an interstitial is only shown in infinite levels,
		// and only when the behaviour says it is time.
		if (CyberspaceDefenderBehaviour.INSTANCE.currentLevel.IsInfinite() && CyberspaceDefenderBehaviour.INSTANCE.IsTimeForInterstitial())
		{
			CyberspaceDefenderBehaviour.INSTANCE.ShowInterstitial();
		}
	}
	
	/// <summary>
	/// Per-frame driver. An open dialog freezes everything, pending state changes included. A
	/// pending state is applied before the game-over check, but once gameOver is set, keys, the
	/// level, the wave indicator and the placing sprites all stop updating.
	/// </summary>
	public override void HandleUpdate()
	{
		if (CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen())
		{
			return;
		}
		
		base.HandleUpdate();
		
		if (pendingState != GameState.NONE)
		{
		     DoSetState();
		}
		
		if (CyberspaceDefenderBehaviour.INSTANCE.playerGameData.gameOver)
		{
			return;
		}
		
		// Only these four keys are polled. Each key that went down this frame is passed to
		// HandleKeyDown.
		foreach (KeyCode key in new KeyCode[] { KeyCode.S, KeyCode.U, KeyCode.N, KeyCode.D })
		{
			if (Input.GetKeyDown(key))
			{
				HandleKeyDown(key);
			}
		}
		
		// Game time only moves while no dialog is open and the game isn't over. The lives flash
		// below is timed by it.
		CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime += Time.deltaTime;
		
		DoLevelUpdate(Time.deltaTime);
		
		UpdateWaveIndicator();
		
		if (cursorSprite.isVisible)
		{
			cursorAnimator.Update(Time.deltaTime);
		}
		
		if (placingTowerPositioningInProgress)
		{
			UpdatePlacingTowerSprites();	
		}
		
		// The flash phase changes every 500 ms. For example, 1.7 s gives 1700 ms, 1700 / 500 = 3
		// and 3 % 2 = 1, so the darker red is used; 0.2 s gives index 0, the brighter red.
		if (CyberspaceDefenderBehaviour.INSTANCE.playerGameData.lives <= 0)
		{
			int totalGameTimeInMillis = (int)(CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime * 1000);
			int flashIndex = (totalGameTimeInMillis / 500) % 2;
			bool flash = flashIndex == 0;
			
			if (flash)
			{
				livesLabel.color = ZERO_LIVES_FLASH[0];
			}
			else
			{
				livesLabel.color = ZERO_LIVES_FLASH[1];
			}
		}
		
		// A cost label turns red only when the cost is above the current power, so a cost equal to
		// the power stays white. TEMPLATES is read with the same index as NAMES_BUYABLE, so the
		// two arrays must list the towers in the same order.
		if (state == GameState.CHOOSING_TOWER)
		{
			for (int i = 0; i < Towers.NAMES_BUYABLE.Length; ++i)
			{
				if (Towers.TEMPLATES[i].GetPurchaseCost() > CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power)
				{
					chooseTowerCostLabels[i].color = Color.red;
				}
				else
				{
					chooseTowerCostLabels[i].color = Color.white;
				}
			}
		}
		else if (state == GameState.SHOWING_SELECTED_TOWER)
		{
			selectedTowerControlBar.HandleUpdate();
		}
		else if (state == GameState.PLACING_TOWER)
		{
			placingTowerControlBar.HandleUpdate();
		}
	}
	
	/// <summary>
	/// Only the first touch is used. The board hit test converts the touch into the board
	/// background sprite's local space and checks it against that sprite's texture rect.
	/// </summary>
	public override void HandleMultiTouch(FTouch[] touches)
	{
		if (CyberspaceDefenderBehaviour.INSTANCE.IsDialogOpen())
		{
			return;
		}
	
		if (touches.Length == 0)
		{
			return;
		}
	
		Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		
		FTouch touch = touches[0];
		
		Vector2 locationOnBoard = currentLevel.GetBoard().GetBackgroundSprite().GlobalToLocal(touch.position);
		bool boardTouched = currentLevel.GetBoard().GetBackgroundSprite().textureRect.Contains(locationOnBoard);
		
		// On the board, a touch that begins picks the first tower in the board's list that
		// contains it. If no tower contains it, nothing changes. A touch that moves onto the board
		// after a tower button was pressed starts drag placement.
		if (state == GameState.CHOOSING_TOWER)
		{	
			if (boardTouched)
			{
				if (touch.phase == TouchPhase.Began)
				{
					selectedTower = null;
					
					List<Tower> towerList = currentLevel.GetBoard().GetTowerList();
					for (int i = 0; i < towerList.Count; ++i)
					{
						Tower tower = towerList[i];
						if (tower.Contains(touch))
						{
							selectedTower = tower;
							break;
						}
					}
					
					if (selectedTower != null)
					{
						cursorPosition.set(selectedTower.position.x, selectedTower.position.y);
						
						SetState(GameState.SHOWING_SELECTED_TOWER);
					}
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					// The button press that made towerButtonPressedIndex non-negative also created
					// placingTower, which EnablePlacingTowerSprites needs. The drag flag stops
					// this branch from running again on later move events.
					if (!placingTowerDragInProgress && towerButtonPressedIndex > -1)
					{
						placingTowerPositioningInProgress = true;
						placingTowerDragInProgress = true;
		
						EnablePlacingTowerSprites(true);
					
						placingTowerDragLastTouch = touch;
							
						SetState(GameState.PLACING_TOWER);
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
				}
			}
			else
			{
				// Off the board, a touch that begins on a button the level still allows highlights
				// that button and makes a copy of its template. A touch that ends on that same
				// button switches to tap-to-place mode. Cost isn't checked here; PlaceTower checks
				// it later.
				int pressedIndex = GetChooseTowerButtonIndex(touch);
				
				if (pressedIndex > -1)
				{
					if (touch.phase == TouchPhase.Began)
					{
						if (IsTowerAvailable(pressedIndex))
						{
							SetTowerButtonPressedIndex(pressedIndex);
							
							placingTower = Towers.TEMPLATES[pressedIndex].Duplicate();
						}
					}
					else if (touch.phase == TouchPhase.Ended)
					{
						//PLACEMENT ON TOUCH END!
						
						if (pressedIndex == towerButtonPressedIndex)
						{
							// A fresh copy replaces the one made when the touch began.
							placingTower = Towers.TEMPLATES[pressedIndex].Duplicate();
							
							SetState(GameState.PLACING_TOWER);						
						}
						
						// Any touch that ends over a button clears the highlight, whether or not a
						// state change was requested.
						SetTowerButtonPressedIndex(-1);
					}
				}
			}
		}
		else if (state == GameState.SHOWING_SELECTED_TOWER)
		{
			// A touch that begins on a different tower moves the selection to it. Requesting the
			// same state again makes DoSetState rebind the control bar and move the range. A touch
			// on the selected tower changes nothing, and a touch on empty board returns to
			// choosing.
			if (boardTouched && touch.phase == TouchPhase.Began)
			{
				Tower towerTouched = null;
				
				List<Tower> towerList = currentLevel.GetBoard().GetTowerList();
				
				for (int i = 0; i < towerList.Count; ++i)
				{
					Tower tower = towerList[i];
					if (tower.Contains(touch))
					{
						towerTouched = tower;
						break;
					}
				}
				
				if (towerTouched != null && towerTouched != selectedTower)
				{
					selectedTower = towerTouched;
					
					cursorPosition.set(selectedTower.position.x, selectedTower.position.y);
						
					SetState(GameState.SHOWING_SELECTED_TOWER);
				}
				else if (towerTouched == null)
				{
					SetState(GameState.CHOOSING_TOWER);					
				}
			}
		}
		else if (state == GameState.PLACING_TOWER)
		{
			// While a drag is in progress, touches are still followed after they leave the board.
			// Each one is saved so UpdatePlacingTowerSprites can track it next frame.
			if (boardTouched || placingTowerDragInProgress)
			{
				placingTowerDragLastTouch = touch;
				
				if (touch.phase == TouchPhase.Began)
				{
					if (!placingTowerPositioningInProgress)
					{
						placingTowerPositioningInProgress = true;
						
						EnablePlacingTowerSprites(true);
					}
					
					placingTowerDragInProgress = true;
				}
				else if (touch.phase == TouchPhase.Moved)
				{
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					// Lifting the finger after a drag places the tower right away, but only with
					// the drag-and-drop preference on. The screen returns to choosing only if
					// placement succeeds; otherwise it stays in placing mode. In both cases the
					// placing bar is told through TowerIsPositioned.
					if (placingTowerDragInProgress)
					{
						//PLACEMENT ON DRAG AND DROP!
						
						if (Preferences.IsDragNDrop())
						{
							if (PlaceTower())
							{
								SetState(GameState.CHOOSING_TOWER);
							}
						}
						
						placingTowerControlBar.TowerIsPositioned();
					}
					
					// Clearing the drag makes UpdatePlacingTowerSprites snap the tower sprite to
					// the tile grid and hide the brackets.
					placingTowerDragInProgress = false;
				}
			}
		}
	}
	
	/// <summary>
	/// S, U and D act only on a selected tower and do nothing in the other states. N sends the next
	/// wave in any state, but only while HandleUpdate is passing keys on.
	/// </summary>
	public void HandleKeyDown(KeyCode key)
	{
		//s = Sell
		//u = Upgrade
		//n = Next Wave
		//d = Detonate
		
		if (key == KeyCode.S)
		{
			if (state == GameState.SHOWING_SELECTED_TOWER)
			{
				selectedTowerControlBar.SellSelectedTower();
			}
		}
		else if (key == KeyCode.U)
		{
			if (state == GameState.SHOWING_SELECTED_TOWER)
			{
				selectedTowerControlBar.UpgradeSelectedTower();
			}
		}
		else if (key == KeyCode.N)
		{
			CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetLevelProgressTracker().SendNextWaveEarly();
		}
		else if (key == KeyCode.D)
		{
			if (state == GameState.SHOWING_SELECTED_TOWER)
			{
				selectedTowerControlBar.DetonateSelectedTower();
			}
		}
	}
	
	/// <summary>
	/// Builds the whole display: five layers, the board, particle managers, the wave indicator, the
	/// score bar, placement and cursor sprites, and the three control bars. The layers array must
	/// have one entry for each LAYER_ constant.
	/// </summary>
	protected override void CreateAndAddChildren()
	{
		Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		
		layers = new FContainer[5];
		
		for (int i = 0; i < layers.Length; ++i)
		{
			layers[i] = new FContainer();
		}
		
		AddChild(layers[LAYER_BOARD]);
		AddChild(layers[LAYER_PARTICLES]);
		AddChild(layers[LAYER_WAVE_INDICATOR]);
		AddChild(layers[LAYER_CONTROLS]);
		AddChild(layers[LAYER_CONTROL_HIGHLIGHTS]);
		
		//BOARD
		
		Board board = CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetBoard();
		// The board is placed at BOARD_POS. The tile-to-screen formulas later in the file start
		// from BOARD_POS and BOARD_HALF_SIZE, so they depend on this position.
		board.x = UIConstants.BOARD_POS.x;
		board.y = UIConstants.BOARD_POS.y;
		layers[LAYER_BOARD].AddChild(board);
		
		//PARTICLES
		
		layers[LAYER_PARTICLES].AddChild(PopManager.INSTANCE);
		layers[LAYER_PARTICLES].AddChild(WispManager.INSTANCE);
		layers[LAYER_PARTICLES].AddChild(CyberspaceDefenderWordParticleManager.INSTANCE);

		//WAVE

		waveIndicatorSprites = new FSprite[4];
		waveIndicatorLabels = new FLabel[4];
		
		for (int i = 0; i < waveIndicatorSprites.Length; ++i)
		{
			waveIndicatorSprites[i] = new FSprite("creep1_indicator");
			waveIndicatorSprites[i].y = UIConstants.SCORE_BAR_POS.y;
			
			layers[LAYER_WAVE_INDICATOR].AddChild(waveIndicatorSprites[i]);
		}
		
		for (int i = 0; i < waveIndicatorLabels.Length; ++i)
		{
			waveIndicatorLabels[i] = new FLabel(UIConstants.STYLE.fontNameNormal, "WAVE");
			waveIndicatorLabels[i].scale = UIConstants.WAVE_INDICATOR_SCALE;
			waveIndicatorLabels[i].y = UIConstants.SCORE_BAR_POS.y;
			
			layers[LAYER_WAVE_INDICATOR].AddChild(waveIndicatorLabels[i]);
		}
		
		// A click area laid over the score bar in the top layer. Releasing it sends the next wave
		// early, the same as the N key.
		waveIndicatorClickDetectionButton = new ChangeElementButton("blank_120x42", "select_wave_indicator");
		waveIndicatorClickDetectionButton.x = UIConstants.SCORE_BAR_POS.x;
		waveIndicatorClickDetectionButton.y = UIConstants.SCORE_BAR_POS.y;
		waveIndicatorClickDetectionButton.SignalRelease += HandleWaveIndicatorClickDetectionButtonSignalRelease;
		layers[LAYER_CONTROL_HIGHLIGHTS].AddChild(waveIndicatorClickDetectionButton);
		
		//SCORE BAR
		
		FSprite scoreBarBackground = new FSprite("score_bar");
		scoreBarBackground.x = UIConstants.SCORE_BAR_POS.x;
		scoreBarBackground.y = UIConstants.SCORE_BAR_POS.y;
		scoreBarBackground.scale = UIConstants.SCORE_BAR_HEIGHT / 48;
		layers[LAYER_CONTROLS].AddChild(scoreBarBackground);	

		FLabel scoreTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "SCORE");
		scoreTitleLabel.anchorX = 0;
		scoreTitleLabel.x = -186;
		scoreTitleLabel.y = UIConstants.SCORE_BAR_POS.y + 9;
		scoreTitleLabel.color = UIConstants.HEADING_COLOR;
		scoreTitleLabel.scale = UIConstants.SCORE_BAR_TITLE_SCALE;
		layers[LAYER_CONTROLS].AddChild(scoreTitleLabel);

		// The format strings pad with zeros: a score of 1234 shows as 0001234, and lives and power
		// pad to two and four digits.
		scoreLabel = new FLabel(UIConstants.STYLE.fontNameNormal, CyberspaceDefenderBehaviour.INSTANCE.playerGameData.score.ToString("0000000"));
		scoreLabel.anchorX = 0;
		scoreLabel.x = -189;
		scoreLabel.y = UIConstants.SCORE_BAR_POS.y - 9;
		scoreLabel.scale = UIConstants.SCORE_BAR_LABEL_SCALE;
		layers[LAYER_CONTROLS].AddChild(scoreLabel);	
		
		FLabel livesTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "LIVES");
		livesTitleLabel.anchorX = 0;
		livesTitleLabel.x = 67.5f;
		livesTitleLabel.y = UIConstants.SCORE_BAR_POS.y + 9;
		livesTitleLabel.color = UIConstants.HEADING_COLOR;
		livesTitleLabel.scale = UIConstants.SCORE_BAR_TITLE_SCALE;
		layers[LAYER_CONTROLS].AddChild(livesTitleLabel);

		livesLabel = new FLabel(UIConstants.STYLE.fontNameNormal, CyberspaceDefenderBehaviour.INSTANCE.playerGameData.lives.ToString("00"));
		livesLabel.anchorX = 0;
		livesLabel.x = 66;
		livesLabel.y = UIConstants.SCORE_BAR_POS.y - 9;
		livesLabel.scale = UIConstants.SCORE_BAR_LABEL_SCALE;
		layers[LAYER_CONTROLS].AddChild(livesLabel);	
		
		FLabel powerTitleLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "POWER");
		powerTitleLabel.anchorX = 0;
		powerTitleLabel.x = 118.5f;
		powerTitleLabel.y = UIConstants.SCORE_BAR_POS.y + 9;
		powerTitleLabel.color = UIConstants.HEADING_COLOR;
		powerTitleLabel.scale = UIConstants.SCORE_BAR_TITLE_SCALE;
		layers[LAYER_CONTROLS].AddChild(powerTitleLabel);

		powerLabel = new FLabel(UIConstants.STYLE.fontNameNormal, CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power.ToString("0000"));
		powerLabel.anchorX = 0;
		powerLabel.x = 117;
		powerLabel.y = UIConstants.SCORE_BAR_POS.y - 9;
		powerLabel.scale = UIConstants.SCORE_BAR_LABEL_SCALE;
		layers[LAYER_CONTROLS].AddChild(powerLabel);	

		Button leftButton = new ChangeElementButton("button_normal", "button_active");
		leftButton.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
		leftButton.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
		leftButton.scale = UIConstants.SCORE_BAR_HEIGHT / 48;
		leftButton.SignalRelease += HandleLeftScoreBarButtonSignalRelease;
		layers[LAYER_CONTROLS].AddChild(leftButton);
		
		muteIcon = new FSprite("button_icon_sound");
		muteIcon.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
		muteIcon.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
		muteIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64;
		layers[LAYER_CONTROLS].AddChild(muteIcon);
		
		unmuteIcon = new FSprite("button_icon_mute");
		unmuteIcon.x = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.x;
		unmuteIcon.y = UIConstants.SCORE_BAR_LEFT_BUTTON_POS.y;
		unmuteIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64;
		layers[LAYER_CONTROLS].AddChild(unmuteIcon);
		
		// The sound icon shows while sound is on, and the mute icon shows while it is muted.
		// HandleLeftScoreBarButtonSignalRelease keeps these in step when the setting is toggled.
		if (Preferences.IsMuteSound())
		{
			muteIcon.isVisible = false;
			unmuteIcon.isVisible = true;
		}
		else
		{
			muteIcon.isVisible = true;
			unmuteIcon.isVisible = false;
		}

		Button rightButton = new ChangeElementButton("button_normal", "button_active");
		rightButton.x = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x;
		rightButton.y = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y;
		rightButton.scale = UIConstants.SCORE_BAR_HEIGHT / 48;
		rightButton.SignalRelease += HandleRightScoreBarButtonSignalRelease;
		layers[LAYER_CONTROLS].AddChild(rightButton);
		
		FSprite pauseIcon = new FSprite("button_icon_pause");
		pauseIcon.x = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.x;
		pauseIcon.y = UIConstants.SCORE_BAR_RIGHT_BUTTON_POS.y;
		pauseIcon.scale = UIConstants.SCORE_BAR_HEIGHT / 64;
		layers[LAYER_CONTROLS].AddChild(pauseIcon);
		
		//BOARD ELEMENTS
		
		towerPositioningFeedbackSprites = new FSprite[6, 6];
		// Each marker's alpha fades with its distance from the grid centre (2.5, 2.5). For
		// example, cell (2,2) is about 0.707 away, giving alpha of about 0.80; a corner cell is
		// about 3.54 away, giving alpha of about -0.01.
		for (int y = 0; y < 6; ++y)
		{
			for (int x = 0; x < 6; ++x)
			{
				towerPositioningFeedbackSprites[x, y] = new FSprite("cursor_movement_feedback_unblocked");
				towerPositioningFeedbackSprites[x, y].scale =  UIConstants.BOARD_TILE_SIZE / 32;
				towerPositioningFeedbackSprites[x, y].isVisible = false;
				
				float deltaToXCenter = x - 2.5f;
				float deltaToYCenter = y - 2.5f;
				
				towerPositioningFeedbackSprites[x, y].alpha = 1.0f - Mathf.Sqrt(deltaToXCenter * deltaToXCenter + deltaToYCenter * deltaToYCenter) / 3.5f;
				
				layers[LAYER_BOARD].AddChild(towerPositioningFeedbackSprites[x, y]);		
			}
		}
		
		// Starts with the placing art of tower 0. EnablePlacingTowerSprites switches to the art of
		// the tower being placed.
		placingTowerSprite = new FSprite(Towers.GetPlacingElementName(0));
		placingTowerSprite.scale = 2 * UIConstants.BOARD_TILE_SIZE / 100;
		placingTowerSprite.isVisible = false;
		layers[LAYER_BOARD].AddChild(placingTowerSprite);

		bracketsSprite = new FSprite("brackets");
		bracketsSprite.scale = 2 * UIConstants.BOARD_TILE_SIZE / 64;
		bracketsSprite.isVisible = false;
		layers[LAYER_BOARD].AddChild(bracketsSprite);
		
		//RANGE
		
		rangeSprite = new FSprite("range");
		rangeSprite.isVisible = false;
		layers[LAYER_BOARD].AddChild(rangeSprite);

		//CURSOR
		
		cursorSprite = new FSprite("cursor1");
		cursorSprite.scale = UIConstants.BOARD_TILE_SIZE * 2 / 32;
		cursorSprite.isVisible = false;
		
		// The animator changes cursorSprite's frames, but HandleUpdate only advances it while the
		// cursor is visible.
		cursorAnimator = new FSpriteAnimator(CURSOR_ANIMATION);
		cursorAnimator.target = cursorSprite;

		layers[LAYER_BOARD].AddChild(cursorSprite);
		
		//CONTROLS

		chooseTowerControlBar = new FContainer();
		chooseTowerControlBar.x = UIConstants.CONTROL_BAR_POS.x;
		chooseTowerControlBar.y = UIConstants.CONTROL_BAR_POS.y;
		layers[LAYER_CONTROLS].AddChild(chooseTowerControlBar);
		
		FSprite leftBookend = new FSprite("control_tower_bookend");
		// The bookends sit just inside the left and right edges of a bar that is BOARD_HALF_SIZE
		// wide on each side of its centre.
		leftBookend.x = -UIConstants.BOARD_HALF_SIZE + UIConstants.CONTROL_BAR_TOWER_BOOKEND_WIDTH / 2;
		leftBookend.y = 0;
		leftBookend.scale = UIConstants.CONTROL_BAR_TOWER_BOOKEND_WIDTH / 9;
		chooseTowerControlBar.AddChild(leftBookend);
		
		FSprite rightBookend = new FSprite("control_tower_bookend");
		rightBookend.x = UIConstants.BOARD_HALF_SIZE - UIConstants.CONTROL_BAR_TOWER_BOOKEND_WIDTH / 2;
		rightBookend.y = 0;
		rightBookend.scale = UIConstants.CONTROL_BAR_TOWER_BOOKEND_WIDTH / 9;
		chooseTowerControlBar.AddChild(rightBookend);

		chooseTowerButtonSprites = new FSprite[Towers.NAMES_BUYABLE.Length];
		chooseTowerIconSprites = new FSprite[Towers.NAMES_BUYABLE.Length];
		chooseTowerAvailabilityLabels = new FLabel[Towers.NAMES_BUYABLE.Length];
		chooseTowerCostIconSprites = new FSprite[Towers.NAMES_BUYABLE.Length];
		chooseTowerCostLabels = new FLabel[Towers.NAMES_BUYABLE.Length];
		
		// Centre of the first button: the left edge, plus the bookend, plus half a button. Each
		// later button moves one button width to the right.
		float chooseTowerButtonX = -UIConstants.BOARD_HALF_SIZE + UIConstants.CONTROL_BAR_TOWER_BOOKEND_WIDTH + UIConstants.CONTROL_BAR_TOWER_BUTTON_WIDTH / 2;
		
		for (int i = 0; i < Towers.NAMES_BUYABLE.Length; ++i)
		{
			chooseTowerButtonSprites[i] = new FSprite("control_tower_button");
			chooseTowerButtonSprites[i].x = chooseTowerButtonX;
			chooseTowerButtonSprites[i].y = 0;
			chooseTowerButtonSprites[i].scale = UIConstants.CONTROL_BAR_TOWER_BUTTON_WIDTH / 66;
			chooseTowerControlBar.AddChild(chooseTowerButtonSprites[i]);
			
			// A tower icon drawn above the button centre. Its art is found from the buyable name's
			// index in the full tower list.
			chooseTowerCostIconSprites[i] = new FSprite(Towers.GetIconElementName(Towers.IndexOf(Towers.NAMES_BUYABLE[i])));
			chooseTowerCostIconSprites[i].x = chooseTowerButtonX;
			chooseTowerCostIconSprites[i].y = 12;
		    chooseTowerCostIconSprites[i].scale = .4f;
			chooseTowerControlBar.AddChild(chooseTowerCostIconSprites[i]);
			
			// Only tower types with a limit get an availability label, so the label slot stays
			// null for unlimited types. UpdateAvailableTowerCount skips those same types.
			int towerTypeLimit = currentLevel.GetAvailableTowerCount(Towers.NAMES_BUYABLE[i]);
			
			if (towerTypeLimit != BaseLevel.INFINITE_AVAILABLE)
			{	
				int towerTypeCount = currentLevel.GetBoard().GetTowerCount(Towers.NAMES_BUYABLE[i]);
				// For example, a limit of 3 with two towers on the board shows COUNT: 1.
				int towerTypeRemaining = towerTypeLimit - towerTypeCount;
				
				string towerTypeRemainingText = "COUNT: " + towerTypeRemaining;
				
				chooseTowerAvailabilityLabels[i] = new FLabel(UIConstants.STYLE.fontNameNormal, towerTypeRemainingText);
				chooseTowerAvailabilityLabels[i].x = chooseTowerButtonX;
				chooseTowerAvailabilityLabels[i].y = -10.5f;
				chooseTowerAvailabilityLabels[i].scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE * 0.7f;
				chooseTowerControlBar.AddChild(chooseTowerAvailabilityLabels[i]);
			}
			
			chooseTowerCostIconSprites[i] = new FSprite("power");
			chooseTowerCostIconSprites[i].anchorX = 0;
			chooseTowerCostIconSprites[i].x = chooseTowerButtonX - 18;
			chooseTowerCostIconSprites[i].y = -21;
		    chooseTowerCostIconSprites[i].scale = .1f;
			chooseTowerControlBar.AddChild(chooseTowerCostIconSprites[i]);
			
			// The power icon is left-anchored 18 units left of the button centre and the cost is
			// right-anchored 18 units right of it, framing one cost row.
			chooseTowerCostLabels[i] = new FLabel(UIConstants.STYLE.fontNameNormal, Towers.TEMPLATES[i].GetPurchaseCost().ToString());
			chooseTowerCostLabels[i].anchorX = 1;
			chooseTowerCostLabels[i].x = chooseTowerButtonX + 18;
			chooseTowerCostLabels[i].y = -22.5f;
			chooseTowerCostLabels[i].scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
			chooseTowerControlBar.AddChild(chooseTowerCostLabels[i]);
			
			chooseTowerButtonX += UIConstants.CONTROL_BAR_TOWER_BUTTON_WIDTH;
		}
		
		// Both bars share the choose bar's position. DoSetState makes sure only one of the three
		// bars is visible at a time.
		selectedTowerControlBar = new SelectedTowerControlBarContainer(this);
		selectedTowerControlBar.x = UIConstants.CONTROL_BAR_POS.x;
		selectedTowerControlBar.y = UIConstants.CONTROL_BAR_POS.y;
		selectedTowerControlBar.isVisible = false;
		layers[LAYER_CONTROLS].AddChild(selectedTowerControlBar);
		
		placingTowerControlBar = new PlacingTowerControlBarContainer(this);
		placingTowerControlBar.x = UIConstants.CONTROL_BAR_POS.x;
		placingTowerControlBar.y = UIConstants.CONTROL_BAR_POS.y;
		placingTowerControlBar.isVisible = false;
		layers[LAYER_CONTROLS].AddChild(placingTowerControlBar);
	}
	
	protected void HandleWaveIndicatorClickDetectionButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetLevelProgressTracker().SendNextWaveEarly();
	}

	protected void HandleLeftScoreBarButtonSignalRelease(Button button)
	{
		Preferences.SetMuteSound(!Preferences.IsMuteSound());
		
		if (Preferences.IsMuteSound())
		{
			muteIcon.isVisible = false;
			unmuteIcon.isVisible = true;
		}
		else
		{
			muteIcon.isVisible = true;
			unmuteIcon.isVisible = false;
		}
	}
	
	protected void HandleRightScoreBarButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.PAUSE_MENU);
	}

	/// <summary>
	/// Slides the four wave slots left as time passes toward the next wave. Slots are 60 units
	/// apart. For example, with an elapsed part of 0.25 the slots sit at x -75, -15, 45 and 105.
	/// Any slot whose wave is null is hidden.
	/// </summary>
	protected void UpdateWaveIndicator()
	{
		Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		
		LevelProgressTracker progressTracker = currentLevel.GetLevelProgressTracker();
		
		CreepWave pastCreepWave = progressTracker.GetPastCreepWave();
		CreepWave previousCreepWave = progressTracker.GetPreviousCreepWave();
		CreepWave nextCreepWave = progressTracker.GetNextCreepWave();
		CreepWave futureCreepWave = progressTracker.GetFutureCreepWave();
 
		float elapsedPart = progressTracker.GetProportionElapsedUntilNextWave();
		
		string totalWaveCountString = currentLevel.GetCreepWaveSequence().GetCreepWaveCountString();
		
		int nextCreepWaveIndex = progressTracker.GetNextCreepWaveIndex();

		float offsetX = 60f;
		float waveIndicatorX = -offsetX - (elapsedPart * offsetX);
		if (pastCreepWave != null)
		{
			// The wave numbers shown step outward from nextCreepWaveIndex. For example, an index
			// of 3 labels the four slots 2, 3, 4 and 5, each followed by the total count string
			// and the wave name.
			string waveCountString = (nextCreepWaveIndex - 1) + "/" + totalWaveCountString + "\n" + pastCreepWave.GetName();

			waveIndicatorSprites[0].isVisible = true;
		    waveIndicatorSprites[0].SetElementByName(pastCreepWave.GetIndicatorElementName());
			waveIndicatorSprites[0].x = waveIndicatorX;
			
			waveIndicatorLabels[0].isVisible = true;
			waveIndicatorLabels[0].text = waveCountString;
			waveIndicatorLabels[0].x = waveIndicatorX;
		}
		else
		{
			waveIndicatorSprites[0].isVisible = false;
			waveIndicatorLabels[0].isVisible = false;
		}
		
		
		waveIndicatorX += offsetX;
		if (previousCreepWave != null)
		{
			string waveCountString = nextCreepWaveIndex + "/" + totalWaveCountString + "\n" + previousCreepWave.GetName();
			
			waveIndicatorSprites[1].isVisible = true;
		    waveIndicatorSprites[1].SetElementByName(previousCreepWave.GetIndicatorElementName());
			waveIndicatorSprites[1].x = waveIndicatorX;
			
			waveIndicatorLabels[1].isVisible = true;
			waveIndicatorLabels[1].text = waveCountString;
			waveIndicatorLabels[1].x = waveIndicatorX;
		}
		else
		{
			waveIndicatorSprites[1].isVisible = false;
			waveIndicatorLabels[1].isVisible = false;
		}

		waveIndicatorX += offsetX;
		if (nextCreepWave != null)
		{
			string waveCountString = (nextCreepWaveIndex + 1) + "/" + totalWaveCountString + "\n" + nextCreepWave.GetName();
			
			waveIndicatorSprites[2].isVisible = true;
		    waveIndicatorSprites[2].SetElementByName(nextCreepWave.GetIndicatorElementName());
			waveIndicatorSprites[2].x = waveIndicatorX;
			
			waveIndicatorLabels[2].isVisible = true;
			waveIndicatorLabels[2].text = waveCountString;
			waveIndicatorLabels[2].x = waveIndicatorX;
		}
		else
		{
			waveIndicatorSprites[2].isVisible = false;
			waveIndicatorLabels[2].isVisible = false;
		}

		waveIndicatorX += offsetX;
		if (futureCreepWave != null)
		{
			string waveCountString = (nextCreepWaveIndex + 2) + "/" + totalWaveCountString + "\n" + futureCreepWave.GetName();
			
			waveIndicatorSprites[3].isVisible = true;
		    waveIndicatorSprites[3].SetElementByName(futureCreepWave.GetIndicatorElementName());
			waveIndicatorSprites[3].x = waveIndicatorX;
			
			waveIndicatorLabels[3].isVisible = true;
			waveIndicatorLabels[3].text = waveCountString;
			waveIndicatorLabels[3].x = waveIndicatorX;
		}
		else
		{
			waveIndicatorSprites[3].isVisible = false;
			waveIndicatorLabels[3].isVisible = false;
		}
	}
	
	/// <summary>
	/// Advances the level by the frame time, then adds up this step's bounties from killed creeps,
	/// sell value from sold towers, a lost life per creep that reached its destination, and the
	/// level's bonuses. It applies these totals, then decides whether the game is won or lost.
	/// </summary>
	protected void DoLevelUpdate(float seconds)
	{
		Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		PlayerGameData playerGameData = CyberspaceDefenderBehaviour.INSTANCE.playerGameData;
		
		int scoreChange = 0;
		int powerChange = 0;
		int livesChange = 0;
		
		BoardStepResult result = currentLevel.Update(seconds);
		
		List<Creep> creepsKilledList = result.creepsKilledList;
		for (int i = 0; i < creepsKilledList.Count; ++i)
		{
			Creep creep = creepsKilledList[i];
			scoreChange += creep.GetScoreBounty();
			powerChange += creep.GetPowerBounty();
		}

		List<Tower> towersSoldList = result.towersSoldList;
		for (int i = 0; i < towersSoldList.Count; ++i)
		{
			Tower tower = towersSoldList[i];
			powerChange += tower.GetSellValue();
			
			// Refreshes that tower type's COUNT label after a sale.
			UpdateAvailableTowerCount(tower.GetName());
		}
		
		List<Creep> creepsReachedDestinationList = result.creepsReachedDestinationList;
		livesChange -= creepsReachedDestinationList.Count;
		
		// The CPU art is picked from lives as they stood before this step's losses are applied.
		// Zero or fewer lives select cpu_damage_10.
		if (playerGameData.lives == 10)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu");
		}
		else if (playerGameData.lives == 9)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_1");
		}
		else if (playerGameData.lives == 8)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_2");
		}
		else if (playerGameData.lives == 7)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_3");
		}
		else if (playerGameData.lives == 6)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_4");
		}
		else if (playerGameData.lives == 5)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_5");
		}
		else if (playerGameData.lives == 4)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_6");
		}
		else if (playerGameData.lives == 3)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_7");
		}
		else if (playerGameData.lives == 2)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_8");
		}
		else if (playerGameData.lives == 1)
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_9");
		}
		else
		{
			currentLevel.GetBoard().SetCpuSpriteElement("cpu_damage_10");
		}
		
		powerChange += result.playerPowerBonus;
		scoreChange += result.playerScoreBonus;
		// The AddPlayer helpers skip zero totals, so labels are only rebuilt when a value actually
		// changes.
		AddPlayerScore(scoreChange);
		AddPlayerPower(powerChange);
		AddPlayerLives(livesChange);
		
		// Losing takes lives below zero, so play goes on at exactly zero lives with the flashing
		// label. The loss check runs before IsFinished, so losing the last life on the final step
		// counts as a loss.
		if (playerGameData.lives < 0)
		{
			playerGameData.gameOver = true;
			playerGameData.won = false;
		}
		else if (currentLevel.IsFinished())
		{
			playerGameData.gameOver = true;
			playerGameData.won = true;
		}
		
		if (playerGameData.gameOver)
		{
			// Once gameOver is set, HandleUpdate returns early on every later frame.
			CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.GAME_OVER);
		}
	}
	
	/// <summary>
	/// Returns the index of the first button whose texture rect contains the touch in that button's
	/// local space, or -1 if none does.
	/// </summary>
	protected int GetChooseTowerButtonIndex(FTouch touch)
	{
		int index = -1;
		
		for (int i = 0; i < chooseTowerButtonSprites.Length; ++i)
		{
			Vector2 positionLocalToButton = chooseTowerButtonSprites[i].GlobalToLocal(touch.position);
			bool buttonTouched = chooseTowerButtonSprites[i].textureRect.Contains(positionLocalToButton);
			
			if (buttonTouched)
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// A tower is available when its type has no limit or fewer than the limit are on the board.
	/// For example, a limit of 2 with 2 built returns false.
	/// </summary>
	protected bool IsTowerAvailable(int index)
	{
		bool isAvailable = true;
		
		Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		
		int towerTypeLimit = currentLevel.GetAvailableTowerCount(Towers.NAMES_BUYABLE[index]);
		if (towerTypeLimit != BaseLevel.INFINITE_AVAILABLE)
		{
			int towerTypeCount = currentLevel.GetBoard().GetTowerCount(Towers.NAMES_BUYABLE[index]);
			
			if (towerTypeCount >= towerTypeLimit)
			{
				isAvailable = false;
			}
		}
		
		return isAvailable;
	}
	
	//check if we have enough power for this tower.
	protected bool IsTowerAffordable(int index)
	{
		// A cost equal to the current power counts as affordable.
		int towerCost = Towers.TEMPLATES[index].GetPurchaseCost();
		
		if (towerCost > CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Does nothing when the index doesn't change. Otherwise it restores the old button's normal
	/// art, lights the new one and records the index; -1 means no button.
	/// </summary>
	protected void SetTowerButtonPressedIndex(int index)
	{
		if (index == towerButtonPressedIndex)
		{
			return;
		}
		
		if (towerButtonPressedIndex != -1)
		{
			chooseTowerButtonSprites[towerButtonPressedIndex].SetElementByName("control_tower_button");
		}
			
		if (index != -1)
		{
			chooseTowerButtonSprites[index].SetElementByName("control_tower_button_active");
		}
			
		towerButtonPressedIndex = index;
	}

	/// <summary>
	/// The score is stored and shown seven digits wide, with no clamping.
	/// </summary>
	protected void AddPlayerScore(int addScore)
	{
		if (addScore == 0) return;
		CyberspaceDefenderBehaviour.INSTANCE.playerGameData.score += addScore;
		scoreLabel.text = CyberspaceDefenderBehaviour.INSTANCE.playerGameData.score.ToString("0000000");
	}
	
	/// <summary>
	/// Negative amounts take power away, as PlaceTower does for a purchase. Power isn't clamped,
	/// and the label shows four padded digits.
	/// </summary>
	public void AddPlayerPower(int addPower)
	{
		if (addPower == 0) return;
		CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power += addPower;
		powerLabel.text = CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power.ToString("0000");
	}
	
	/// <summary>
	/// The stored lives can drop below zero, which is what DoLevelUpdate treats as a loss. The
	/// label clamps the display at 00.
	/// </summary>
	protected void AddPlayerLives(int addLives)
	{
		if (addLives == 0) return;
		CyberspaceDefenderBehaviour.INSTANCE.playerGameData.lives += addLives;
		
		int lives = CyberspaceDefenderBehaviour.INSTANCE.playerGameData.lives;
		if (lives < 0)
			lives = 0;
		livesLabel.text = lives.ToString("00");
	}
	
	/// <summary>
	/// Turning the sprites on needs placingTower to be set; they switch to its art and its range.
	/// The range scale is tile size times range times 2 divided by 256: for example, a tile of 16
	/// and a range of 4 give 0.5. Turning them off also hides every marker in the feedback grid.
	/// </summary>
	protected void EnablePlacingTowerSprites(bool enable)
	{
		placingTowerSprite.isVisible = enable;
		bracketsSprite.isVisible = enable;
		rangeSprite.isVisible = enable;
		
		if (enable)
		{
			placingTowerSprite.SetElementByName(Towers.GetPlacingElementName(Towers.IndexOf(placingTower.GetName())));
			rangeSprite.scale = UIConstants.BOARD_TILE_SIZE * placingTower.GetRange() * 2 / 256;
		}
		
		if (!enable)
		{
			for (int y = 0; y < 6; ++y)
			{	
				for (int x = 0; x < 6; ++x)
				{
					towerPositioningFeedbackSprites[x, y].isVisible = false;	
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the last placing touch into a cursor tile. The touch is moved to the board's top-left
	/// corner with y pointing down, and the board counts as 20 tiles across the background sprite.
	/// With a 320-wide background and a touch at its centre: half width 160, tile 16, ratio 10,
	/// round(10) - 1 = 9, so the cursor is at (9,9).
	/// </summary>
	protected void UpdatePlacingTowerSprites()
	{
		Level level = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		FSprite boardSprite = level.GetBoard().GetBackgroundSprite();
		
		Vector2 boardTouchLocalPoint = boardSprite.GlobalToLocal(placingTowerDragLastTouch.position);
		
		float readjustX = boardSprite.textureRect.width / 2;
		float tileSizeOnBoard = readjustX / 10;
		
		float boardLocalRelativeX = boardTouchLocalPoint.x + readjustX;
		float boardLocalRelativeY = readjustX - boardTouchLocalPoint.y;
		
		// With the cursor offset preference on, the target is lifted two tiles above the finger.
		if (Preferences.IsCursorOffset())
		{
			boardLocalRelativeY -= (tileSizeOnBoard * 2);
		}
		
		// Clamping the ratios to 1..19 keeps the cursor tile within 0..18 on each axis. Math.Round
		// rounds halves to the even number, so 10.5 gives 10.
		float dragRatioX = boardLocalRelativeX / tileSizeOnBoard;
		float dragRatioY = boardLocalRelativeY / tileSizeOnBoard;
		
		if (dragRatioX > 19)
		{
			dragRatioX = 19;
		}
		else if (dragRatioX < 1)
		{
			dragRatioX = 1;
		}
		
		if (dragRatioY > 19)
		{
			dragRatioY = 19;
		}
		else if (dragRatioY < 1)
		{
			dragRatioY = 1;
		}
		
		int fingerTileX = (int)Math.Round(dragRatioX) - 1;
		int fingerTileY = (int)Math.Round(dragRatioY) - 1;
		
		cursorPosition.set(fingerTileX, fingerTileY);
		
		// While dragging, the tower sprite follows the unsnapped finger position and the brackets
		// mark the snapped tile. Once the drag ends, the sprite snaps to the tile corner at
		// cursorPosition + 1.
		float placingTowerSpriteX = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + (dragRatioX * UIConstants.BOARD_TILE_SIZE);
		float placingTowerSpriteY = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - (dragRatioY * UIConstants.BOARD_TILE_SIZE);
		
		if (Preferences.IsCursorOffset())
		{
			boardLocalRelativeY += (UIConstants.BOARD_TILE_SIZE * 2);
		}
		
		if (placingTowerDragInProgress)
		{
			bracketsSprite.x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + ((cursorPosition.x + 1) * UIConstants.BOARD_TILE_SIZE);
			bracketsSprite.y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - ((cursorPosition.y + 1) * UIConstants.BOARD_TILE_SIZE);
			bracketsSprite.isVisible = true;
		}
		else
		{
			bracketsSprite.isVisible = false;
			placingTowerSpriteX = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + ((cursorPosition.x + 1) * UIConstants.BOARD_TILE_SIZE);
			placingTowerSpriteY = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - ((cursorPosition.y + 1) * UIConstants.BOARD_TILE_SIZE);
		}
			
		placingTowerSprite.x = placingTowerSpriteX;
		placingTowerSprite.y = placingTowerSpriteY;
		
		rangeSprite.x = placingTowerSpriteX;
		rangeSprite.y = placingTowerSpriteY;
		
		// The grid covers tiles from cursor - 2 to cursor + 3 on each axis. Markers for tiles off
		// the board are hidden; the others are tinted by whether the tile is buildable and centred
		// on their tile.
		if (Preferences.IsCursorMovementFeedbackEnabled())
		{
			for (int y = 0; y < 6; ++y)
			{
				for (int x = 0; x < 6; ++x)
				{
					int feedbackTileX = cursorPosition.x - 2 + x;
					int feedbackTileY = cursorPosition.y - 2 + y;
				
					if (feedbackTileX < 0
						|| feedbackTileX > level.GetBoard().GetWidth() - 1
						|| feedbackTileY < 0
						|| feedbackTileY > level.GetBoard().GetHeight() - 1)
					{
						towerPositioningFeedbackSprites[x, y].isVisible = false;
					}
					else
					{
						towerPositioningFeedbackSprites[x, y].isVisible = true;
						
						if (level.GetBoard().IsTileBuildable(feedbackTileX, feedbackTileY))
						{
							towerPositioningFeedbackSprites[x, y].SetElementByName("cursor_movement_feedback_unblocked");
						}
						else
						{
							towerPositioningFeedbackSprites[x, y].SetElementByName("cursor_movement_feedback_blocked");
						}
						
						towerPositioningFeedbackSprites[x, y].x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + ((feedbackTileX + 0.5f) * UIConstants.BOARD_TILE_SIZE);
					    towerPositioningFeedbackSprites[x, y].y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - ((feedbackTileY + 0.5f) * UIConstants.BOARD_TILE_SIZE);
					}
				}
			}
		}
	}

	/// <summary>
	/// Turning this on needs selectedTower to be set. The range is centred one tile beyond the
	/// tower's position, the same centre the cursor uses.
	/// </summary>
	protected void EnableSelectedTowerSprites(bool enable)
	{
		rangeSprite.isVisible = enable;
		
		if (enable)
		{
			rangeSprite.scale = UIConstants.BOARD_TILE_SIZE * selectedTower.GetRange() * 2 / 256;
			rangeSprite.x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + ((selectedTower.position.x + 1) * UIConstants.BOARD_TILE_SIZE);
			rangeSprite.y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - ((selectedTower.position.y + 1) * UIConstants.BOARD_TILE_SIZE);
		}
	}
	
	/// <summary>
	/// Recomputes the range size and position from the selected tower's current range and tile. It
	/// doesn't change visibility.
	/// </summary>
	public void UpdateSelectedTowerSprites()
	{
		rangeSprite.scale = UIConstants.BOARD_TILE_SIZE * selectedTower.GetRange() * 2 / 256;
		rangeSprite.x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + ((selectedTower.position.x + 1) * UIConstants.BOARD_TILE_SIZE);
		rangeSprite.y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - ((selectedTower.position.y + 1) * UIConstants.BOARD_TILE_SIZE);
	}
	
	/// <summary>
	/// The cursor is positioned only when it is turned on. Later changes to cursorPosition don't
	/// move it unless this is called again.
	/// </summary>
	protected void EnableCursor(bool enable)
	{
		cursorSprite.isVisible = enable;
		
		if (enable)
		{
			cursorSprite.x = UIConstants.BOARD_POS.x - UIConstants.BOARD_HALF_SIZE + ((cursorPosition.x + 1f) * UIConstants.BOARD_TILE_SIZE);
			cursorSprite.y = UIConstants.BOARD_POS.y + UIConstants.BOARD_HALF_SIZE - ((cursorPosition.y + 1f) * UIConstants.BOARD_TILE_SIZE);
		}
	}

	/*
	 *  This method checks to make sure you can afford the tower and deducts the power if you have enough
	 *  It checks to make sure you are not trying to place on top of a path block.
	 *  It checks to make sure you are not trying to place a block on a path and 'completely' close it off.
	 */
	public bool PlaceTower()
	{
		// The checks run in order: power, then whether the tile at cursorPosition is buildable,
		// then Board.AddTower. Each failure shows a toast and returns false without changing any
		// state.
		if (placingTower.GetPurchaseCost() > CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power)
		{
			CyberspaceDefenderBehaviour.INSTANCE.ShowToast("REQUIRES " + placingTower.GetPurchaseCost() + " POWER!");
			
			return false;
		}
		
		Level level = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		
		if (level.GetBoard().IsTowerBuildableAt(cursorPosition))
		{
			placingTower.SetPosition(cursorPosition.x, cursorPosition.y);
						
			bool success = level.GetBoard().AddTower(placingTower);
			if (success)
			{
				// Power is taken only after the board has accepted the tower.
				AddPlayerPower(-placingTower.GetPurchaseCost());
				
				// Done after AddTower so the board's count includes the new tower.
				UpdateAvailableTowerCount(placingTower.GetName());
				
				return true;
			}
			else
			{
				CyberspaceDefenderBehaviour.INSTANCE.ShowToast("BLOCKING PATHS!");

				return false;
			}
		}
		else
		{
			CyberspaceDefenderBehaviour.INSTANCE.ShowToast("POSITION BLOCKED!");
			
			return false;
		}
	}
	
	/// <summary>
	/// Refreshes one type's COUNT label; unlimited types are skipped. The label is looked up by
	/// Towers.IndexOf(towerName), while the labels were built by buyable index, so the two index
	/// orders must match. A remaining count of zero turns the label red.
	/// </summary>
	protected void UpdateAvailableTowerCount(string towerName)
	{
		Level currentLevel = CyberspaceDefenderBehaviour.INSTANCE.currentLevel;
		
		int towerTypeLimit = currentLevel.GetAvailableTowerCount(towerName);
		
		if (towerTypeLimit != BaseLevel.INFINITE_AVAILABLE)
		{
			int towerTypeCount = currentLevel.GetBoard().GetTowerCount(towerName);
			int towerCountRemaining = towerTypeLimit - towerTypeCount;
			
			int towerIndex = Towers.IndexOf(towerName);
			chooseTowerAvailabilityLabels[towerIndex].text = "COUNT: " + towerCountRemaining;
			
			if (towerCountRemaining == 0)
			{
				chooseTowerAvailabilityLabels[towerIndex].color = Color.red;
			}
			else
			{
				chooseTowerAvailabilityLabels[towerIndex].color = Color.white;
			}
		}
	}
}
