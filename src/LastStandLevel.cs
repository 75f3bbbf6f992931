using System;
using UnityEngine;

/// <summary>
/// LastStandLevel.
/// </summary>
public class LastStandLevel : InfiniteLevel
{
	public LastStandLevel() : base() {
		name = Levels.LAST_STAND_LEVEL_NAME;
		
		// create map entrances and exit
		board = new TwoEntranceBoard(Levels.GetBackgroundByName(Levels.LAST_STAND_LEVEL_NAME));
	}

	/// <summary>
	/// Gets the creep wave sequence.
	/// </summary>
	/// <returns>
	/// the <see cref="CreepWaveSequence"/>.
	/// </returns>
	public override CreepWaveSequence GetCreepWaveSequence() {
		if (creepWaveSequence == null) {
			// The board is kept so waves can be built on demand. Because this sequence reports an
			// infinite count, this level derives from InfiniteLevel.
			creepWaveSequence = new LastStandCreepWaveSequence(board);
		}
		return creepWaveSequence;
	}
	
	public override int GetAvailableTowerCount(string towerName) {
		if (RechargerTower.NAME.Equals(towerName)) {
			return 1;
		} else if (EMPTower.NAME.Equals(towerName)) {
			return 1;
		} else if (FirewallTower.NAME.Equals(towerName)) {
			return 4;
		}
		// Any tower not listed is unlimited.
		return INFINITE_AVAILABLE;
	}
}
