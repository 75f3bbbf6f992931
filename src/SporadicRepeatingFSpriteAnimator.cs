/// <summary>
/// Plays the animation once, holds the last frame for a random pause between minPause and
/// maxPause seconds, then plays it again.
/// </summary>
public class SporadicRepeatingFSpriteAnimator : FSpriteAnimator {
	protected float minPause;
	protected float maxPause;
	protected float pause;
	protected float pauseElapsed = 0;

	public SporadicRepeatingFSpriteAnimator(FSpriteAnimation animation, float minPause, float maxPause) : base(animation, 1) {
		this.minPause = minPause;
		this.maxPause = maxPause;
		pause = UnityEngine.Random.Range(minPause, maxPause);
	}

	public override void Update(float seconds) {
		if (IsFinished()) {
			pauseElapsed += seconds;
			if (pauseElapsed < pause)
				return;
			// The time left over from the pause starts the next play.
			seconds = pauseElapsed - pause;
			pauseElapsed = 0;
			pause = UnityEngine.Random.Range(minPause, maxPause);
			Rewind();
		}
		base.Update(seconds);
	}
}
