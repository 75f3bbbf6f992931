using System.Collections.Generic;

/// <summary>
/// The tiles of a found path in walking order: step 0 is the start tile and the last step the
/// target. A path is never changed once found, so an entrance and all its creeps share one.
/// </summary>
public class PathFinderPath {
	private List<Step> steps = new List<Step>();
	
	public int getLength() {
		return steps.Count;
	}
	
	public Step getStep(int index) {
		return steps[index];
	}
	
	public void prependStep(int x, int y) {
		steps.Insert(0, new Step(x, y));
	}
}
