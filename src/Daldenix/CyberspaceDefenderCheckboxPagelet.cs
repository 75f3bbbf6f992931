/*
 * A checkbox drawn with the game's own button art. The constructor swaps in a two-element button
 * and takes the checkbox's natural size from that button's background art. CreateAndAddChildren
 * then lays out the tick and the label from that size.
 */
using UnityEngine;

namespace Daldenix
{
	// A checkbox consisting of a checkbox button and a text label.
	public class CyberspaceDefenderCheckboxPagelet : CheckboxPagelet
	{
		public CyberspaceDefenderCheckboxPagelet() : this(UIConstants.STYLE)
		{
		}

		public CyberspaceDefenderCheckboxPagelet(Style style) : base(style)
		{
			_button = new ChangeElementButton("control_button_4", "control_button_4_active");
			_naturalWidth = _button.backgroundSprite.element.sourceSize.x;
			_naturalHeight = _button.backgroundSprite.element.sourceSize.y;
		}

		protected override void CreateAndAddChildren()
		{
			_button.SignalRelease += HandleButtonSignalRelease;
			AddChild(_button);

			_tickSprite = new FSprite(_style.tickElementName);
			// Centres the tick in a square one height wide at the left edge. For example, a 200 by
			// 40 button gives -100 + 20 = -80.
			_tickSprite.x = -_naturalWidth / 2 + _naturalHeight / 2;
			_tickSprite.y = 0;
			// Makes the tick 60% of the button's height, whatever the size of the tick art.
			_tickSprite.scale = _naturalHeight * 0.6f / _tickSprite.element.sourceSize.y;
			_tickSprite.color = _style.color;
			AddChild(_tickSprite);

			SetTicked(_isTicked);

			_label = new FLabel(_style.fontNameBoldItalic, _labelText);
			_label.color = _style.color;
			_label.anchorX = 0;
			_label.anchorY = 0.5f;
			// The label starts one height in from the left edge, just past the tick's square, and
			// grows to the right because anchorX is 0.
			_label.x = -_naturalWidth / 2 + _naturalHeight;
			_label.y = 0;
			_label.scale = _style.defaultLabelScale * 0.45f;
			AddChild(_label);
		}
	}
}
