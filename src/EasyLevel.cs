using System;
using UnityEngine;

/// <summary>
/// EasyLevel provides a prebuilt level that allows the player to get comfortable with the basics of the game and
/// eventually work up to some more challenging play.
/// </summary>
public class EasyLevel : BaseLevel
{
    /// <summary>
    /// Creates a new EasyLevel.
    /// </summary>
	public EasyLevel ()
	{
		name = Levels.EASY_LEVEL_NAME;
		
		// create map entrances and exit
		board = new OneEntranceBoard();
	}
	
	/// <summary>
	/// Gets the CreepWaveSequence for this level. The max life multiplier is 0.5f and the power bounty multiplier is 2f.
	/// </summary>
	public override CreepWaveSequence GetCreepWaveSequence() {
		if (creepWaveSequence == null) {
			// Life multiplier 0.5 and bounty multiplier 2 make creeps weaker and kills worth more.
			// The sequence is built on the first call and reused after that.
			creepWaveSequence = new DefaultCreepWaveSequence(board, 0.5f, 2f);
		}
		return creepWaveSequence;
	}
	
	/// <summary>
	/// Gets the starting count for the specified tower.
	/// </summary>
	public override int GetAvailableTowerCount(string towerName) {
		if (RechargerTower.NAME.Equals(towerName)) {
			// Three rechargers are allowed; every other tower uses the base level's count.
			return 3;
		}
		return base.GetAvailableTowerCount(towerName);
	}
}
