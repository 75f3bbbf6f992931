/// <summary>
/// Loops forever, but when a frame's time is up the next frame is picked at random, so animators
/// sharing an animation flicker independently.
/// </summary>
public class RandomNextFrameFSpriteAnimator : FSpriteAnimator {
	protected int frameIndex = 0;
	protected float frameElapsed = 0;

	public RandomNextFrameFSpriteAnimator(FSpriteAnimation animation) : base(animation) {
	}

	public override string GetCurrentFrame() {
		return _animation.GetFrameElementName(frameIndex);
	}

	public override void Update(float seconds) {
		frameElapsed += seconds;
		while (frameElapsed >= _animation.GetFrameDuration(frameIndex)) {
			frameElapsed -= _animation.GetFrameDuration(frameIndex);
			frameIndex = UnityEngine.Random.Range(0, _animation.frameCount);
		}
		UpdateTarget();
	}
}
