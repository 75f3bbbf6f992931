/// <summary>
/// Plays an FSpriteAnimation onto a target sprite. It loops forever, or with maxLoops plays that
/// many times and then holds the last frame.
/// </summary>
public class FSpriteAnimator {
	public FSprite target;

	protected FSpriteAnimation _animation;
	protected int _maxLoops;
	protected int loopCount;
	protected float _currentTime;

	public FSpriteAnimator(FSpriteAnimation animation) : this(animation, -1) {
	}

	public FSpriteAnimator(FSpriteAnimation animation, int maxLoops) {
		_animation = animation;
		_maxLoops = maxLoops;
		Rewind();
	}

	public FSpriteAnimation animation {
		get { return _animation; }
	}

	/// <summary>
	/// -1 loops forever.
	/// </summary>
	public int maxLoops {
		get { return _maxLoops; }
	}

	/// <summary>
	/// Time into the current loop; a finished animator stays at totalDuration.
	/// </summary>
	public float currentTime {
		get { return _currentTime; }
	}

	public bool IsFinished() {
		return _maxLoops != -1 && loopCount >= _maxLoops;
	}

	public virtual string GetCurrentFrame() {
		return _animation.GetFrameElementName(_animation.GetFrameIndexAtTime(_currentTime));
	}

	public virtual void Update(float seconds) {
		if (!IsFinished()) {
			_currentTime += seconds;
			// A long step can pass the end more than once; each pass counts as a loop.
			while (_currentTime >= _animation.totalDuration) {
				loopCount++;
				if (IsFinished()) {
					_currentTime = _animation.totalDuration;
					break;
				}
				_currentTime -= _animation.totalDuration;
			}
		}
		UpdateTarget();
	}

	public void Rewind() {
		loopCount = 0;
		_currentTime = 0;
		UpdateTarget();
	}

	public void SkipToEnd() {
		_currentTime = _animation.totalDuration;
		if (_maxLoops != -1)
			loopCount = _maxLoops;
		UpdateTarget();
	}

	/// <summary>
	/// Plays from the start for the given time, so a play-once animator given a time past its end
	/// holds the last frame and a looping one wraps round.
	/// </summary>
	public void SkipToTime(float time) {
		loopCount = 0;
		_currentTime = 0;
		Update(time);
	}

	protected void UpdateTarget() {
		if (target != null)
			target.SetElementByName(GetCurrentFrame());
	}
}
