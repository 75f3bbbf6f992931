/*
 * Builds the game-over control bar of four slots: Highscores, Levels and Replay always appear,
 * each a ChangeElementButton with an icon over a label. The leftmost slot holds either a
 * sponsored-app link, when the CyberspaceDefenderBehaviour.INSTANCE link-ready check passes, or an
 * Options button otherwise. Every release handler hands off to that singleton, opening the link,
 * showing the options dialog or switching screen. The Levels and Replay handlers also call
 * ShowInterstitial after switching.
 */
using UnityEngine;

public class GameOverControlBarContainer : FContainer
{
	public GameOverControlBarContainer()
	{
		bool hasMobileAppAdToShow;
		
		// Set only in the ad branch below; it decides whether Options takes the leftmost slot.
		hasMobileAppAdToShow = false;
		
		Button highscoresButton = new ChangeElementButton("control_button", "control_button_active");
		// Slots sit at -1.5, -0.5, 0.5 and 1.5 button widths, so the four buttons line up centred
		// on the container's origin.
		highscoresButton.x = (-0.5f) * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		highscoresButton.y = 0;
		// A bar height of 72 gives button scale 1; icons use half the bar height over 100, so the
		// same 72 gives 0.36.
		highscoresButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72.0f;
		highscoresButton.SignalRelease += HandleHighscoresButtonSignalRelease;
		AddChild(highscoresButton);
		FSprite highscoresIconSprite = new FSprite("highscores_icon");
		highscoresIconSprite.x = (-0.5f) * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		// Icon 5 units above the button centre and label 22.5 below stack the two inside the
		// button.
		highscoresIconSprite.y = 5;
		highscoresIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT / 2 / 100.0f;
		AddChild(highscoresIconSprite);
		FLabel highscoresLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "HIGHSCORES");
		highscoresLabel.x = (-0.5f) * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		highscoresLabel.y = -22.5f;
		highscoresLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		AddChild(highscoresLabel);
		
		Button levelsButton = new ChangeElementButton("control_button", "control_button_active");
		levelsButton.x = 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		levelsButton.y = 0;
		levelsButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72.0f;
		levelsButton.SignalRelease += HandleLevelsButtonSignalRelease;
		AddChild(levelsButton);
		FSprite levelsIconSprite = new FSprite("levels_icon");
		levelsIconSprite.x = 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		levelsIconSprite.y = 5;
		levelsIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT / 2 / 100.0f;
		AddChild(levelsIconSprite);
		FLabel levelsLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "LEVELS");
		levelsLabel.x = 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		levelsLabel.y = -22.5f;
		levelsLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		AddChild(levelsLabel);
		
		Button replayButton = new ChangeElementButton("control_button", "control_button_active");
		replayButton.x = 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		replayButton.y = 0;
		replayButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72.0f;
		replayButton.SignalRelease += HandleReplayButtonSignalRelease;
		AddChild(replayButton);
		FSprite replayIconSprite = new FSprite("play_icon");
		replayIconSprite.x = 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		replayIconSprite.y = 5;
		replayIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT / 2 / 100.0f;
		AddChild(replayIconSprite);
		FLabel replayLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "REPLAY");
		replayLabel.x = 1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		replayLabel.y = -22.5f;
		replayLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		AddChild(replayLabel);
        
		// Readiness is checked once, at construction, so the bar does not change if the link
		// becomes ready later.
		if (CyberspaceDefenderBehaviour.INSTANCE.IsRevMobLinkReady())
		{
			// This background copies the button look but takes no input; only the star button on
			// top, 10 units higher, responds.
			FSprite backgroundSprite = new FSprite("control_button");
			backgroundSprite.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
			backgroundSprite.y = 0;
			backgroundSprite.scale = UIConstants.CONTROL_BAR_HEIGHT / 72.0f;
			AddChild(backgroundSprite);
			
			Button iconButton = new ChangeElementButton("green_star_button", "green_star_button_pressed");
			iconButton.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
			iconButton.y = 10;
			iconButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 100.0f;
			iconButton.SignalRelease += OnRevMobLinkPressed;
			AddChild(iconButton);
			
			FLabel messageLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "DOWNLOAD\nA NEW APP\nFROM OUR\nSPONSOR!");
			messageLabel.x = iconButton.x;
			messageLabel.y = iconButton.y;
			messageLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE;
			AddChild(messageLabel);
			
			// Tag sits 35 units below the message and is drawn at 70% of its scale.
			FLabel adLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "[ADVERT]");
			adLabel.x = iconButton.x;
			adLabel.y = iconButton.y - 35;
			adLabel.color = UIConstants.HEADING_COLOR;
			adLabel.scale = UIConstants.GAME_OVER_LABEL_TINY_SCALE * 0.7f;
			AddChild(adLabel);
			
			hasMobileAppAdToShow = true;
		}
        
		// Acts as the else of the ad branch, so exactly one of the two fills the leftmost slot.
		if (!hasMobileAppAdToShow)
		{
			Button optionsButton = new ChangeElementButton("control_button", "control_button_active");
			optionsButton.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
			optionsButton.y = 0;
			optionsButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72.0f;
			optionsButton.SignalRelease += HandleOptionsButtonSignalRelease;
			AddChild(optionsButton);
			FSprite settingsIconSprite = new FSprite("settings_icon");
			settingsIconSprite.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
			settingsIconSprite.y = 5;
			settingsIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT / 2 / 100.0f;
			AddChild(settingsIconSprite);
			FLabel optionsLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "OPTIONS");
			optionsLabel.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
			optionsLabel.y = -22.5f;
			optionsLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
			AddChild(optionsLabel);
		}
	}
	
	protected void OnRevMobLinkPressed(Button button)
	{
		// Only reachable from the star button, which exists only when the link was ready at
		// construction.
		CyberspaceDefenderBehaviour.INSTANCE.OpenRevMobLink();
	}
	
	protected void HandleOptionsButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.OPTIONS);
	}
	
	protected void HandleHighscoresButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.HIGHSCORES);
	}
	
	protected void HandleLevelsButtonSignalRelease(Button button)
	{
		// The screen switch is requested before ShowInterstitial; Replay keeps the same order.
		CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.LEVEL_SELECT);
		CyberspaceDefenderBehaviour.INSTANCE.ShowInterstitial();
	}
	
	protected void HandleReplayButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowScreen(ScreenId.GAME_IN_PROGRESS);
		CyberspaceDefenderBehaviour.INSTANCE.ShowInterstitial();
	}
}
