using UnityEngine;

/// <summary>
/// Opened by the pause button during a game; the game screen stands still while any dialog is
/// open, so closing this dialog resumes play.
/// </summary>
public class PauseMenuDialog : CyberspaceDefenderDialog
{
	public PauseMenuDialog() : base("PAUSED", null)
	{
		AddNextMenuButton("RESUME", HandleResumeButtonSignalRelease);
		AddNextMenuButton("SAVE GAME", HandleSaveButtonSignalRelease);
		AddNextMenuButton("ABANDON GAME", HandleAbandonButtonSignalRelease);
		AddNextMenuButton("OPTIONS", HandleOptionsButtonSignalRelease);
		AddNextMenuButton("INSTRUCTIONS", HandleInstructionsButtonSignalRelease);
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
