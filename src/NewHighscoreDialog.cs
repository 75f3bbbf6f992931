/*
 * Builds the new-highscore entry. The constructor sums the total once from the score and both
 * bonuses, and shows its rank in the current level's table. Three initial positions start from the
 * previously saved initials, each with a label and an up and down arrow. All arrows of one
 * direction share a handler, which finds the position by looking the button up in its array. OK
 * stores the score and the initials, then closes.
 */
using System;
using UnityEngine;

/// <summary>
/// Opened by the game over screen when the total beats the level's table. Shows the total and the
/// rank it reaches, and takes three initials, each changed with its up and down arrows. OK adds
/// the score to the level's table.
/// </summary>
public class NewHighscoreDialog : CyberspaceDefenderDialog
{
	protected const string LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	protected const float LETTER_SPACING = 70f;

	protected int _total;
	protected char[] _initials;
	protected FLabel[] _initialLabels = new FLabel[3];
	protected Button[] _upButtons = new Button[3];
	protected Button[] _downButtons = new Button[3];

	public NewHighscoreDialog() : base("NEW HIGHSCORE!", null)
	{
		PlayerGameData playerData = CyberspaceDefenderBehaviour.INSTANCE.playerGameData;
		HiscoreTable table = Preferences.GetHiscoreTable(CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetName());

		_total = playerData.score + playerData.timeBonus + playerData.powerBonus;
		_initials = Preferences.GetPreviousInitials().ToCharArray();

		AddLabel("TOTAL: " + _total.ToString("0000000"), 0f, 160f, _style.defaultLabelScale * 0.5f, _style.color);
		AddLabel("RANK: " + table.GetRank(_total), 0f, 125f, _style.defaultLabelScale * 0.5f, _style.color);
		AddLabel("ENTER YOUR INITIALS", 0f, 90f, _style.defaultLabelScale * 0.4f, UIConstants.HEADING_COLOR);

		for (int i = 0; i < 3; i++)
		{
			// Positions 0, 1 and 2 give x of -70, 0 and 70, which centres the three columns.
			float x = (i - 1) * LETTER_SPACING;

			_upButtons[i] = AddArrowButton(_style.arrowUpElementName, x, 45f, HandleUpButtonSignalRelease);
			_initialLabels[i] = AddLabel(_initials[i].ToString(), x, -20f, _style.defaultLabelScale, _style.color);
			_downButtons[i] = AddArrowButton(_style.arrowDownElementName, x, -85f, HandleDownButtonSignalRelease);
		}

		AddMenuButton("OK", -160f, HandleOkButtonSignalRelease);
	}

	protected void HandleUpButtonSignalRelease(Button button)
	{
		int i = Array.IndexOf(_upButtons, button);
		ChangeLetter(i, 1);
	}

	protected void HandleDownButtonSignalRelease(Button button)
	{
		int i = Array.IndexOf(_downButtons, button);
		// A step of 25 is one step back modulo 26 and keeps the remainder positive: A, at index 0,
		// plus 25 gives Z.
		ChangeLetter(i, LETTERS.Length - 1);
	}

	/// <summary>
	/// Steps through A to Z, wrapping round.
	/// </summary>
	protected void ChangeLetter(int i, int step)
	{
		// Up from Z wraps, since 25 + 1 = 26 and 26 % 26 = 0 gives A.
		_initials[i] = LETTERS[(LETTERS.IndexOf(_initials[i]) + step) % LETTERS.Length];
		_initialLabels[i].text = _initials[i].ToString();
	}

	protected void HandleOkButtonSignalRelease(Button button)
	{
		string levelName = CyberspaceDefenderBehaviour.INSTANCE.currentLevel.GetName();
		string initials = new string(_initials);

		// The table is read again and written back. The initials then become the next entry's
		// default, and Commit comes after both sets.
		HiscoreTable table = Preferences.GetHiscoreTable(levelName);
		table.AddScore(_total, initials, CyberspaceDefenderBehaviour.INSTANCE.playerGameData.totalGameTime, DateTime.Now.Ticks);
		Preferences.SetHiscoreTable(levelName, table);
		Preferences.SetPreviousInitials(initials);
		Preferences.Commit();

		Close();
	}
}
