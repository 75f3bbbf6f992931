using System.Collections.Generic;

/// <summary>
/// A list of frames, each an element name shown for a number of seconds. Many animators share one
/// animation, so it holds no playing state.
/// </summary>
public class FSpriteAnimation {
	protected List<string> elementNames = new List<string>();
	protected List<float> durations = new List<float>();
	protected float _totalDuration = 0;

	public void AddFrame(string elementName, float seconds) {
		elementNames.Add(elementName);
		durations.Add(seconds);
		_totalDuration += seconds;
	}

	public float totalDuration {
		get { return _totalDuration; }
	}

	public int frameCount {
		get { return elementNames.Count; }
	}

	public string GetFrameElementName(int index) {
		return elementNames[index];
	}

	public float GetFrameDuration(int index) {
		return durations[index];
	}

	/// <summary>
	/// The frame shown at the given time from the start; times at or past the end give the last
	/// frame.
	/// </summary>
	public int GetFrameIndexAtTime(float time) {
		float frameEnd = 0;
		for (int i = 0; i < durations.Count; i++) {
			frameEnd += durations[i];
			if (time < frameEnd)
				return i;
		}
		return durations.Count - 1;
	}
}
