/*
 * Builds 50 waves with the same boss rotation and kind-by-i%5 pattern as the default sequence.
 * Every non-boss wave, though, holds numSpawned creeps sent one every 3 s.
 */
using UnityEngine;

/// <summary>
/// DripFeedWaveSequence contains creep waves that spit out one creep at a time.
/// There are four creep types and 10 creeps in each non-boss wave.
/// </summary>
public class DripFeedWaveSequence : CreepWaveSequence
{
	
	public DripFeedWaveSequence() : base() {
	}
	
	public DripFeedWaveSequence(Board board, float maxLifeMultiplier, float powerBountyMultiplier) : base() {
		// This sets the size of every non-boss wave. Changing it also changes how long each wave
		// takes to send.
		int numSpawned = 10;
		CreepWave creepWave = null;
		for (int i = 1; i <= 50; i++) {
			creepWave = new CreepWave();
			
			// The remainder picks the kind: 1 virus, 2 trojan, 3 mutator, 4 worm, 0 boss. A
			// remainder of 0 happens on i = 5, 10 … 50.
			int typesOfCreeps = i % 5;
			switch (typesOfCreeps)
			{
				default:
					break;

				case 1:
					creepWave.SetIndicatorIndex(CreepWave.VIRUS_INDICATOR);
					creepWave.SetName("VIRUS");
					
					for (int j = 0; j < numSpawned; j++) {
						// With ten creeps, the first goes out at once and the last 27 s later, 3 s
						// before the next wave starts 30 s after this one.
						float interval = 3f;
						if (j == 0) {
							interval = 0;
						}
						Creep creep = new VirusCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
						creepWave.AddCreep(creep, interval);
					}
					break;
						
				case 2:
					creepWave.SetIndicatorIndex(CreepWave.TROJAN_INDICATOR);
					creepWave.SetName("TROJAN");

					for (int j = 0; j < numSpawned; j++) {
						float interval = 3f;
						if (j == 0) {
							interval = 0;
						}
						Creep creep = new TrojanCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
						creepWave.AddCreep(creep, interval);
					}
					break;
						
				case 3:
					creepWave.SetIndicatorIndex(CreepWave.MUTATOR_INDICATOR);
					creepWave.SetName("MUTATOR");
					
					for (int j = 0; j < numSpawned; j++) {
						float interval = 3f;
						if (j == 0) {
							interval = 0;
						}
						Creep creep = new MutatorCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
						creepWave.AddCreep(creep, interval);
					}
					break;

				case 4:
					creepWave.SetIndicatorIndex(CreepWave.WORM_INDICATOR);
					creepWave.SetName("WORM");
					
					for (int j = 0; j < numSpawned; j++) {
						float interval = 3f;
						if (j == 0) {
							interval = 0;
						}
						Creep creep = new WormCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
						creepWave.AddCreep(creep, interval);
					}
					break;

				case 0:
					// For example, i=5 gives a virus boss, 10 a trojan, 15 a mutator, 20 a worm,
					// and 25 starts over at virus.
					int whichBoss = (i/5 - 1) % 4;
					
					creepWave.SetName("BOSS");
					
					Creep boss;
					// The result is truncated: i=5 with multiplier 0.5 gives (int)5.0 = 5, and
					// i=15 gives 15.
					int bounty = (int) (i*2 * powerBountyMultiplier); 
					switch (whichBoss) {
					default:
						break;
							
					case 0:
						creepWave.SetIndicatorIndex(CreepWave.VIRUS_INDICATOR);

						boss = new VirusCreep(board, i*2, maxLifeMultiplier, powerBountyMultiplier);
							
						// The boss is drawn 0.5 larger than a normal creep of its kind.
						boss.scale = boss.scale + 0.5f;
						boss.SetPowerBounty(bounty);
						// Sent with interval 0, so the boss leaves on the wave's first update and
						// the wave then finishes.
						creepWave.AddCreep(boss, 0);
						break;
							
					case 1:
						creepWave.SetIndicatorIndex(CreepWave.TROJAN_INDICATOR);

						boss = new TrojanCreep(board, i*2, maxLifeMultiplier, powerBountyMultiplier);
							
						boss.scale = boss.scale + 0.5f;
						boss.SetPowerBounty(bounty);
						creepWave.AddCreep(boss, 0);
						break;
							
					case 2:
						creepWave.SetIndicatorIndex(CreepWave.MUTATOR_INDICATOR);

						boss = new MutatorCreep(board, i*2, maxLifeMultiplier, powerBountyMultiplier);
							
						boss.scale = boss.scale + 0.5f;
						boss.SetPowerBounty(bounty);
						creepWave.AddCreep(boss, 0);
						break;
						
					case 3:
						creepWave.SetIndicatorIndex(CreepWave.WORM_INDICATOR);

						boss = new WormCreep(board, i*2, maxLifeMultiplier, powerBountyMultiplier);
							
						boss.scale = boss.scale + 0.5f;
						boss.SetPowerBounty(bounty);
						creepWave.AddCreep(boss, 0);
						break;
					}
					break;
			}
			
			// Each wave starts 30 s after the previous one started, since the tracker resets its
			// timer when a wave begins.
			AddCreepWave(creepWave, 30f);
		}
	}
}
