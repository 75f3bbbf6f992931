using System;
using UnityEngine;

/// <summary>
/// A dialog box with a title, a close button at its top right and, when a content resource is
/// given, that text asset laid out by a browser below the title. Subclasses add their controls
/// between the title and the bottom edge. Every dialog closes through ShowDialog(DialogId.NONE).
/// </summary>
public class CyberspaceDefenderDialog : FContainer
{
	public const float WIDTH = 440f;
	public const float HEIGHT = 480f;
	protected const float TITLE_BAR_HEIGHT = 60f;
	protected const float MENU_BUTTON_SPACING = 72f;

	protected Style _style;
	protected FSprite _backgroundSprite;
	protected FLabel _titleLabel;
	protected Button _closeButton;
	protected BrowserFContainer _browser;
	protected float _nextMenuButtonY = 120f;

	public CyberspaceDefenderDialog(string title, string contentResourceId) : this(title, contentResourceId, UIConstants.STYLE)
	{
	}

	public CyberspaceDefenderDialog(string title, string contentResourceId, Style style)
	{
		_style = style;

		_backgroundSprite = new FSprite("dialog_background");
		_backgroundSprite.scaleX = WIDTH / _backgroundSprite.element.sourceSize.x;
		_backgroundSprite.scaleY = HEIGHT / _backgroundSprite.element.sourceSize.y;
		AddChild(_backgroundSprite);

		_titleLabel = new FLabel(_style.fontNameBoldItalic, title);
		_titleLabel.y = HEIGHT * 0.5f - TITLE_BAR_HEIGHT * 0.5f;
		_titleLabel.color = UIConstants.HEADING_COLOR;
		_titleLabel.scale = _style.defaultLabelScale * 0.6f;
		AddChild(_titleLabel);

		// Same button and icon art as the score bar's corner buttons.
		_closeButton = new ChangeElementButton("button_normal", "button_active");
		_closeButton.x = WIDTH * 0.5f - TITLE_BAR_HEIGHT * 0.5f;
		_closeButton.y = _titleLabel.y;
		_closeButton.SignalRelease += HandleCloseButtonSignalRelease;
		AddChild(_closeButton);

		FSprite closeIcon = new FSprite(_style.crossElementName);
		closeIcon.x = _closeButton.x;
		closeIcon.y = _closeButton.y;
		closeIcon.scale = 48f / 64f;
		AddChild(closeIcon);

		if (contentResourceId != null)
		{
			// The browser fills the box below the title; its bottom margin holds the page controls.
			_browser = new BrowserFContainer();
			_browser.y = -TITLE_BAR_HEIGHT * 0.5f;
			_browser.SetStyle(_style);
			_browser.SetDefaultFont(_style.fontNameNormal, _style.defaultBrowserTextScale, _style.color);
			_browser.SetSize(WIDTH, HEIGHT - TITLE_BAR_HEIGHT, 0.06f, 0.02f, 0.06f, 0.14f);
			_browser.SetContentFromTextAsset(contentResourceId, true);
			AddChild(_browser);
		}
	}

	public void SetScale(float scalingFactor)
	{
		scale = scalingFactor;
	}

	public void Show(FContainer layer)
	{
		layer.AddChild(this);
	}

	public void Hide()
	{
		RemoveFromContainer();
	}

	protected void Close()
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.NONE);
	}

	protected void HandleCloseButtonSignalRelease(Button button)
	{
		Close();
	}

	/// <summary>
	/// A wide button with its text on it, centred at y; the same art as the checkbox pagelets.
	/// </summary>
	protected Button AddMenuButton(string text, float y, Action<Button> handler)
	{
		Button button = new ChangeElementButton("control_button_4", "control_button_4_active");
		button.y = y;
		button.SignalRelease += handler;
		AddChild(button);

		AddLabel(text, 0f, y, _style.defaultLabelScale * 0.45f, _style.color);

		return button;
	}

	/// <summary>
	/// A menu button under the one added before it, the first at the top of the menu.
	/// </summary>
	protected void AddNextMenuButton(string text, Action<Button> handler)
	{
		AddMenuButton(text, _nextMenuButtonY, handler);
		_nextMenuButtonY -= MENU_BUTTON_SPACING;
	}

	protected Button AddArrowButton(string elementName, float x, float y, Action<Button> handler)
	{
		Button button = new ChangeColorButton(elementName, _style.color, _style.pressedColor);
		button.x = x;
		button.y = y;
		button.SignalRelease += handler;
		AddChild(button);
		return button;
	}

	protected FLabel AddLabel(string text, float x, float y, float scale, Color color)
	{
		FLabel label = new FLabel(_style.fontNameBoldItalic, text);
		label.x = x;
		label.y = y;
		label.scale = scale;
		label.color = color;
		AddChild(label);
		return label;
	}
}
