/*
 * Lays out seven rows from y = 162 down to y = −162: five checkboxes, plus a volume row and a
 * screen-orientation row that each pair two arrow buttons with a label. Every control starts from
 * the value read from Preferences, and every change goes straight back there. The arrow rows
 * commit at once and then rebuild their label from the stored value, so the label shows what was
 * saved rather than what was asked for.
 */
using Daldenix;
using UnityEngine;

/// <summary>
/// The settings that only this dialog changes. Each control shows the stored value and writes a
/// change at once; the screen orientation is read at the next start.
/// </summary>
public class OptionsDialog : CyberspaceDefenderDialog
{
	/// <summary>
	/// Six steps of 54 below 162 end at −162, so the column of rows is centred on y = 0.
	/// </summary>
	protected const float ROW_SPACING = 54f;
	/// <summary>
	/// The two arrows of a row sit this far to either side of its label at x = 0.
	/// </summary>
	protected const float ARROW_X = 180f;
	/// <summary>
	/// Volume moves in tenths, which gives eleven settings from 0% to 100%.
	/// </summary>
	protected const float VOLUME_STEP = 0.1f;
	// The checkboxes are shrunk so that seven rows fit the dialog.
	protected const float CHECKBOX_SCALE = 0.8f;

	/// <summary>
	/// Indexed directly by the stored orientation, which the arrow handlers keep within 0 to Length
	/// − 1.
	/// </summary>
	protected static string[] SCREEN_ORIENTATION_NAMES = new string[] { "AUTO", "PORTRAIT", "LANDSCAPE" };

	protected CyberspaceDefenderCheckboxPagelet _muteSoundCheckbox;
	protected CyberspaceDefenderCheckboxPagelet _dragNDropCheckbox;
	protected CyberspaceDefenderCheckboxPagelet _cursorOffsetCheckbox;
	protected CyberspaceDefenderCheckboxPagelet _cursorMovementFeedbackCheckbox;
	protected CyberspaceDefenderCheckboxPagelet _zoomViewCheckbox;

	protected FLabel _volumeLabel;

	protected FLabel _screenOrientationLabel;

	/// <summary>
	/// Each row is placed at the current y, and y then drops by ROW_SPACING; both labels start
	/// empty and are filled from Preferences by their Update methods.
	/// </summary>
	public OptionsDialog() : base("OPTIONS", null)
	{
		float y = 162f;

		_muteSoundCheckbox = AddCheckbox("MUTE SOUND", Preferences.IsMuteSound(), y);
		y -= ROW_SPACING;

		AddArrowButton(_style.arrowLeftElementName, -ARROW_X, y, HandleVolumeDownButtonSignalRelease);
		AddArrowButton(_style.arrowRightElementName, ARROW_X, y, HandleVolumeUpButtonSignalRelease);
		_volumeLabel = AddLabel("", 0f, y, _style.defaultLabelScale * 0.4f, _style.color);
		// This needs _volumeLabel assigned on the line above; the orientation row below follows
		// the same order.
		UpdateVolumeLabel();
		y -= ROW_SPACING;

		_dragNDropCheckbox = AddCheckbox("DRAG AND DROP", Preferences.IsDragNDrop(), y);
		y -= ROW_SPACING;

		_cursorOffsetCheckbox = AddCheckbox("CURSOR OFFSET", Preferences.IsCursorOffset(), y);
		y -= ROW_SPACING;

		_cursorMovementFeedbackCheckbox = AddCheckbox("MOVEMENT FEEDBACK", Preferences.IsCursorMovementFeedbackEnabled(), y);
		y -= ROW_SPACING;

		_zoomViewCheckbox = AddCheckbox("ZOOM VIEW", Preferences.IsZoomView(), y);
		y -= ROW_SPACING;

		AddArrowButton(_style.arrowLeftElementName, -ARROW_X, y, HandleScreenOrientationPreviousButtonSignalRelease);
		AddArrowButton(_style.arrowRightElementName, ARROW_X, y, HandleScreenOrientationNextButtonSignalRelease);
		_screenOrientationLabel = AddLabel("", 0f, y, _style.defaultLabelScale * 0.4f, _style.color);
		UpdateScreenOrientationLabel();
	}

