using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This creep wave sequence is infinite and continues on forever.
/// It tricks the parent levels creep wave index into thinking its going on forever.
/// 
/// <remarks>
/// Since to the Level object this CreepWaveSequence appears to be infinite, the Level must subclass
/// InfiniteLevel, since the other Level types don't work correctly with infinite creeps.
/// </remarks>
/// </summary>
public class LastStandCreepWaveSequence : CreepWaveSequence
{
	/// <summary>
	/// Board we're playing on. Passed as a parameter in the constructor. Used for generating creep waves on the fly.
	/// </summary>
	protected Board board;
	
	/// <summary>
	/// Contains a list of indexes for creep waves that are in our deque.
	/// </summary>
	protected List<int> _creepWaveIndexList;
	
	public LastStandCreepWaveSequence() : base()
	{ 
		_creepWaveIndexList = new List<int>();
	}
	
	public LastStandCreepWaveSequence(Board board) : base() {	
		this.board = board;
		_creepWaveIndexList = new List<int>();
	}
	
	/// <summary>
	/// Overridden to do nothing.
	/// </summary>
	public override void AddCreepWave(CreepWave creepWave, float interval) {
		// Waves are produced on demand by GetCreepWave, so the inherited list serves only as the
		// cache below.
		; // do nothing, we don't have a predefined set of CreepWaves -- they're generated infinitely
	}
	
	/// <summary>
	/// Retrieves the specified creep wave. Typically, this would retrieve a creep wave from the list; however, one
	/// type of sequnece is infinite, so we generate them on the fly as they are needed. We maintain a small backlog
	/// of creep waves so that we don't create a new list every time we ask to get the sequence for the same level.
	/// </summary>
	public override CreepWave GetCreepWave(int index) {
		// determine if we already have this creep wave in our list
		int creepWaveListIndex = _creepWaveIndexList.IndexOf(index);
		// _creepWaveIndexList runs parallel to creepWaveList: position k holds the sequence index
		// of cached wave k. A hit returns the same instance, so the tracker's repeated calls share
		// one object and its progress.
		if (creepWaveListIndex != -1) {
			return creepWaveList[creepWaveListIndex];
		}

		CreepWave creepWave = new CreepWave();
		// logic from DefaultCreepWaveSequence
		int i = index + 1;
		// i is index + 1, so sequence index 0 is wave 1, and the same 1-based cycle as
		// DefaultCreepWaveSequence continues without end.
		int typesOfCreeps = i % 5;
		float maxLifeMultiplier = 1f;
		// Past MAX_NORMAL_LEVEL, life grows by 1% per wave. Example: 10 waves beyond it gives 1.1.
		// The bounty multiplier stays at 1, so a boss at i=60 pays 120.
		if (i > BaseCreep.MAX_NORMAL_LEVEL) {
			maxLifeMultiplier += (i - BaseCreep.MAX_NORMAL_LEVEL) * 0.01f;
		}
		float powerBountyMultiplier = 1f;
		switch (typesOfCreeps) {
		default:
			break;

		case 1:
			creepWave.SetIndicatorIndex(CreepWave.VIRUS_INDICATOR);
			creepWave.SetName("VIRUS");
			
			for (int j = 0; j < 5; j++) {
				float waveInterval = 1.5f;
				if (j == 0) {
					waveInterval = 0;
				}
				Creep creep = new VirusCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
				creepWave.AddCreep(creep, waveInterval);
			}
			break;
				
		case 2:
			creepWave.SetIndicatorIndex(CreepWave.TROJAN_INDICATOR);
			creepWave.SetName("TROJAN");

			for (int j = 0; j < 5; j++) {
				float waveInterval = 2f;
				if (j == 0) {
					waveInterval = 0;
				}
				Creep creep = new TrojanCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
				creepWave.AddCreep(creep, waveInterval);
			}
			break;
				
		case 3:
			creepWave.SetIndicatorIndex(CreepWave.MUTATOR_INDICATOR);
			creepWave.SetName("MUTATOR");
			
			for (int j = 0; j < 5; j++) {
				float waveInterval = 1.5f;
				if (j == 0) {
					waveInterval = 0;
				}
				Creep creep = new MutatorCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
				creepWave.AddCreep(creep, waveInterval);
			}
			break;

		case 4:
			creepWave.SetIndicatorIndex(CreepWave.WORM_INDICATOR);
			creepWave.SetName("WORM");
			
			for (int j = 0; j < 5; j++) {
				float waveInterval = 1.5f;
				if (j == 0) {
					waveInterval = 0;
				}
				Creep creep = new WormCreep(board, i, maxLifeMultiplier, powerBountyMultiplier);
				creepWave.AddCreep(creep, waveInterval);
			}
			break;

		case 0:
			// Boss types keep cycling: i=25 is virus again and i=40 is worm.
			int whichBoss = (i/5 - 1) % 4;
			
			creepWave.SetName("BOSS");
			
			Creep boss;
			int bounty = (int) (i*2 * powerBountyMultiplier); 
			switch (whichBoss) {
			default:
				break;
				
			case 0:
				creepWave.SetIndicatorIndex(CreepWave.VIRUS_INDICATOR);

				boss = new VirusCreep(board, i*2, maxLifeMultiplier, powerBountyMultiplier);
					
				boss.scale = boss.scale + 0.5f;
				boss.SetPowerBounty(bounty);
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
		creepWaveList.Add(creepWave);
		_creepWaveIndexList.Add(index);
		// make sure the deque doesn't contain too many creep waves
		if (creepWaveList.Count > 4) {
			creepWaveList.RemoveAt(0);
			_creepWaveIndexList.RemoveAt(0);
		}
		return creepWave;
	}
	
	/// <summary>
	/// This is a special creep wave sequence by tricking the parent level. An increasing index just returns
	/// a CreepWave containing the creep at index % 5 with custom max life and power bounty multipliers. They're
	/// all sent at 30 seconds.
	/// </summary>
	public override float GetInterval(int index) {
		// Every wave starts 30s after the previous one started, for any index.
		return 30f;
	}
	
	public override int GetCreepWaveCount() {
		return CreepWaveSequence.CREEP_WAVE_COUNT_INFINITE;
	}
	
	public override string GetCreepWaveCountString() {
		return CreepWaveSequence.CREEP_WAVE_COUNT_INFINITE_STRING;
	}
	
	public override void Save(Serializer serializer, string keyPrefix) {
		// The base class saves the cached waves. The index list is saved beside them so each pair
		// still lines up after Load.
		base.Save(serializer, keyPrefix);
		serializer.SaveIntList(keyPrefix, "cwil", _creepWaveIndexList);
	}
	
	public override void Load(Serializer serializer, string keyPrefix) {
		base.Load(serializer, keyPrefix);
		_creepWaveIndexList.Clear();
		serializer.LoadIntList(keyPrefix, "cwil", _creepWaveIndexList);
	}
}
