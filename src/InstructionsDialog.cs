/// <summary>
/// How to play, in pages, with the smaller text of the instructions style.
/// </summary>
public class InstructionsDialog : CyberspaceDefenderDialog
{
	public InstructionsDialog() : base("INSTRUCTIONS", "dialogs/instructions", UIConstants.INSTRUCTIONS_DIALOG_STYLE)
	{
	}
}
