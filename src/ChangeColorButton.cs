using UnityEngine;

/// <summary>
/// A button that tints its sprite with the down colour while pressed.
/// </summary>
public class ChangeColorButton : Button
{
	protected Color upColor;
	protected Color downColor;

	public ChangeColorButton(string elementName, Color upColor, Color downColor) : base(elementName)
	{
		this.upColor = upColor;
		this.downColor = downColor;
		backgroundSprite.color = upColor;
	}

	protected override void SetPressed(bool pressed)
	{
		backgroundSprite.color = pressed ? downColor : upColor;
	}
}
