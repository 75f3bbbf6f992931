using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CreepWave contains a sequence of Creeps that get sent towards the player's base. Each wave
/// starts with the first creep and proceeds until all of the creeps in the wave have been sent.
/// </summary>
public class CreepWave : Serializable
{
		
	/// <summary>
	/// An array of the names of the indicator elements in the level_play.psd file.
	/// </summary>
	private static string[] INDICATOR_ELEMENT_NAMES = new string[] { "creep1_indicator", "creep2_indicator", "creep5_indicator", "creep4_indicator" };
	
	/// <summary>
	/// Contains the constants indicating the creep icons to display next to a creep wave indicator.
	/// </summary>
	public static int VIRUS_INDICATOR = 0;
	public static int TROJAN_INDICATOR = 1;
	public static int MUTATOR_INDICATOR = 2;
	public static int WORM_INDICATOR = 3;
	
	/// <summary>
	/// Parent level of this creep wave; used to set the parent board of all creeps in the wave.
	/// </summary>
	public Level parent {
		// Set-only. It gives the level's board to every creep already in the wave, but creeps
		// added later are not updated. value must not be null.
		set {
			for (int i = 0; i < creepList.Count; i++) {
				creepList[i].parent = value.GetBoard();
			}
		} 
	}
	
	/// <summary>
	/// All of the creeps that are sent.
	/// </summary>
	protected List<Creep> creepList;
	
	/// <summary>
	/// The time period between each creep in the wave (the first will always be sent after 0 seconds).
	/// </summary>
	protected List<float> intervalList;
	
	/// <summary>
	/// The index of the next creep to send.
	/// </summary>
	protected int nextCreepIndex;
	
	/// <summary>
	/// Elapsed time since last creep was sent.
	/// </summary>
	protected float intervalProgress;
	
	/// <summary>
	/// The index of the indicator to display next to this creep wave.
	/// This determines which creep icon to display.
	/// </summary>
	protected int indicatorIndex;
	
	/// <summary>
	/// Description of this creep wave; will show up in the creep wave indicator when this creep wave is
	/// coming up next.
	/// </summary>
	protected string name;
	
	protected int _serialUID;
	
	/// <summary>
	/// Creates a new CreepWave.
	/// </summary>
	public CreepWave() {
		creepList = new List<Creep>();
		intervalList = new List<float>();
	}
	
	/// <summary>
	/// Adds the specified Creep to the end of the list of Creeps to be sent.
	/// </summary>
	/// <param name='creep'>
	/// The creep to add.
	/// </param>
	/// <param name='interval'>
	/// The time in seconds that should be allowed to pass before sending the next creep in the wave
	/// (or finishing the wave if the given creep is the last in the wave).
	/// </param>
	public void AddCreep(Creep creep, float interval) {
		// The two lists stay parallel. As Update reads them, intervalList[k] is the wait before
		// creepList[k] is sent, so a first creep with interval 0 goes out on the wave's first
		// Update.
		creepList.Add(creep);
		intervalList.Add(interval);
	}
	
	/// <summary>
	/// Updates the CreepWave with the specified time increment.
	/// </summary>
	/// <returns>
	/// The <see cref="Creep"/> that should be sent to the board this time period, or null if no creep should be sent.
	/// </returns>
	/// <param name='seconds'>
	/// Seconds.
	/// </param>
	public Creep Update(float seconds) {
		Creep result = null;
		
		// Without this guard, intervalList[nextCreepIndex] would be read past the end once every
		// creep has gone out.
		if (!IsFinished()) {
			intervalProgress += seconds;
			if (intervalProgress >= intervalList[nextCreepIndex]) {
				// next creep is being sent
				result = creepList[nextCreepIndex];
				// At most one creep is sent per call, and time beyond the interval is dropped
				// here. Example: an interval of 1.5 with 1.0s steps sends at 2.0s and then at
				// 4.0s.
				intervalProgress = 0;
				nextCreepIndex++;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Gets whether all of the creeps in the wave have been sent back in Update(float seconds).
	/// </summary>
	/// <returns>
	/// boolean true if the wave is finished, false otherwise.
	/// </returns>
	public bool IsFinished() {
		// An empty wave counts as finished from the start and never sends anything.
		return nextCreepIndex == creepList.Count;
	}
	
	/// <summary>
	/// Resets this creep wave's progress so that it can be restarted.
	/// </summary>
	public void Rewind() {
		// Only progress is reset. The same creep instances are kept and would be sent again.
		nextCreepIndex = 0;
		intervalProgress = 0;
	}
	
	/// <summary>
	/// Gets the index of the creep wave indicator to display next to this creep wave.
	/// Indicator index determines the icon that is displayed.
	/// </summary>
	public int GetIndicatorIndex() {
		return indicatorIndex;
	}
	
	/// <summary>
	/// Sets the index of the creep wave indicator to display next to this creep wave.
	/// Indicator index determines the icon that is displayed.
	/// </summary>
	public void SetIndicatorIndex(int index) {
		indicatorIndex = index;
	}
	
	/// <summary>
	/// Returns the name of the UI element to display to show what type of creep wave this is.
	/// </summary>
	public string GetIndicatorElementName() {
		// indicatorIndex must be 0 to 3, the positions in INDICATOR_ELEMENT_NAMES, and the
		// *_INDICATOR constants are exactly those positions. Any other value throws
		// IndexOutOfRangeException here.
		return INDICATOR_ELEMENT_NAMES[indicatorIndex];
	}
	
	/// <summary>
	/// Gets the description for this creep wave; will show up in the creep wave indicator when this creep wave is
	/// coming up next.
	/// </summary>
	public string GetName() {
		return name;
	}
	
	/// <summary>
	/// Sets the description for this creep wave; will show up in the creep wave indicator when this creep wave is
	/// coming up next.
	/// </summary>
	public void SetName(string name) {
		this.name = name;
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
		// These keys form the save format and must match Load. Renaming one means a field can no
		// longer be read from existing saves.
		serializer.SaveSerializableList(keyPrefix, "cwl", creepList);
		serializer.SaveFloatList(keyPrefix, "il", intervalList);
		serializer.SaveInt(keyPrefix, "nci", nextCreepIndex);
		serializer.SaveFloat(keyPrefix, "ip", intervalProgress);
		serializer.SaveInt(keyPrefix, "ii", indicatorIndex);
		serializer.SaveString(keyPrefix, "n", name);
	}
	
	public virtual void Load(Serializer serializer, string keyPrefix) {
		// Each list is emptied before loading so that no entries from earlier state mix with the
		// loaded ones.
		creepList.Clear();
		serializer.LoadSerializableList(keyPrefix, "cwl", creepList);
		intervalList.Clear();
		serializer.LoadFloatList(keyPrefix, "il", intervalList);
		nextCreepIndex = serializer.LoadInt(keyPrefix, "nci");
		intervalProgress = serializer.LoadFloat(keyPrefix, "ip");
		indicatorIndex = serializer.LoadInt(keyPrefix, "ii");
		name = serializer.LoadString(keyPrefix, "n");
	}
}
