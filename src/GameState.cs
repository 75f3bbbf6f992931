/// <summary>
/// Steps of choosing and placing towers; NONE = 0 is the default value.
/// </summary>
public enum GameState
{
	NONE				= 0,
	CHOOSING_TOWER		= 1,
	SHOWING_SELECTED_TOWER = 2,
	PLACING_TOWER		= 3,
}
