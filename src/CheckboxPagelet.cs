using System;
using UnityEngine;

/// <summary>
/// A pagelet that ticks and unticks when its button is released. A subclass sets _button and the
/// natural size in its constructor and builds the children in CreateAndAddChildren, which Start
/// calls once. The label text comes from the "label" config parameter.
/// </summary>
public class CheckboxPagelet : FContainer, Pagelet
{
	public const string LABEL_CONFIG_PARAMETER = "label";

	protected Style _style;
	protected Button _button;
	protected FSprite _tickSprite;
	protected FLabel _label;
	protected string _labelText = "";
	protected bool _isTicked;
	protected float _naturalWidth;
	protected float _naturalHeight;

	protected string _name;
	protected bool _started;

	/// <summary>
	/// Raised after the tick has been toggled by the button.
	/// </summary>
	public event Action<CheckboxPagelet> SignalTickedChange;

	public CheckboxPagelet(Style style)
	{
		_style = style;
	}

	protected virtual void CreateAndAddChildren()
	{
	}

	public bool IsTicked()
	{
		return _isTicked;
	}

	/// <summary>
	/// Before the children exist only the state is kept; CreateAndAddChildren applies it.
	/// </summary>
	public void SetTicked(bool ticked)
	{
		_isTicked = ticked;

		if (_tickSprite != null)
		{
			_tickSprite.isVisible = ticked;
		}
	}

	protected void HandleButtonSignalRelease(Button button)
	{
		SetTicked(!_isTicked);

		if (SignalTickedChange != null)
		{
			SignalTickedChange(this);
		}
	}

	public string GetName()
	{
		return _name;
	}

	public void SetName(string name)
	{
		_name = name;
	}

	public void SetConfigParameter(string name, string value)
	{
		if (LABEL_CONFIG_PARAMETER.Equals(name))
		{
			_labelText = value;

			if (_label != null)
			{
				_label.text = value;
			}
		}
	}

	public float GetWidth()
	{
		return _naturalWidth;
	}

	public float GetHeight()
	{
		return _naturalHeight;
	}

	public float GetAspectRatio()
	{
		return _naturalWidth / _naturalHeight;
	}

	public void SetScale(float scalingFactor)
	{
		scale = scalingFactor;
	}

	public void SetPosition(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public void Start()
	{
		if (!_started)
		{
			_started = true;
			CreateAndAddChildren();
		}
	}

	// A checkbox has nothing running, so suspending, resuming and stopping change nothing.
	public void Suspend()
	{
	}

	public void Resume()
	{
	}

	public void Stop()
	{
	}

	// The tick is told through SignalTickedChange, so the sound player, listener and browser go unused.
	public void SetSoundPlayer(SoundPlayer soundPlayer)
	{
	}

	public void SetPageletListener(PageletListener listener)
	{
	}

	public void SetBrowser(Browser browser)
	{
	}

	public void SetMaximized(bool maximized)
	{
	}
}
