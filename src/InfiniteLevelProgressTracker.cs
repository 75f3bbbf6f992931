using System.Collections.Generic;

/// <summary>
/// Level progress tracker for levels that keep going until the game is over (last stand).
/// <remarks>
/// Compare to LevelProgressTracker, which contains logic to make sure a level is finished.
/// Since an infinite level never finishes, we subclass LevelProgressTracker and omit
/// the logic to see if the level is done. If we didn't do this, we would go through all of the creeps in the
/// CreepWaveSequence and then start failing when we tried to get the next creep in the sequence which
/// didn't exist yet.
/// </remarks>
/// </summary>
public class InfiniteLevelProgressTracker : LevelProgressTracker 
{
	public InfiniteLevelProgressTracker() : base() {  }
	
	public InfiniteLevelProgressTracker(Level parent) : base(parent) {  }
		
	public override int Update(float seconds, List<Creep> creepList) {
		int creepsSent = 0;
		
		// There is no count check, so the sequence must supply a wave for any index, as
		// LastStandCreepWaveSequence does. A finite sequence throws once the index passes its end.
		CreepWave nextCreepWave = _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex);
		if (nextCreepWave != null) {
			intervalProgress += seconds;
			if (intervalProgress >= _parent.GetCreepWaveSequence().GetInterval(nextCreepWaveIndex)) {
				activeCreepWaveList.Add(nextCreepWave);
				intervalProgress = 0;
				nextCreepWaveIndex++;
			}
		}
			
		// A wave started above is updated in the same call. Removing at i and then stepping back
		// keeps the next entry from being skipped.
		for (int i = 0; i < activeCreepWaveList.Count; i++) {
			CreepWave wave = activeCreepWaveList[i];
			Creep result = wave.Update(seconds);
			if (result != null) {
				creepList.Add(result);
				creepsSent++;
			}
			if (wave.IsFinished()) {
				// this wave is fully sent; stop watching it
				activeCreepWaveList.RemoveAt(i);
				i--;
			}
		}
		
		return creepsSent;
	}
	
	public override void SendNextWaveEarly() {
		CreepWave wave = _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex);
		if (wave != null) {
			activeCreepWaveList.Add(wave);
			intervalProgress = 0;
			nextCreepWaveIndex++;
		}
	}
	
	public override bool IsFinished() {
		return false;
	}
	
	public override float GetProportionElapsedUntilNextWave() {
		// Example: 15s into a 30s gap returns 0.5.
		return intervalProgress/_parent.GetCreepWaveSequence().GetInterval(nextCreepWaveIndex);
	}
	
	public override CreepWave GetNextCreepWave() {
		return _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex);
	}
	
	public override CreepWave GetFutureCreepWave() {
		// This asks for one index ahead. With the LastStand cache, that wave is generated now and
		// the same instance is returned when it becomes next.
		return _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex + 1);
	}
}
