/*
 * Gives a creep a body that keeps changing between three random mutations. Each mutation plays
 * forward from the base frame, holds, then plays in reverse back to the base frame before the next
 * one is picked. Six animators, one forward and one reverse per mutation, all drive the single
 * body sprite, so switching animators only changes which one updates it. The elapsed, mutating and
 * currentMutation fields carry this cycle from frame to frame in UpdateAnimations.
 */
using Daldenix;
using System;
using UnityEngine;

public class MutatorCreepFContainerVisual : BaseCreepFContainerVisual
{
	protected static float MUTATE_ANIMATION_LENGTH = 0.65f;
	/// <summary>
	/// Sums the reverse frames: 3 × 0.1 + 0.05 = 0.35 s. The reverse therefore starts that long
	/// before the 2 s interval ends and finishes as the interval ends.
	/// </summary>
	protected static float UNMUTATE_ANIMATION_LENGTH = 0.35f;
	protected static FSpriteAnimation[] MUTATE_ANIMATIONS = new FSpriteAnimation[3];

	protected static FSpriteAnimation[] UNMUTATE_ANIMATIONS = new FSpriteAnimation[3];

	protected bool mutating = false;
	/// <summary>
	/// Starts at 0, so the first pick tries to avoid mutation 0.
	/// </summary>
	protected int currentMutation = 0;
	protected float elapsed = 0;

	/// <summary>
	/// These initializers read MUTATE_ANIMATIONS. The static constructor fills it before any
	/// instance is created, so the entries are never null here.
	/// </summary>
	protected FSpriteAnimator[] mutateAnimators = new FSpriteAnimator[]
	{
		new FSpriteAnimator(MUTATE_ANIMATIONS[0], 1),
		new FSpriteAnimator(MUTATE_ANIMATIONS[1], 1),
		new FSpriteAnimator(MUTATE_ANIMATIONS[2], 1)
	};

	protected FSpriteAnimator[] unmutateAnimators = new FSpriteAnimator[]
	{
		new FSpriteAnimator(UNMUTATE_ANIMATIONS[0], 1),
		new FSpriteAnimator(UNMUTATE_ANIMATIONS[1], 1),
		new FSpriteAnimator(UNMUTATE_ANIMATIONS[2], 1)
	};

	protected float mutateInterval = 2.0f;

	static MutatorCreepFContainerVisual()
	{
		MUTATE_ANIMATIONS[0] = new FSpriteAnimation();
		MUTATE_ANIMATIONS[0].AddFrame("creep5", 0.05f);
		MUTATE_ANIMATIONS[0].AddFrame("creep5_1_1", 0.1f);
		MUTATE_ANIMATIONS[0].AddFrame("creep5_1_2", 0.1f);
		MUTATE_ANIMATIONS[0].AddFrame("creep5_1_3", 0.1f);

		MUTATE_ANIMATIONS[1] = new FSpriteAnimation();
		MUTATE_ANIMATIONS[1].AddFrame("creep5", 0.05f);
		MUTATE_ANIMATIONS[1].AddFrame("creep5_2_1", 0.1f);
		MUTATE_ANIMATIONS[1].AddFrame("creep5_2_2", 0.1f);
		MUTATE_ANIMATIONS[1].AddFrame("creep5_2_3", 0.1f);

		MUTATE_ANIMATIONS[2] = new FSpriteAnimation();
		MUTATE_ANIMATIONS[2].AddFrame("creep5", 0.05f);
		MUTATE_ANIMATIONS[2].AddFrame("creep5_3_1", 0.1f);
		MUTATE_ANIMATIONS[2].AddFrame("creep5_3_2", 0.1f);
		MUTATE_ANIMATIONS[2].AddFrame("creep5_3_3", 0.1f);

		UNMUTATE_ANIMATIONS[0] = new FSpriteAnimation();
		UNMUTATE_ANIMATIONS[0].AddFrame("creep5_1_3", 0.1f);
		UNMUTATE_ANIMATIONS[0].AddFrame("creep5_1_2", 0.1f);
		UNMUTATE_ANIMATIONS[0].AddFrame("creep5_1_1", 0.1f);
		UNMUTATE_ANIMATIONS[0].AddFrame("creep5", 0.05f);

		UNMUTATE_ANIMATIONS[1] = new FSpriteAnimation();
		UNMUTATE_ANIMATIONS[1].AddFrame("creep5_2_3", 0.1f);
		UNMUTATE_ANIMATIONS[1].AddFrame("creep5_2_2", 0.1f);
		UNMUTATE_ANIMATIONS[1].AddFrame("creep5_2_1", 0.1f);
		UNMUTATE_ANIMATIONS[1].AddFrame("creep5", 0.05f);

		UNMUTATE_ANIMATIONS[2] = new FSpriteAnimation();
		UNMUTATE_ANIMATIONS[2].AddFrame("creep5_3_3", 0.1f);
		UNMUTATE_ANIMATIONS[2].AddFrame("creep5_3_2", 0.1f);
		UNMUTATE_ANIMATIONS[2].AddFrame("creep5_3_1", 0.1f);
		UNMUTATE_ANIMATIONS[2].AddFrame("creep5", 0.05f);
	}

	protected override void CreateBodySprite()
	{
		// The visual starts partway into a cycle, in the forward phase, with the timer at zero.
		mutating = true;
		elapsed = 0;

		PickRandomMutation();
		bodyAnimator = mutateAnimators[currentMutation];
		bodyAnimator.Rewind();

		bodySprite = new FSprite(bodyAnimator.GetCurrentFrame());
		bodySprite.shader = FShader.AdditiveColor;
		bodySprite.color = UnityEngine.Color.black;

		// All six animators share the one sprite, so a later switch of bodyAnimator needs no
		// re-targeting.
		for (int i = 0; i < 3; i++)
		{
			mutateAnimators[i].target = bodySprite;
			unmutateAnimators[i].target = bodySprite;
		}
	}

	/// <summary>
	/// Rolls 0 to 2 up to five times until the result differs from the current mutation. If all
	/// five rolls match, the repeat is kept.
	/// </summary>
	protected void PickRandomMutation()
	{
		int newMutation = 0;
		int tries = 0;
		do
		{
			++tries;
			newMutation = UnityEngine.Random.Range(0, 3);
		} while (tries < 5 && newMutation == currentMutation);

		currentMutation = newMutation;
	}

	/// <summary>
	/// Traced with a 2 s interval: once elapsed passes 1.65 s, the reverse animation starts, and
	/// the mutating flag stops it from restarting on the next frames. Once elapsed passes 2 s, a
	/// new mutation is picked and played forward. The timer is reset to 0 rather than reduced, so
	/// any overshoot is dropped. The face animator must already exist.
	/// </summary>
	public override void UpdateAnimations(float seconds)
	{
		faceAnimator.Update(seconds);

		elapsed += seconds;
		if (elapsed > mutateInterval)
		{
			mutating = true;
			elapsed = 0;
			PickRandomMutation();
			bodyAnimator = mutateAnimators[currentMutation];
			bodyAnimator.Rewind();
		}
		else if (mutating && elapsed > mutateInterval - UNMUTATE_ANIMATION_LENGTH)
		{
			mutating = false;
			bodyAnimator = unmutateAnimators[currentMutation];
			bodyAnimator.Rewind();
		}

		// Runs after any switch, so a newly rewound animation gets this frame's time at once.
		bodyAnimator.Update(seconds);
	}
}
