/// <summary>
/// Identifies dialogs; NONE = 0 is the enum's default value.
/// </summary>
public enum DialogId
{
	NONE 			= 0,
	MAIN_MENU		= 1,
	INSTRUCTIONS	= 2,
	CREDITS			= 3,
	OPTIONS			= 4,
	PAUSE_MENU		= 5,
	NEW_HIGHSCORE	= 6,
}
