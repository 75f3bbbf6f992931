using UnityEngine;

/// <summary>
/// Menu opened by the gears buttons: resume the saved game (only when one is present), then the
/// instructions, options and credits dialogs.
/// </summary>
public class MainMenuDialog : CyberspaceDefenderDialog
{
	public MainMenuDialog() : base("MAIN MENU", null)
	{
		if (Preferences.IsSaveGamePresent())
		{
			AddNextMenuButton("RESUME SAVED GAME", HandleResumeButtonSignalRelease);
		}

		AddNextMenuButton("INSTRUCTIONS", HandleInstructionsButtonSignalRelease);
		AddNextMenuButton("OPTIONS", HandleOptionsButtonSignalRelease);
		AddNextMenuButton("CREDITS", HandleCreditsButtonSignalRelease);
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
