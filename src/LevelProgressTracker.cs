using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LevelProgressTracker tracks the progress that a level had made in sending creep waves.
/// </summary>
public class LevelProgressTracker : Serializable
{
	/// <summary>
	/// The parent to this progress tracker.
	/// </summary>
	public Level parent {
		get {
			return _parent;
		}
		// Hands the level to each active wave, which gives its board to that wave's creeps. Only
		// active waves are updated. The level is not saved, so set this after Load and before
		// Update.
		set {
			_parent = value;
			for (int i = 0; i < activeCreepWaveList.Count; i++) {
				activeCreepWaveList[i].parent = value;
			}
		}
	}
	
	/// <summary>
	/// The parent level of this level tracker. Can't simply save a reference to the Level; otherwise circular reference if we attempt to
	/// serialize both. Use serial UID's instead to reload cross-references.
	/// </summary>
	protected Level _parent;
	
	/// <summary>
	/// All of the creep waves that are running presently.
	/// </summary>
	protected List<CreepWave> activeCreepWaveList = new List<CreepWave>();
	
	/// <summary>
	/// The index of the next creep wave to start.
	/// </summary>
	protected int nextCreepWaveIndex;
	
	/// <summary>
	/// Elapsed time since last creep wave started.
	/// </summary>
	protected float intervalProgress;
	
	protected int _serialUID;
	
	public LevelProgressTracker() : base() {
	}
	
	public LevelProgressTracker(Level parent) : base() {
		_parent = parent;
	}
	
	/// <summary>
	/// Updates this instance.
	/// </summary>
	/// <returns>
	/// The number of creeps that were added to the specified list.
	/// </returns>
	/// <param name='seconds'>
	/// Number of seconds since last update to use as a progress increment.
	/// </param>
	/// <param name='creepList'>
	/// Add the creeps to send to this list.
	/// </param>
	public virtual int Update(float seconds, List<Creep> creepList) {
		int creepsSent = 0;
		if (!IsFinished()) {
			CreepWave nextCreepWave = null;
			// The index is bounded before the sequence is asked for a wave. With an infinite count
			// of -1 this check never passes, so no wave ever starts.
			if (nextCreepWaveIndex < _parent.GetCreepWaveSequence().GetCreepWaveCount()) {
				nextCreepWave = _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex);
			}
			if (nextCreepWave != null) {
				// if we still have creep waves that haven't started
				intervalProgress += seconds;
				// The wait counts from the previous wave's start, so waves overlap while earlier
				// ones are still sending. Wave 0 starts only after its full interval.
				if (intervalProgress >= _parent.GetCreepWaveSequence().GetInterval(nextCreepWaveIndex)) {
					// start the next creep wave
					activeCreepWaveList.Add(nextCreepWave);
					intervalProgress = 0;
					nextCreepWaveIndex++;
				}
			}
			
			// A wave started above is updated in the same call with the same seconds, so its first
			// creep, with interval 0, is sent at once. Removing at i and then stepping back avoids
			// skipping the next entry.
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
		}
		
		return creepsSent;
	}
	
	/// <summary>
	/// Send the next creep wave early.
	/// </summary>
	public virtual void SendNextWaveEarly() {
		if (!IsFinished()) {
			CreepWave nextCreepWave = null;
			if (nextCreepWaveIndex < _parent.GetCreepWaveSequence().GetCreepWaveCount()) {
				nextCreepWave = _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex);
			}
			if (nextCreepWave != null) {
				// if we still have creep waves that haven't started - overwrite spacing interval
				activeCreepWaveList.Add(nextCreepWave);
				// The wave starts now and the gap resets, so the following wave waits its full
				// interval from this moment.
				intervalProgress = 0;
				nextCreepWaveIndex++;
			}
		}
	}
	
	/// <summary>
	/// Determines whether this LevelProgressTracker is finished.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is finished; otherwise, <c>false</c>.
	/// </returns>
	public virtual bool IsFinished() {
		// This needs every wave started and none still sending, so it turns true only after the
		// last creep of the last wave has gone out.
		if (nextCreepWaveIndex == _parent.GetCreepWaveSequence().GetCreepWaveCount() && activeCreepWaveList.Count == 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Gets the past creep wave.
	/// </summary>
	/// <returns>
	/// The past creep wave, two waves ago. Null if we're on the first or second wave.
	/// </returns>
	public CreepWave GetPastCreepWave() {
		// Example: with nextCreepWaveIndex at 5, this returns wave index 3, and
		// GetPreviousCreepWave returns index 4.
		if (nextCreepWaveIndex > 1) {
			return _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex - 2);
		}
		return null;
	}
	
	/// <summary>
	/// Gets the previous creep wave.
	/// </summary>
	/// <returns>
	/// The previous creep wave, that was last sent. Null if we haven't sent any creeps yet.
	/// </returns>
	public CreepWave GetPreviousCreepWave() {
		if (nextCreepWaveIndex > 0) {
			return _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex - 1);
		}
		return null;
	}
	
	public virtual CreepWave GetNextCreepWave() {
		if (nextCreepWaveIndex < _parent.GetCreepWaveSequence().GetCreepWaveCount()) {
			return _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex);
		}
		return null;
	}
	
	public virtual CreepWave GetFutureCreepWave() {
		// At least two waves must be left to start; while only one is left this returns null.
		if (nextCreepWaveIndex < _parent.GetCreepWaveSequence().GetCreepWaveCount() - 1) {
			return _parent.GetCreepWaveSequence().GetCreepWave(nextCreepWaveIndex + 1);
		}
		return null;
	}
	
	public virtual float GetProportionElapsedUntilNextWave() {
		if (nextCreepWaveIndex < _parent.GetCreepWaveSequence().GetCreepWaveCount()) {
			// Example: 12s into a 30s gap gives 0.4. Once every wave has started this returns 0.
			return intervalProgress/_parent.GetCreepWaveSequence().GetInterval(nextCreepWaveIndex);
		}
		return 0;
	}
	
	// for mini-map view
	public int GetNextCreepWaveIndex() {
		return nextCreepWaveIndex;
	}
	
	public int serialUID {
		get {
			return _serialUID;
		}
		set {
			_serialUID = value;
		}
	}
	
	public virtual void Save(Serializer serializer, string keyPrefix) {
		serializer.SaveInt(keyPrefix, "ncwi", nextCreepWaveIndex);
		serializer.SaveFloat(keyPrefix, "ip", intervalProgress);
		serializer.SaveSerializableList(keyPrefix, "acwL", activeCreepWaveList);
	}
	
	public virtual void Load(Serializer serializer, string keyPrefix) {
		// These keys must match Save. _parent is not restored here.
		nextCreepWaveIndex = serializer.LoadInt(keyPrefix, "ncwi");
		intervalProgress = serializer.LoadFloat(keyPrefix, "ip");
		serializer.LoadSerializableList(keyPrefix, "acwL", activeCreepWaveList);
	}
}
