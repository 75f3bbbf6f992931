using UnityEngine;

/// <summary>
/// TrojanSwarmLevel sends nothing but trojans: 50 waves of ten, with a trojan boss every fifth wave.
/// </summary>
public class TrojanSwarmLevel : BaseLevel
{
	public TrojanSwarmLevel() : base() {
		name = Levels.TROJAN_SWARM_LEVEL_NAME;
		
		// create map entrances and exit
		board = new TwoEntranceBoard(Levels.GetBackgroundByName(Levels.TROJAN_SWARM_LEVEL_NAME));
	}
	
	public override CreepWaveSequence GetCreepWaveSequence() {
		if (creepWaveSequence == null) {
			// Both multipliers are 1. Waves start 30s apart as in DefaultCreepWaveSequence; a
			// wave of ten trojans sent 1s apart spans 9s.
			creepWaveSequence = new CreepWaveSequence();
			for (int i = 1; i <= 50; i++) {
				CreepWave creepWave = new CreepWave();
				creepWave.SetIndicatorIndex(CreepWave.TROJAN_INDICATOR);
				
				if (i % 5 == 0) {
					creepWave.SetName("BOSS");
					
					Creep boss = new TrojanCreep(board, i*2, 1f, 1f);
					boss.scale = boss.scale + 0.5f;
					boss.SetPowerBounty(i*2);
					creepWave.AddCreep(boss, 0);
				} else {
					creepWave.SetName("TROJAN");
					
					for (int j = 0; j < 10; j++) {
						float interval = 1f;
						if (j == 0) {
							interval = 0;
						}
						Creep creep = new TrojanCreep(board, i, 1f, 1f);
						creepWave.AddCreep(creep, interval);
					}
				}
				
				creepWaveSequence.AddCreepWave(creepWave, 30f);
			}
		}
		return creepWaveSequence;
	}
}
