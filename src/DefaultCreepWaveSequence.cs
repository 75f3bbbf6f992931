/*
 * Builds a fixed run of 50 waves on the given board, each added with a 30-second start interval.
 * Wave number i picks its contents by i % 5: remainders 1 to 4 give five creeps of one kind
 * (virus, trojan, mutator, worm) at level i, and remainder 0 gives a single boss at level i*2.
 * Both multipliers go to every creep's constructor.
 */
using UnityEngine;

/// <summary>
/// DefaultCreepWaveSequence provides the default creep wave sequence, executed for Easy, Normal, and Hard levels.
/// </summary>
public class DefaultCreepWaveSequence : CreepWaveSequence
{
	
	/// <summary>
	/// Leaves both lists empty; the inherited Load can fill them from saved data.
	/// </summary>
	public DefaultCreepWaveSequence() : base() {
	}
	
	public DefaultCreepWaveSequence(Board board, float maxLifeMultiplier, float powerBountyMultiplier) : base() {
		CreepWave creepWave = null;
		
		for (int i = 1; i <= 50; i++) {
			creepWave = new CreepWave();
			
			// Wave kinds cycle in this order: i = 1, 6, 11… virus; 2, 7… trojan; 3, 8… mutator; 4,
			// 9… worm; 5, 10… boss.
			int typesOfCreeps = i % 5;
			switch (typesOfCreeps)
			{
				// Never taken, because i is positive here, so i % 5 is always between 0 and 4.
				default:
					break;

				case 1:
					creepWave.SetIndicatorIndex(CreepWave.VIRUS_INDICATOR);
					creepWave.SetName("VIRUS");
					
					for (int j = 0; j < 5; j++) {
						// The first creep gets 0, so CreepWave.Update sends it on the wave's first
						// update. Each later creep follows 1.5 s after the one before, so the
						// whole wave is out after 6 s.
						float interval = 1.5f;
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

					for (int j = 0; j < 5; j++) {
						// Trojans are spaced 2 s apart, so a trojan wave takes 8 s to send in
						// full.
						float interval = 2f;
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
					
					for (int j = 0; j < 5; j++) {
						float interval = 1.5f;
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
					
					for (int j = 0; j < 5; j++) {
						float interval = 1.5f;
						if (j == 0) {
							interval = 0;
						}
						Creep creep = new WormCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
						creepWave.AddCreep(creep, interval);
					}
					break;

				case 0:
					// Chooses the boss kind. For i=5, (1-1)%4 gives 0 (virus); 10 gives 1
					// (trojan); 15 gives 2 (mutator); 20 gives 3 (worm); 25 gives (5-1)%4 = 0, a
					// virus again.
					int whichBoss = (i/5 - 1) % 4;
					
					creepWave.SetName("BOSS");
					
					Creep boss;
					// The cast truncates. With i=10 and a multiplier of 2, the bounty is (int)40 =
					// 40; with a multiplier of 0.3, it is (int)6.0 = 6.
					int bounty = (int) (i*2 * powerBountyMultiplier); 
					switch (whichBoss) {
					default:
						break;
							
					case 0:
						creepWave.SetIndicatorIndex(CreepWave.VIRUS_INDICATOR);

						boss = new VirusCreep(board, i*2, maxLifeMultiplier, powerBountyMultiplier);
							
						// Draws the boss 0.5 larger than a normal creep of its kind.
						boss.scale = boss.scale + 0.5f;
						boss.SetPowerBounty(bounty);
						// The boss is the wave's only creep, sent on its first update, after which
						// the wave counts as finished.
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
			
			// The progress tracker resets its timer each time a wave starts, so this wave begins
			// 30 s after the previous one started, or sooner if sent early.
			AddCreepWave(creepWave, 30f);
		}
	}
}
