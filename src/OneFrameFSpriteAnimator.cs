/// <summary>
/// Shows the first frame only; updating it changes nothing.
/// </summary>
public class OneFrameFSpriteAnimator : FSpriteAnimator {
	public OneFrameFSpriteAnimator(FSpriteAnimation animation) : base(animation) {
	}

	public override string GetCurrentFrame() {
		return _animation.GetFrameElementName(0);
	}

	public override void Update(float seconds) {
	}
}
