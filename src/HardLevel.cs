using System;
using UnityEngine;

/// <summary>
/// HardLevel provides a prebuilt level that is more of a challenge than BaseLevel or EasyLevel.
/// </summary>
public class HardLevel : BaseLevel
{
	
	public HardLevel() : base() {
		name = Levels.HARD_LEVEL_NAME;
		
		// create map entrances and exit
		board = new TwoEntranceBoard(Levels.GetBackgroundByName(Levels.HARD_LEVEL_NAME));
	}
	
	public override CreepWaveSequence GetCreepWaveSequence() {
		if (creepWaveSequence == null) {
			// Creeps get 1.5 times life at normal bounty. The sequence is built once and then
			// reused.
			creepWaveSequence = new DefaultCreepWaveSequence(board, 1.5f, 1f);
		}
		return creepWaveSequence;
	}
	
	public override int GetAvailableTowerCount(string towerName) {
		if (RechargerTower.NAME.Equals(towerName)) {
			// Only one recharger; every other tower uses the base level's count.
			return 1;
		}
		return base.GetAvailableTowerCount(towerName);
	}
}
