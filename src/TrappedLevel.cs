using UnityEngine;

/// <summary>
/// TrappedLevel surrounds the core with four entrances, one near each corner of the board.
/// </summary>
public class TrappedLevel : BaseLevel
{
	public TrappedLevel() : base() {
		name = Levels.TRAPPED_LEVEL_NAME;
		
		// Waves and tower counts come unchanged from the base level.
		board = new FourEntranceBoard();
	}
}
