using UnityEngine;

/// <summary>
/// Opened by the pause button during a game; the game screen stands still while any dialog is
/// open, so closing this dialog resumes play.
/// </summary>
public class PauseMenuDialog : CyberspaceDefenderDialog
{
	protected const float BUTTON_SPACING = 72f;

	public PauseMenuDialog() : base("PAUSED", null)
	{
		float y = 120f;

		AddMenuButton("RESUME", y, HandleResumeButtonSignalRelease);
		y -= BUTTON_SPACING;

		AddMenuButton("SAVE GAME", y, HandleSaveButtonSignalRelease);
		y -= BUTTON_SPACING;

		AddMenuButton("ABANDON GAME", y, HandleAbandonButtonSignalRelease);
		y -= BUTTON_SPACING;

		AddMenuButton("OPTIONS", y, HandleOptionsButtonSignalRelease);
		y -= BUTTON_SPACING;

		AddMenuButton("INSTRUCTIONS", y, HandleInstructionsButtonSignalRelease);
	}

	protected void HandleResumeButtonSignalRelease(Button button)
	{
		Close();
	}

	protected void HandleSaveButtonSignalRelease(Button button)
	{
		if (CyberspaceDefenderBehaviour.INSTANCE.SaveCurrentGame())
		{
			CyberspaceDefenderBehaviour.INSTANCE.ShowToast("GAME SAVED");
		}
	}

	/// <summary>
	/// The dialog closes first, so the game over screen comes up with no dialog open.
	/// </summary>
	protected void HandleAbandonButtonSignalRelease(Button button)
	{
		Close();
		CyberspaceDefenderBehaviour.INSTANCE.AbandonCurrentGame();
	}

	protected void HandleOptionsButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.OPTIONS);
	}

	protected void HandleInstructionsButtonSignalRelease(Button button)
	{
		CyberspaceDefenderBehaviour.INSTANCE.ShowDialog(DialogId.INSTRUCTIONS);
	}
}
