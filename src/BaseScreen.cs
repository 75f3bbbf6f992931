using UnityEngine;

/// <summary>
/// Base of the four screens. While the screen is on stage it gets HandleUpdate once a frame and
/// every touch through HandleMultiTouch; both stop once ShowScreen removes it. Start does not
/// build children: each screen calls its own CreateAndAddChildren after base.Start().
/// </summary>
public class BaseScreen : FContainer, FMultiTouchableInterface
{
	public BaseScreen()
	{
	}

	public virtual void Start()
	{
	}

	protected override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		ListenForUpdate(HandleUpdate);
		EnableMultiTouch();
	}

	protected override void HandleRemovedFromStage()
	{
		RemoveListenForUpdate();
		DisableMultiTouch();
		base.HandleRemovedFromStage();
	}

	public virtual void HandleUpdate()
	{
	}

	public virtual void HandleMultiTouch(FTouch[] touches)
	{
	}

	protected virtual void CreateAndAddChildren()
	{
	}

	public FLabel AddLabel(string text, float x, float y, float scale)
	{
		return AddLabel(text, x, y, scale, this);
	}

	/// <summary>
	/// Adds a centred label in the normal font to the given container.
	/// </summary>
	public FLabel AddLabel(string text, float x, float y, float scale, FContainer container)
	{
		FLabel label = new FLabel(UIConstants.STYLE.fontNameNormal, text);
		label.x = x;
		label.y = y;
		label.scale = scale;
		container.AddChild(label);
		return label;
	}
}
