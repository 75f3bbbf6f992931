using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CreepWaveSequence contains a predefined list of CreepWaves that should be sent to the next level.
/// CreepWaves are numbered and should proceed in order. CreepWaveSequences should be hardcoded into the
/// levels that are distributed in the game.
/// </summary>
public class CreepWaveSequence : Serializable
{
	/// <summary>
	/// GetCreepWaveCount returns this for endless sequences. An index starting at 0 is never below
	/// -1, so count-bounded checks in LevelProgressTracker find no next wave.
	/// </summary>
	public static int CREEP_WAVE_COUNT_INFINITE = -1;
	public static string CREEP_WAVE_COUNT_INFINITE_STRING = "INF.";
	
	/// <summary>
	/// An ordered list of all of the creep waves to send.
	/// </summary>
	protected List<CreepWave> creepWaveList;
	
	/// <summary>
	/// The time period between when a previous creep wave in the list is finished to when the next
	/// creep wave in the list should start.
	/// </summary>
	protected List<float> intervalList;
	
	/// <summary>
	/// Number of waves in the sequence; saved as int!
	/// </summary>
	protected int creepWaveCount;
	
	/// <summary>
	/// Wave count, saved as string. Since the wave count could be infinite, provide this.
	/// Generated in AddCreepWave and loaded from Load.
	/// </summary>
	protected string creepWaveCountString;
	
	protected int _serialUID;
	
	public CreepWaveSequence() {
		creepWaveList = new List<CreepWave>();
		intervalList = new List<float>();
	}
	
	/// <summary>
	/// Adds a new CreepWave to the sequence having the specified index.
	/// </summary>
	public virtual void AddCreepWave(CreepWave creepWave, float interval) {
		creepWaveList.Add(creepWave);
		// intervalList[k] is the wait before wave k starts. The trackers count it from when the
		// previous wave started, not from when it finished sending. Wave 0 waits its full interval
		// after the level begins.
		intervalList.Add(interval);
		// The count and its string are recomputed on every add, so they always match the list.
		creepWaveCount = creepWaveList.Count;
		creepWaveCountString = creepWaveCount.ToString();
	}
	
	/// <summary>
	/// Gets the creep wave at the specified index.
	/// Typically, a subclass of CreepWaveSequence would override this, otherwise an exception is thrown when index out of range.
	/// </summary>
	/// <returns>
	/// The <see cref="CreepWave"/> at the specified sequence index.
	/// </returns>
	public virtual CreepWave GetCreepWave(int index) {
		// An index out of range throws ArgumentOutOfRangeException, so callers bound it by
		// GetCreepWaveCount.
		return creepWaveList[index];
	}
	
	/// <summary>
	/// Gets the interval value at the specified index.
	/// Typically, a subclass of CreepWaveSequence would override this, otherwise an exception is thrown when index out of range.
	/// </summary>
	public virtual float GetInterval(int index) {
		return intervalList[index];
	}
	
	/// <summary>
	/// Get the creep wave count. Some subclasses will override this to return CreepWaveSequence.CREEP_WAVE_COUNT_INFINITE.
	/// </summary>
	public virtual int GetCreepWaveCount() {
		return creepWaveCount;
	}
	
	/// <summary>
	/// Get the count as a string value. Some subclasses will override this to return CreepWaveSequence.CREEP_WAVE_COUNT_INFINITE_STRING.
	/// </summary>
	public virtual string GetCreepWaveCountString() {
		return creepWaveCountString;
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
		serializer.SaveSerializableList(keyPrefix, "cwl", creepWaveList);
		serializer.SaveFloatList(keyPrefix, "il", intervalList);
		// The count is saved as-is rather than rebuilt from the list on Load.
		serializer.SaveInt(keyPrefix, "cwc", creepWaveCount);
		serializer.SaveString(keyPrefix, "cwcs", creepWaveCountString);
	}
	
	public virtual void Load(Serializer serializer, string keyPrefix) {
		creepWaveList.Clear();
		serializer.LoadSerializableList(keyPrefix, "cwl", creepWaveList);
		intervalList.Clear();
		serializer.LoadFloatList(keyPrefix, "il", intervalList);
		creepWaveCount = serializer.LoadInt(keyPrefix, "cwc");
		creepWaveCountString = serializer.LoadString(keyPrefix, "cwcs");
	}
}
