using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BaseLevel is the NORMAL level: the two entrance board, the default creep wave sequence at
/// normal life and bounty, and two rechargers. The other levels derive from it and override what
/// they change.
/// </summary>
public class BaseLevel : Level
{
	/// <summary>
	/// Returned by GetAvailableTowerCount for a tower the level does not limit.
	/// </summary>
	public static int INFINITE_AVAILABLE = -1;
	
	/// <summary>
	/// Returned by GetParTime for a level that has no par time.
	/// </summary>
	public static float NO_PAR_TIME = -1f;
	
	protected string name;
	
	protected Board board;
	
	/// <summary>
	/// The creep wave sequence, built on the first call to GetCreepWaveSequence.
	/// </summary>
	protected CreepWaveSequence creepWaveSequence;
	
	protected LevelProgressTracker levelProgressTracker;
	
	/// <summary>
	/// Creeps the tracker sends during one Update; they are released onto the board the same Update.
	/// </summary>
	protected List<Creep> sentCreepList = new List<Creep>();
	
	/// <summary>
	/// Cleared and refilled by every Update.
	/// </summary>
	protected BoardStepResult boardStepResult = new BoardStepResult();
	
	protected int _serialUID;
	
	public BaseLevel() {
		name = Levels.NORMAL_LEVEL_NAME;
		
		// create map entrances and exit
		board = new TwoEntranceBoard();
	}
	
	public virtual string GetName() {
		return name;
	}
	
	public virtual Board GetBoard() {
		return board;
	}
	
	/// <summary>
	/// Called once when a new game on this level begins, not after a saved game is restored.
	/// </summary>
	public virtual void Start() {
	}
	
	public virtual BoardStepResult Update(float seconds) {
		sentCreepList.Clear();
		GetLevelProgressTracker().Update(seconds, sentCreepList);
		for (int i = 0; i < sentCreepList.Count; i++) {
			board.ReleaseCreep(sentCreepList[i]);
		}
		
		boardStepResult.Clear();
		board.Update(seconds, boardStepResult);
		return boardStepResult;
	}
	
	public virtual int GetStartingCash() {
		return 50;
	}
	
	public virtual CreepWaveSequence GetCreepWaveSequence() {
		if (creepWaveSequence == null) {
			creepWaveSequence = new DefaultCreepWaveSequence(board, 1f, 1f);
		}
		return creepWaveSequence;
	}
	
	public virtual int GetAvailableTowerCount(string towerName) {
		if (RechargerTower.NAME.Equals(towerName)) {
			return 2;
		}
		return INFINITE_AVAILABLE;
	}
	
	/// <summary>
	/// The par time is the time the sequence takes to start all of its waves, so only a player who
	/// sends waves early finishes under par.
	/// </summary>
	public virtual float GetParTime() {
		float parTime = 0;
		CreepWaveSequence creepWaveSequence = GetCreepWaveSequence();
		for (int i = 0; i < creepWaveSequence.GetCreepWaveCount(); i++) {
			parTime += creepWaveSequence.GetInterval(i);
		}
		return parTime;
	}
	
	/// <summary>
	/// Gets the par time as mm:ss.
	/// </summary>
	public virtual string GetParTimeString() {
		int parTime = (int) GetParTime();
		return (parTime / 60).ToString("00") + ":" + (parTime % 60).ToString("00");
	}
	
	public virtual LevelProgressTracker GetLevelProgressTracker() {
		if (levelProgressTracker == null) {
			levelProgressTracker = new LevelProgressTracker(this);
		}
		return levelProgressTracker;
	}
	
	/// <summary>
	/// The level is finished once every wave has been sent and no creep is left on the board.
	/// </summary>
	public virtual bool IsFinished() {
		return GetLevelProgressTracker().IsFinished() && board.GetCreepCount() == 0;
	}
	
	public virtual bool IsInfinite() {
		return false;
	}
	
	public int serialUID {
		get {
			return _serialUID;
		}
		set {
			_serialUID = value;
		}
	}
	
	/// <summary>
	/// The board is made by the constructor, so it is saved and loaded in place under its own
	/// prefix. The tracker does not save its level, so Load sets it again.
	/// </summary>
	public virtual void Save(Serializer serializer, string keyPrefix) {
		board.Save(serializer, keyPrefix + "b");
		serializer.SaveSerializableItem(keyPrefix, "fw", GetCreepWaveSequence());
		serializer.SaveSerializableItem(keyPrefix, "lpt", GetLevelProgressTracker());
	}
	
	public virtual void Load(Serializer serializer, string keyPrefix) {
		board.Load(serializer, keyPrefix + "b");
		creepWaveSequence = (CreepWaveSequence)serializer.LoadSerializableItem(keyPrefix, "fw");
		levelProgressTracker = (LevelProgressTracker)serializer.LoadSerializableItem(keyPrefix, "lpt");
		levelProgressTracker.parent = this;
	}
}
