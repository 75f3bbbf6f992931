/*
 * Makes a creep's body close and open on timers. The visual stays open for unturtleInterval
 * seconds, then plays the closing frames and stays turtled for turtleInterval seconds, then plays
 * the same frames in reverse. Both animators drive the single body sprite. isTurtled is read by
 * the owning creep to change its stats, and the two intervals are written by that creep before
 * each update.
 */
using Daldenix;
using UnityEngine;

public class WormCreepFContainerVisual : BaseCreepFContainerVisual
{
	protected static FSpriteAnimation WORM_TURTLE_ANIMATION = new FSpriteAnimation();
	protected static FSpriteAnimation WORM_UNTURTLE_ANIMATION = new FSpriteAnimation();

	protected FSpriteAnimator turtleAnimator;
	protected FSpriteAnimator unturtleAnimator;

	public bool isTurtled = false;
	protected float _elapsed = 0;
	public float turtleInterval;
	public float unturtleInterval;

	static WormCreepFContainerVisual()
	{
		WORM_TURTLE_ANIMATION.AddFrame("creep4_1", 0.1f);
		WORM_TURTLE_ANIMATION.AddFrame("creep4_2", 0.1f);
		WORM_TURTLE_ANIMATION.AddFrame("creep4_3", 0.1f);
		WORM_TURTLE_ANIMATION.AddFrame("creep4_4", 0.1f);
		WORM_TURTLE_ANIMATION.AddFrame("creep4_5", 0.1f);
		WORM_TURTLE_ANIMATION.AddFrame("creep4_6", 0.1f);
		WORM_TURTLE_ANIMATION.AddFrame("creep4_7", 0.1f);

		WORM_UNTURTLE_ANIMATION.AddFrame("creep4_7", 0.1f);
		WORM_UNTURTLE_ANIMATION.AddFrame("creep4_6", 0.1f);
		WORM_UNTURTLE_ANIMATION.AddFrame("creep4_5", 0.1f);
		WORM_UNTURTLE_ANIMATION.AddFrame("creep4_4", 0.1f);
		WORM_UNTURTLE_ANIMATION.AddFrame("creep4_3", 0.1f);
		WORM_UNTURTLE_ANIMATION.AddFrame("creep4_2", 0.1f);
		WORM_UNTURTLE_ANIMATION.AddFrame("creep4_1", 0.1f);
	}

	protected override void CreateBodySprite()
	{
		turtleAnimator = new FSpriteAnimator(WORM_TURTLE_ANIMATION, 1);
		unturtleAnimator = new FSpriteAnimator(WORM_UNTURTLE_ANIMATION, 1);
		isTurtled = false;
		_elapsed = 0;
		bodyAnimator = unturtleAnimator;
		// The visual starts open, showing the last frame of the opening animation instead of
		// playing it.
		bodyAnimator.SkipToEnd();

		bodySprite = new FSprite(bodyAnimator.GetCurrentFrame());
		bodySprite.shader = FShader.AdditiveColor;
		bodySprite.color = UnityEngine.Color.black;
		turtleAnimator.target = bodySprite;
		unturtleAnimator.target = bodySprite;
	}

	/// <summary>
	/// The timer counts time spent in the current state and resets to 0 on each switch, dropping
	/// any overshoot. A switch happens at most once per call. The face animator must already exist.
	/// </summary>
	public override void UpdateAnimations(float seconds)
	{
		faceAnimator.Update(seconds);

		_elapsed += seconds;
		if (isTurtled && _elapsed > turtleInterval)
		{
			_elapsed = 0;
			isTurtled = false;
			bodyAnimator = unturtleAnimator;
			bodyAnimator.Rewind();
		}
		else if (!isTurtled && _elapsed > unturtleInterval)
		{
			_elapsed = 0;
			isTurtled = true;
			bodyAnimator = turtleAnimator;
			bodyAnimator.Rewind();
		}

		// Runs after any switch, so the newly rewound animation gets this frame's time.
		bodyAnimator.Update(seconds);
	}
}
