/*
 * Runs the control bar shown while a tower is being placed: Cancel on the left, and a wide Place
 * button whose area shows the tower's icon, name, a hint icon and a hint message. SetPlacingTower
 * fills these in and clears towerIsPositioned; TowerIsPositioned later sets the flag and, when
 * drag-and-drop is off, switches the hint to placing. Place calls the parent's PlaceTower only
 * once the flag is set, and returns to tower choosing when that succeeds; Cancel returns there at
 * once.
 */
using UnityEngine;

public class PlacingTowerControlBarContainer : FContainer
{
	/// <summary>
	/// Owning screen; Cancel and Place change its state and Place calls its PlaceTower.
	/// </summary>
	protected GameInProgressScreen parent;
	protected Tower placingTower;
	protected bool towerIsPositioned;
	protected FSprite towerIconSprite;
	protected FLabel towerNameLabel;
	protected FSprite iconSprite;
	protected FLabel messageLabel;
	
	/// <summary>
	/// Hint icons are looked up once per bar so later calls only swap elements.
	/// </summary>
	protected FAtlasElement dragAndDropIconAtlasElement = Futile.atlasManager.GetElementWithName("drag_and_drop_icon");
	protected FAtlasElement moveIconAtlasElement = Futile.atlasManager.GetElementWithName("move_icon");
	protected FAtlasElement placeIconAtlasElement = Futile.atlasManager.GetElementWithName("place_icon");
	
	public PlacingTowerControlBarContainer(GameInProgressScreen parent)
	{
		this.parent = parent;
		
		Button cancelButton = new ChangeElementButton("control_button", "control_button_active");
		cancelButton.x = (-1.5f) * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		cancelButton.y = 0;
		cancelButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72.0f;
		cancelButton.SignalRelease += HandleCancelButtonSignalRelease;
		AddChild(cancelButton);
		FSprite backIconSprite = new FSprite("back_icon");
		backIconSprite.x = (-1.5f) * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		backIconSprite.y = 5;
		backIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT / 2 / 100.0f;
		AddChild(backIconSprite);
		FLabel cancelLabel = new FLabel(UIConstants.STYLE.fontNameNormal, "CANCEL");
		cancelLabel.x = (-1.5f) * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		cancelLabel.y = -22.5f;
		cancelLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		AddChild(cancelLabel);
		
		Button placeButton = new ChangeElementButton("control_button_3", "control_button_3_active");
		placeButton.x = 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		placeButton.y = 0;
		placeButton.scale = UIConstants.CONTROL_BAR_HEIGHT / 72.0f;
		placeButton.SignalRelease += HandlePlaceButtonSignalRelease;
		AddChild(placeButton);
		
		// Hidden placeholder until SetPlacingTower sets the tower's icon; anchored at its top-left
		// corner 5 units inside the bar's top edge.
		towerIconSprite = new FSprite("blank_2x2");
		towerIconSprite.anchorX = 0;
		towerIconSprite.anchorY = 1;
		towerIconSprite.x = -UIConstants.CONTROL_BAR_BUTTON_WIDTH + 5;
		towerIconSprite.y = UIConstants.CONTROL_BAR_HEIGHT / 2 - 5;
		towerIconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT * 0.75f / 100.0f;
		towerIconSprite.isVisible = false;
		AddChild(towerIconSprite);
		
		towerNameLabel = new FLabel(UIConstants.STYLE.fontNameNormal, string.Empty);
		towerNameLabel.anchorX = 0;
		towerNameLabel.anchorY = 1;
		// Left edge is offset by 0.75 bar heights beyond the icon's, plus 5 more units, leaving
		// room for the icon.
		towerNameLabel.x = -UIConstants.CONTROL_BAR_BUTTON_WIDTH + 10 + UIConstants.CONTROL_BAR_HEIGHT * 0.75f;
		towerNameLabel.y = UIConstants.CONTROL_BAR_HEIGHT / 2 - 10;
		towerNameLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		towerNameLabel.isVisible = false;
		AddChild(towerNameLabel);
		
		iconSprite = new FSprite("drag_and_drop_icon");
		iconSprite.anchorX = 1;
		iconSprite.anchorY = 1;
		iconSprite.x = UIConstants.CONTROL_BAR_BUTTON_WIDTH * 2 - 5;
		iconSprite.y = UIConstants.CONTROL_BAR_HEIGHT / 2 - 5;
		iconSprite.scale = UIConstants.CONTROL_BAR_HEIGHT / 2 / 100.0f;
		iconSprite.isVisible = false;
		AddChild(iconSprite);
		
		messageLabel = new FLabel(UIConstants.STYLE.fontNameNormal, string.Empty);
		messageLabel.x = 0.5f * UIConstants.CONTROL_BAR_BUTTON_WIDTH;
		messageLabel.y = -22.5f;
		messageLabel.scale = UIConstants.CONTROL_BUTTON_LABEL_SCALE;
		messageLabel.isVisible = false;
		AddChild(messageLabel);
	}
	
	public void HandleUpdate()
	{
	}
	
	public void SetPlacingTower(Tower tower)
	{
		// A null tower only clears the field; icons, labels and the flag keep their previous
		// state.
		placingTower = tower;
		
		if (placingTower != null)
		{
			towerIsPositioned = false;
			
			towerIconSprite.SetElementByName(Towers.GetIconElementName(placingTower));
			towerIconSprite.isVisible = true;
			
			towerNameLabel.text = placingTower.GetName();
			towerNameLabel.isVisible = true;
			
			// The preference is read on each call, so a change takes effect with the next tower.
			if (Preferences.IsDragNDrop())
			{
				iconSprite.element = dragAndDropIconAtlasElement;
				messageLabel.text = "DRAG AND DROP TOWER...";
			}
			else
			{
				iconSprite.element = moveIconAtlasElement;
				messageLabel.text = "SELECT TOWER POSITION...";
			}
			
			iconSprite.isVisible = true;
			messageLabel.isVisible = true;
		}
	}
	
	public void TowerIsPositioned()
	{
		// In drag-and-drop mode the hint set by SetPlacingTower stays.
		if (!Preferences.IsDragNDrop())
		{
			iconSprite.element = placeIconAtlasElement;
			messageLabel.text = "PLACE TOWER";
		}
		
		// SetPlacingTower clears the flag for each new tower.
		towerIsPositioned = true;
	}
	
	protected void HandleCancelButtonSignalRelease(Button button)
	{
		parent.SetState(GameState.CHOOSING_TOWER);
	}
	
	protected void HandlePlaceButtonSignalRelease(Button button)
	{
		// Before positioning, Place does nothing; if PlaceTower returns false the bar stays open
		// with the flag still set.
		if (towerIsPositioned)
		{
			if (parent.PlaceTower())
			{
				parent.SetState(GameState.CHOOSING_TOWER);
			}
		}
	}
}
