using System;
using UnityEngine;

/// <summary>
/// A touch area the size of backgroundSprite's element, taking touches while on stage.
/// SignalRelease is raised when a touch that began on the button ends on it. A hidden button, or
/// one under a hidden container, takes no touch, since bars are hidden rather than removed and
/// they overlap.
/// </summary>
public class Button : FContainer, FSingleTouchableInterface
{
	public event Action<Button> SignalRelease;

	public FSprite backgroundSprite;

	protected Button(string upElementName)
	{
		backgroundSprite = new FSprite(upElementName);
		AddChild(backgroundSprite);
	}

	protected override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		EnableSingleTouch();
	}

	protected override void HandleRemovedFromStage()
	{
		DisableSingleTouch();
		base.HandleRemovedFromStage();
	}

	public int touchPriority
	{
		get { return 0; }
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		if (!IsLive() || !IsTouchOnButton(touch))
		{
			return false;
		}

		SetPressed(true);
		return true;
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
		SetPressed(IsTouchOnButton(touch));
	}

	/// <summary>
	/// The up state is restored before the hit test, so the release is tested against the up
	/// element's area.
	/// </summary>
	public void HandleSingleTouchEnded(FTouch touch)
	{
		SetPressed(false);

		if (IsLive() && IsTouchOnButton(touch) && SignalRelease != null)
		{
			SignalRelease(this);
		}
	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
		SetPressed(false);
	}

	protected virtual void SetPressed(bool pressed)
	{
	}

	protected bool IsTouchOnButton(FTouch touch)
	{
		return backgroundSprite.textureRect.Contains(backgroundSprite.GlobalToLocal(touch.position));
	}

	protected bool IsLive()
	{
		for (FNode node = this; node != null; node = node.container)
		{
			if (!node.isVisible)
			{
				return false;
			}
		}

		return true;
	}
}
