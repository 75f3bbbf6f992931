/*
 * A level on a TopCornersBoard that builds a DripFeedWaveSequence with multipliers 0.6 and 0.5
 * when it is first asked for one, and limits four tower types to fixed counts.
 */
using System;

public class DripFeedLevel : BaseLevel {

	public DripFeedLevel() : base() {
		name = Levels.DRIP_FEED_LEVEL_NAME;
		board = new TopCornersBoard();
	}

	public override CreepWaveSequence GetCreepWaveSequence() {
		if (creepWaveSequence == null) {
			creepWaveSequence = new DripFeedWaveSequence(board, 0.6f, 0.5f);
		}
		return creepWaveSequence;
	}
	
	public override int GetAvailableTowerCount(string towerName) {
		if (RechargerTower.NAME.Equals(towerName)) {
			return 2;
		} else if (EMPTower.NAME.Equals(towerName)) {
			return 1;
		} else if (FirewallTower.NAME.Equals(towerName)) {
			return 4;
		} else if (MD5HashTower.NAME.Equals(towerName)) {
			return 1;
		}
		return INFINITE_AVAILABLE;
	}
}
