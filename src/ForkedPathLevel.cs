/*
 * A level on a ForkedPathBoard that uses the default 50-wave sequence with both multipliers at 1,
 * built on first request.
 */
using UnityEngine;

public class ForkedPathLevel : BaseLevel
{
	
	public ForkedPathLevel()
	{
		name = Levels.FORKED_PATH_LEVEL_NAME;
		
		board = new ForkedPathBoard();
	}
	
	public override CreepWaveSequence GetCreepWaveSequence() {
		if (creepWaveSequence == null) {
			creepWaveSequence = new DefaultCreepWaveSequence(board, 1f, 1f);
		}
		return creepWaveSequence;
	}
}
