using UnityEngine;

/// <summary>
/// InfiniteLevel never finishes (so it appears in the level select menu as "INFINITY") and never fails.
/// 
/// <remarks>
/// This type of level is built in such a way that an infinite number of creep waves are sent.
/// </remarks>
/// </summary>
public abstract class InfiniteLevel : BaseLevel
{	
	protected InfiniteLevel() : base() 
	{  }
	
	protected static string PAR_TIME = "INFINITY";
	
	public override float GetParTime() {
		return NO_PAR_TIME;	
	}
	
	public override string GetParTimeString() {
		return PAR_TIME;
	}
	
	public override LevelProgressTracker GetLevelProgressTracker() {
		if (levelProgressTracker == null) {
			// The plain tracker bounds indices by a count that is -1 for endless sequences, so
			// this variant is used instead. It is created once and reused.
			levelProgressTracker = new InfiniteLevelProgressTracker(this);
		}
		
		return levelProgressTracker;
	}
	
	public override bool IsFinished() {
		return false;
	}
	
	public override bool IsInfinite() {
		return true;
	}
}
