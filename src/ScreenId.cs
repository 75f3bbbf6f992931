/// <summary>
/// Identifies screens; NONE = 0 is the enum's default value.
/// </summary>
public enum ScreenId
{
	NONE 				= 0,
	LEVEL_SELECT		= 1,
	GAME_IN_PROGRESS	= 2,
	GAME_OVER			= 3,
	HIGHSCORES          = 4
}
