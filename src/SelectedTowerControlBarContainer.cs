/*
 * Builds the control bar shown while a tower is selected: a cancel button, a shared sell/detonate
 * button, and an upgrade button with labels for cost, status and progress. SetSelectedTower sets
 * up the sell/detonate side once per selection and forces a full text refresh. After that, each
 * HandleUpdate call recolours the cost, rewrites texts when the tower's level changes, and shows
 * or hides labels by tower state. Button releases go to the public Sell, Detonate and Upgrade
 * methods, which check tower state and player power before changing anything. Leaving the
 * selection always goes through the parent screen's change to CHOOSING_TOWER.
 */
using UnityEngine;

public class SelectedTowerControlBarContainer : FContainer
{
	
	protected GameInProgressScreen parent;
	
	protected Tower selectedTower;
	/// <summary>
	/// The level last shown. Setting it to -1 makes the next HandleUpdate rewrite all texts.
	/// </summary>
	protected int selectedTowerLevel;
	
	protected FSprite sellDetonateIconSprite;
	/// <summary>
	/// Loaded once per instance when fields initialise, then swapped onto sellDetonateIconSprite by
	/// SetSelectedTower.
	/// </summary>
	protected FAtlasElement detonateIconAtlasElement = Futile.atlasManager.GetElementWithName("detonate_icon");
	protected FAtlasElement sellIconAtlasElement = Futile.atlasManager.GetElementWithName("shoppingcart_icon");
	protected FAtlasElement sellNotAllowedIconAtlasElement = Futile.atlasManager.GetElementWithName("shoppingcart_icon_not_allowed");
	
	protected FLabel detonateLabel;
	
	protected FLabel sellLabel;
	protected FLabel sellAmountLabel;
	protected FSprite sellPowerIconSprite;
	
	protected FSprite upgradeIcon;
	
	protected FLabel descriptionLabel;
	
	protected FLabel upgradeLabel;
	protected FLabel upgradeAmountLabel;
	
	/// <summary>
	/// All four status labels sit at the same spot over the upgrade button. Each state handled in
	/// HandleUpdate shows at most one of them.
	/// </summary>
	protected FLabel upgradingLabel;
	protected FLabel maxLevelLabel;
	protected FLabel detonatingLabel;
	protected FLabel sellingLabel;
	
	protected FSprite upgradePowerIconSprite;

	/// <summary>
	/// Sits over the upgrade button and is shown only during SELLING and UPGRADING.
	/// </summary>
	protected ProgressBarFContainer progressBarContainer;
	
	/// <summary>
	/// True if the previous HandleUpdate saw STATE_UPGRADING. It lets the end of an upgrade be noticed
	/// once.
	/// </summary>
	protected bool wasUpgrading;
	
	public SelectedTowerControlBarContainer(GameInProgressScreen parent) : base()
	{
		this.parent = parent;
		
		//cancel
		Button towerCancelButton;
		towerCancelButton = new ChangeElementButton("control_button", "control_button_active");
		// Positions are in button widths from the container origin: cancel at -1.5, sell/detonate
		// at -0.5 and upgrade at +1.
		towerCancelButton.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		towerCancelButton.y = 0;
		towerCancelButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
		towerCancelButton.SignalRelease += HandleCancelButtonSignalRelease;
		AddChild(towerCancelButton);
		
		FSprite cancelIconSprite = new FSprite("back_icon");
		cancelIconSprite.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		cancelIconSprite.y = 5;
		cancelIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT/2 / 100;
		AddChild(cancelIconSprite);
		
		FLabel cancelLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "CANCEL");
		cancelLabel.x = -1.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		cancelLabel.y = -22.5f;
		cancelLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		AddChild(cancelLabel);
		
		//sell/detonate
		Button sellDetonateButton;
		sellDetonateButton = new ChangeElementButton("control_button", "control_button_active");
		sellDetonateButton.x = -0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		sellDetonateButton.y = 0;
		sellDetonateButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
		sellDetonateButton.SignalRelease += HandleSellDetonateButtonSignalRelease;
		AddChild(sellDetonateButton);
		
		// Starts hidden on the sell icon. SetSelectedTower picks the right element and shows it.
		sellDetonateIconSprite = new FSprite(sellIconAtlasElement);
		sellDetonateIconSprite.x = -0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		sellDetonateIconSprite.y = 5;
		sellDetonateIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT/2 / 100;
		sellDetonateIconSprite.isVisible = false;
		AddChild(sellDetonateIconSprite);
		
		detonateLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "DETONATE");
		detonateLabel.x = -0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		detonateLabel.y = -22.5f;
		detonateLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		detonateLabel.isVisible = false;
		AddChild(detonateLabel);
		
		sellLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "SELL");
		// SELL is right-anchored just left of the button centre. The power icon's right edge and
		// the amount's left edge meet 11 units right of centre, so the three items read as one
		// line.
		sellLabel.anchorX = 1;
		sellLabel.x = -0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH - 1;
		sellLabel.y = -22.5f;
		sellLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		sellLabel.isVisible = false;
		AddChild(sellLabel);
		
		sellAmountLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "0");
		sellAmountLabel.anchorX = 0;
		sellAmountLabel.x = -0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH + 11;
		sellAmountLabel.y = -22.5f;
		sellAmountLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		sellAmountLabel.isVisible = false;
		AddChild(sellAmountLabel); 
		
		sellPowerIconSprite = new FSprite("power");
		sellPowerIconSprite.anchorX = 1;
		sellPowerIconSprite.x = -0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH + 11;
		sellPowerIconSprite.y = -21;
		sellPowerIconSprite.scale = 0.10f;
		sellPowerIconSprite.isVisible = false;
		AddChild(sellPowerIconSprite);
		
		//upgrade
		Button upgradeButton = new ChangeElementButton("control_button_2", "control_button_2_active");
		upgradeButton.x = 1 * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		upgradeButton.y = 0;
		upgradeButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72f;
		upgradeButton.SignalRelease += HandleUpgradeButtonSignalRelease;
		AddChild(upgradeButton);
		
		upgradeIcon = new FSprite("upgrade_icon");
		// Right-anchored near two button widths, while the description is anchored top-left at (5,
		// 29), so the two share the upgrade button without overlapping anchors.
		upgradeIcon.anchorX = 1;
		upgradeIcon.x = 2 * UIConstants.CONTROL_BAR_BUTTON_WIDTH - 5;
		upgradeIcon.y = 5;
		upgradeIcon.scale = UIConstants.CONTROL_BAR_HEIGHT/2 / 100;
		upgradeIcon.isVisible = false;
		AddChild(upgradeIcon);
		
		descriptionLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "N/A");
		descriptionLabel.anchorX = 0;
		descriptionLabel.anchorY = 1;
		descriptionLabel.x = 5;
		descriptionLabel.y = 29;
		descriptionLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		descriptionLabel.isVisible = false;
		AddChild(descriptionLabel);
		
		upgradeLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "UPGRADE");
		upgradeLabel.anchorX = 1;
		upgradeLabel.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH - 1;
		upgradeLabel.y = -22.5f;
		upgradeLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		upgradeLabel.isVisible = false;
		AddChild(upgradeLabel);
		
		upgradeAmountLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "0");
		upgradeAmountLabel.anchorX = 0;
		upgradeAmountLabel.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH + 11;
		upgradeAmountLabel.y = -22.5f;
		upgradeAmountLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		upgradeAmountLabel.isVisible = false;
		AddChild(upgradeAmountLabel);
		
		upgradePowerIconSprite = new FSprite("power");
		upgradePowerIconSprite.anchorX = 1;
		upgradePowerIconSprite.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH + 11;
		upgradePowerIconSprite.y = -21;
		upgradePowerIconSprite.scale = 0.10f;
		upgradePowerIconSprite.isVisible = false;
		AddChild(upgradePowerIconSprite);
		
		upgradingLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "UPGRADING...");
		upgradingLabel.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		upgradingLabel.y = -22.5f;
		upgradingLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		upgradingLabel.isVisible = false;
		AddChild(upgradingLabel);

		maxLevelLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "MAX. LEVEL");
		maxLevelLabel.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		maxLevelLabel.y = -22.5f;
		maxLevelLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		maxLevelLabel.isVisible = false;
		AddChild(maxLevelLabel);
		
		detonatingLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "DETONATING...");
		detonatingLabel.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		detonatingLabel.y = -22.5f;
		detonatingLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		detonatingLabel.isVisible = false;
		AddChild(detonatingLabel);
		
		sellingLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "SELLING...");
		sellingLabel.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		sellingLabel.y = -22.5f;
		sellingLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		sellingLabel.isVisible = false;
		AddChild(sellingLabel);
		
		progressBarContainer = new ProgressBarFContainer("progress_bar_", 16);
		progressBarContainer.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		progressBarContainer.y = 0;
		progressBarContainer.scale = 0.5f;
		progressBarContainer.isVisible = false;
		AddChild(progressBarContainer);
	}
	
	public void HandleUpdate()
	{
		// Returns at once without a selection, so calls made before a tower is chosen change
		// nothing.
		if(selectedTower == null)
		{
			return;
		}
		
		// Checked on every call because power changes apart from the tower. The cost shows red
		// whenever it is above the player's current power.
		if(selectedTower.GetUpgradeCost() > CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power)
		{
			upgradeAmountLabel.color = Color.red;
		}
		else
		{
			upgradeAmountLabel.color = Color.white;
		}
		
		// Texts are rebuilt only when the level changes. This catches both a finished upgrade and
		// the -1 set by SetSelectedTower.
		if(selectedTowerLevel != selectedTower.level)
		{
			//refresh all relevant
			descriptionLabel.text = selectedTower.GetDescription();
			sellAmountLabel.text = selectedTower.GetSellValue().ToString();
			upgradeAmountLabel.text = selectedTower.GetUpgradeCost().ToString();
		}
		
		selectedTowerLevel = selectedTower.level;
		
		// READY, FIRING and RELOADING show the idle upgrade controls. UPGRADING shows "UPGRADING..."
		// and SELLING shows "SELLING...", each with progress. SOLD ends selection. Any other value changes nothing.
		// detonatingLabel is never made visible here.
		switch(selectedTower.GetState())
		{
		case BaseTower.STATE_READY:
		case BaseTower.STATE_FIRING:
		case BaseTower.STATE_RELOADING:
			descriptionLabel.isVisible = true;
			upgradeIcon.isVisible = true;
			
			// Below MAX_LEVEL the cost group shows. At MAX_LEVEL it hides and MAX. LEVEL shows in
			// its place.
			if(selectedTower.level < BaseTower.MAX_LEVEL)
			{
				upgradeLabel.isVisible = true;
				upgradeAmountLabel.isVisible = true;
				upgradePowerIconSprite.isVisible = true;
				
				maxLevelLabel.isVisible = false;
			}
			else
			{
				maxLevelLabel.isVisible = true;
				
				upgradeLabel.isVisible = false;
				upgradeAmountLabel.isVisible = false;
				upgradePowerIconSprite.isVisible = false;
			}
			
			upgradingLabel.isVisible = false;
			detonatingLabel.isVisible = false;
			sellingLabel.isVisible = false;
			
			progressBarContainer.isVisible = false;
			break;
		case BaseTower.STATE_SELLING:
			sellingLabel.isVisible = true;
			
			descriptionLabel.isVisible = false;
			upgradeIcon.isVisible = false;
			
			upgradeLabel.isVisible = false;
			upgradeAmountLabel.isVisible = false;
			upgradePowerIconSprite.isVisible = false;
			
			upgradingLabel.isVisible = false;
			detonatingLabel.isVisible = false;
			maxLevelLabel.isVisible = false;
			
			progressBarContainer.isVisible = true;
			// The same state proportion drives the bar for both selling and upgrading.
			progressBarContainer.SetProportion(selectedTower.GetCurrentStateProportion());
			break;
		case BaseTower.STATE_UPGRADING:
			upgradingLabel.isVisible = true;
			
			descriptionLabel.isVisible = false;
			upgradeIcon.isVisible = false;
			
			upgradeLabel.isVisible = false;
			upgradeAmountLabel.isVisible = false;
			upgradePowerIconSprite.isVisible = false;
			
			detonatingLabel.isVisible = false;
			sellingLabel.isVisible = false;
			maxLevelLabel.isVisible = false;
			
			progressBarContainer.isVisible = true;
			progressBarContainer.SetProportion(selectedTower.GetCurrentStateProportion());
			break;
		// The code after the switch still runs in this case.
		case BaseTower.STATE_SOLD:
			//the tower is done, so go back to choosing a tower
			parent.SetState(GameState.CHOOSING_TOWER);
			break;
		}
		
		// Runs once on the first frame after STATE_UPGRADING ends, so the range sprites show the upgraded
		// tower.
		if(wasUpgrading && selectedTower.GetState() != BaseTower.STATE_UPGRADING)
		{
			//refresh so that attack range updates
			parent.UpdateSelectedTowerSprites();
		}
		
		// Stored only after the check above, so that check always compares against the state seen
		// on the previous call.
		if(selectedTower.GetState() == BaseTower.STATE_UPGRADING)
		{
			wasUpgrading = true;
		}
		else
		{
			wasUpgrading = false;
		}
	}
	
	public void SetSelectedTower(Tower tower)
	{
		// null only clears the field and leaves every widget as it was. A non-null tower sets them
		// up again.
		selectedTower = tower;
		
		if(selectedTower != null)
		{
			sellDetonateIconSprite.isVisible = true;
			
			// Detonating towers replace the sell controls with DETONATE and never show a price.
			// Towers that cannot be sold show the not-allowed icon with no text.
			if(selectedTower.IsDetonatingType())
			{
				sellDetonateIconSprite.element = detonateIconAtlasElement;
				
				detonateLabel.isVisible = true;
				
				sellLabel.isVisible = false;
				sellAmountLabel.isVisible = false;
				sellPowerIconSprite.isVisible = false;
			}
			else
			{
				if(selectedTower.IsPlayerSellable())
				{
					sellDetonateIconSprite.element = sellIconAtlasElement;
					
					sellLabel.isVisible = true;
					sellAmountLabel.isVisible = true;
					sellPowerIconSprite.isVisible = true;
				}
				else
				{
					sellDetonateIconSprite.element = sellNotAllowedIconAtlasElement;
					
					sellLabel.isVisible = false;
					sellAmountLabel.isVisible = false;
					sellPowerIconSprite.isVisible = false;
				}
				
				detonateLabel.isVisible = false;
			}
			
			// Forces the level comparison in HandleUpdate to see a change, so the description,
			// sell value and upgrade cost are rewritten even when the new tower has the same level
			// as the old one.
			selectedTowerLevel = -1;
			HandleUpdate();
		}
	}
	
	protected void HandleCancelButtonSignalRelease(Button button)
	{
		// Only asks the parent to change state and does not clear selectedTower itself.
		parent.SetState(GameState.CHOOSING_TOWER);
	}
	
	protected void HandleSellDetonateButtonSignalRelease(Button button)
	{
		if(selectedTower != null)
		{
			// The action is chosen from the tower type when the button is released, not when the
			// tower was selected.
			if(selectedTower.IsDetonatingType())
			{
				DetonateSelectedTower();
			}
			else
			{
				SellSelectedTower();
			}
		}
	}
	
	/// <summary>
	/// Starts a sale only if the tower can be sold and is not already selling, sold or upgrading.
	/// </summary>
	public void SellSelectedTower()
	{
		// A tower that cannot be sold leaves this button with no effect.
		if(selectedTower != null && selectedTower.IsPlayerSellable() && selectedTower.GetState() != BaseTower.STATE_SELLING && selectedTower.GetState() != BaseTower.STATE_SOLD && selectedTower.GetState() != BaseTower.STATE_UPGRADING)
		{
			selectedTower.SetState(BaseTower.STATE_SELLING);
		}
	}
	
	public void DetonateSelectedTower()
	{
		// A detonating tower can only be triggered from STATE_READY.
		if(selectedTower != null && selectedTower.IsDetonatingType() && selectedTower.GetState() == BaseTower.STATE_READY)
		{
			// Detonation starts by moving the tower into STATE_FIRING, and no power is spent here.
			selectedTower.SetState(BaseTower.STATE_FIRING);
		}
	}
	
	protected void HandleUpgradeButtonSignalRelease(Button button)
	{
		UpgradeSelectedTower();
	}
	
	/// <summary>
	/// Power is taken before Upgrade() is called. Both branches need enough power and a level below
	/// MAX_LEVEL. The detonating branch also needs STATE_READY, and the other branch rejects
	/// UPGRADING, SELLING and SOLD.
	/// </summary>
	public void UpgradeSelectedTower()
	{
		if(selectedTower != null)
		{
			if(selectedTower.IsDetonatingType())
			{
				// GetUpgradeCost is read before Upgrade runs, so the charge is the cost for the
				// current level.
				if(selectedTower.GetState() == BaseTower.STATE_READY && selectedTower.level < BaseTower.MAX_LEVEL && CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power >= selectedTower.GetUpgradeCost())
				{
					parent.AddPlayerPower(-selectedTower.GetUpgradeCost());
					selectedTower.Upgrade();
				}
			}
			else
			{
				// Unlike the detonating branch, STATE_READY is not required, so towers that are
				// FIRING or RELOADING can also be upgraded.
				if(selectedTower.GetState() != BaseTower.STATE_SELLING && selectedTower.GetState() != BaseTower.STATE_SOLD && selectedTower.GetState() != BaseTower.STATE_UPGRADING && selectedTower.level < BaseTower.MAX_LEVEL && CyberspaceDefenderBehaviour.INSTANCE.playerGameData.power >= selectedTower.GetUpgradeCost())
				{
					parent.AddPlayerPower(-selectedTower.GetUpgradeCost());
					selectedTower.Upgrade();
				}
			}
		}
	}
	
}