	/// <summary>
	/// The ticked state is set before the handler is attached, so showing the stored value cannot
	/// reach HandleCheckboxSignalTickedChange and write it straight back.
	/// </summary>
	protected CyberspaceDefenderCheckboxPagelet AddCheckbox(string text, bool ticked, float y)
	{
		CyberspaceDefenderCheckboxPagelet checkbox = new CyberspaceDefenderCheckboxPagelet(_style);
		checkbox.SetConfigParameter(CheckboxPagelet.LABEL_CONFIG_PARAMETER, text);
		checkbox.SetTicked(ticked);
		checkbox.SetScale(CHECKBOX_SCALE);
		checkbox.SetPosition(0f, y);
		checkbox.Start();
		checkbox.SignalTickedChange += HandleCheckboxSignalTickedChange;
		AddChild(checkbox);
		return checkbox;
	}

	/// <summary>
	/// The checkboxes are told apart by reference, so a checkbox that no field holds changes
	/// nothing.
	/// </summary>
	protected void HandleCheckboxSignalTickedChange(CheckboxPagelet checkbox)
	{
		if (checkbox == _muteSoundCheckbox)
		{
			Preferences.SetMuteSound(checkbox.IsTicked());
		}
		else if (checkbox == _dragNDropCheckbox)
		{
			Preferences.SetDragNDrop(checkbox.IsTicked());
		}
		else if (checkbox == _cursorOffsetCheckbox)
		{
			Preferences.SetCursorOffset(checkbox.IsTicked());
		}
		else if (checkbox == _cursorMovementFeedbackCheckbox)
		{
			Preferences.SetCursorMovementFeedbackEnabled(checkbox.IsTicked());
		}
		else if (checkbox == _zoomViewCheckbox)
		{
			Preferences.SetZoomView(checkbox.IsTicked());
			// Zoom is the only checkbox that also makes the behaviour run its resize handling at
			// once.
			CyberspaceDefenderBehaviour.INSTANCE.HandleResize();
		}
	}

	protected void HandleVolumeDownButtonSignalRelease(Button button)
	{
		// The step starts from the stored volume, not from the label text.
		SetVolume(Preferences.GetVolume() - VOLUME_STEP);
	}

	protected void HandleVolumeUpButtonSignalRelease(Button button)
	{
		SetVolume(Preferences.GetVolume() + VOLUME_STEP);
	}

	/// <summary>
	/// Kept within 0 to 1 and rounded to the step, so repeated steps do not drift.
	/// </summary>
	protected void SetVolume(float volume)
	{
		// For example, 0.3 + 0.1 gives about 0.4000001; divided by 0.1 and rounded, that is 4, so
		// 0.4 is stored. Pressing up at 1.0 gives 1.1, which the clamp brings back to 1, and
		// pressing down at 0 is clamped back to 0.
		volume = Mathf.Clamp(Mathf.Round(volume / VOLUME_STEP) * VOLUME_STEP, 0f, 1f);
		Preferences.SetVolume(volume);
		Preferences.Commit();
		UpdateVolumeLabel();
	}

	protected void UpdateVolumeLabel()
	{
		// A stored 0.4 shows as "VOLUME: 40%".
		_volumeLabel.text = "VOLUME: " + Mathf.RoundToInt(Preferences.GetVolume() * 100f) + "%";
	}

	protected void HandleScreenOrientationPreviousButtonSignalRelease(Button button)
	{
		// Adding Length − 1 instead of subtracting 1 keeps the sum non-negative, because C#'s %
		// keeps the sign of a negative operand: from 0, 0 + 3 − 1 = 2, and 2 % 3 = 2.
		SetScreenOrientation(Preferences.GetScreenOrientation() + SCREEN_ORIENTATION_NAMES.Length - 1);
	}

	protected void HandleScreenOrientationNextButtonSignalRelease(Button button)
	{
		// From 2 this passes 3, which SetScreenOrientation wraps round to 0.
		SetScreenOrientation(Preferences.GetScreenOrientation() + 1);
	}

	protected void SetScreenOrientation(int screenOrientation)
	{
		// The result stays within the names array only while the argument is non-negative, which
		// both arrow handlers ensure.
		Preferences.SetScreenOrientation(screenOrientation % SCREEN_ORIENTATION_NAMES.Length);
		Preferences.Commit();
		UpdateScreenOrientationLabel();
	}

	protected void UpdateScreenOrientationLabel()
	{
		// This throws if the stored orientation is outside 0 to 2.
		_screenOrientationLabel.text = "ORIENTATION: " + SCREEN_ORIENTATION_NAMES[Preferences.GetScreenOrientation()];
	}
}
