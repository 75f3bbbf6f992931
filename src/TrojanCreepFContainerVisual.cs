/*
 * Gives the creep a body of one fixed frame. The frame is shown through a one-frame animator aimed
 * at the sprite, so the base UpdateAnimations can drive it like any other body.
 */
using Daldenix;
using UnityEngine;

public class TrojanCreepFContainerVisual : BaseCreepFContainerVisual
{
	protected static FSpriteAnimation BODY_ANIMATION = new FSpriteAnimation();

	static TrojanCreepFContainerVisual()
	{
		BODY_ANIMATION.AddFrame("creep2", 1.0f);
	}

	protected override void CreateBodySprite()
	{
		bodyAnimator = new OneFrameFSpriteAnimator(BODY_ANIMATION);
		bodySprite = new FSprite(bodyAnimator.GetCurrentFrame());
		bodySprite.shader = FShader.AdditiveColor;
		bodySprite.color = UnityEngine.Color.black;
		bodyAnimator.target = bodySprite;
	}
}
