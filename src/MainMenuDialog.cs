using UnityEngine;

/// <summary>
/// Menu opened by the gears buttons: resume the saved game (only when one is present), then the
/// instructions, options and credits dialogs.
/// </summary>
public class MainMenuDialog : CyberspaceDefenderDialog
{
	protected const float BUTTON_SPACING = 72f;

	public MainMenuDialog() : base("MAIN MENU", null)
	{
		float y = 120f;

		if (Preferences.IsSaveGamePresent())
		{
			AddMenuButton("RESUME SAVED GAME", y, HandleResumeButtonSignalRelease);
			y -= BUTTON_SPACING;
		}

		AddMenuButton("INSTRUCTIONS", y, HandleInstructionsButtonSignalRelease);
		y -= BUTTON_SPACING;

		AddMenuButton("OPTIONS", y, HandleOptionsButtonSignalRelease);
		y -= BUTTON_SPACING;

		AddMenuButton("CREDITS", y, HandleCreditsButtonSignalRelease);
	}

	protected void HandleResumeButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.RestoreSaveGame();
		Close();
	}

	protected void HandleInstructionsButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.INSTRUCTIONS);
	}

	protected void HandleOptionsButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.OPTIONS);
	}

	protected void HandleCreditsButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.CREDITS);
	}
}
