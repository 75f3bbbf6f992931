/// <summary>
/// A button that shows its down element while pressed.
/// </summary>
public class ChangeElementButton : Button
{
	protected FAtlasElement upElement;
	protected FAtlasElement downElement;

	public ChangeElementButton(string upElementName, string downElementName) : base(upElementName)
	{
		upElement = backgroundSprite.element;
		downElement = Futile.atlasManager.GetElementWithName(downElementName);
	}

	protected override void SetPressed(bool pressed)
	{
		backgroundSprite.element = pressed ? downElement : upElement;
	}
}
