/*
 * Builds the on-board picture of a creep from three children, each scaled from the board tile
 * size: an optional body sprite, an animated face and a health bar. A subclass supplies the body
 * by overriding CreateBodySprite, which sets bodySprite and bodyAnimator. The base class then
 * scales that body and adds it before the face and the health bar. CreateAndAddChildren must run
 * once before UpdateAnimations or UpdateHealthBar, because it creates faceAnimator and healthBar.
 * The face animations are a static table shared by every instance, but each visual gets its own
 * animator for its chosen face.
 */
using Daldenix;
using System;
using UnityEngine;

public class BaseCreepFContainerVisual : FContainer
{
	/// <summary>
	/// Ten face sequences with 7 to 10 frames each. The array length also sets the level step in
	/// ChooseFaceAnimation: 50 / 10 = 5 levels per entry.
	/// </summary>
	protected static FSpriteAnimation[] FACE_ANIMATIONS = new FSpriteAnimation[10];
	public static Color SLOWED_COLOR = new Color(0.3f, 0.3f, 0.6f, 1.0f);

	public FSpriteAnimator bodyAnimator;
	public FSprite bodySprite;
	public string currentBodySpriteElement;
	public FSpriteAnimator faceAnimator;
	public FSprite faceSprite;
	public string currentFaceSpriteElement;
	public ProgressBarFContainer healthBar;

	/// <summary>
	/// Runs once, before the first instance is created or the first static member is used, so every
	/// visual sees a filled table. Every frame lasts 0.15 s.
	/// </summary>
	static BaseCreepFContainerVisual()
	{
		FACE_ANIMATIONS[0] = new FSpriteAnimation();
		FACE_ANIMATIONS[0].AddFrame("face_1_1", 0.15f);
		FACE_ANIMATIONS[0].AddFrame("face_1_2", 0.15f);
		FACE_ANIMATIONS[0].AddFrame("face_1_3", 0.15f);
		FACE_ANIMATIONS[0].AddFrame("face_1_4", 0.15f);
		FACE_ANIMATIONS[0].AddFrame("face_1_5", 0.15f);
		FACE_ANIMATIONS[0].AddFrame("face_1_6", 0.15f);
		FACE_ANIMATIONS[0].AddFrame("face_1_7", 0.15f);
		FACE_ANIMATIONS[0].AddFrame("face_1_8", 0.15f);

		FACE_ANIMATIONS[1] = new FSpriteAnimation();
		FACE_ANIMATIONS[1].AddFrame("face_2_1", 0.15f);
		FACE_ANIMATIONS[1].AddFrame("face_2_2", 0.15f);
		FACE_ANIMATIONS[1].AddFrame("face_2_3", 0.15f);
		FACE_ANIMATIONS[1].AddFrame("face_2_4", 0.15f);
		FACE_ANIMATIONS[1].AddFrame("face_2_5", 0.15f);
		FACE_ANIMATIONS[1].AddFrame("face_2_6", 0.15f);
		FACE_ANIMATIONS[1].AddFrame("face_2_7", 0.15f);
		FACE_ANIMATIONS[1].AddFrame("face_2_8", 0.15f);

		FACE_ANIMATIONS[2] = new FSpriteAnimation();
		FACE_ANIMATIONS[2].AddFrame("face_3_1", 0.15f);
		FACE_ANIMATIONS[2].AddFrame("face_3_2", 0.15f);
		FACE_ANIMATIONS[2].AddFrame("face_3_3", 0.15f);
		FACE_ANIMATIONS[2].AddFrame("face_3_4", 0.15f);
		FACE_ANIMATIONS[2].AddFrame("face_3_5", 0.15f);
		FACE_ANIMATIONS[2].AddFrame("face_3_6", 0.15f);
		FACE_ANIMATIONS[2].AddFrame("face_3_7", 0.15f);


		FACE_ANIMATIONS[3] = new FSpriteAnimation();
		FACE_ANIMATIONS[3].AddFrame("face_4_1", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_2", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_3", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_4", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_5", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_6", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_7", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_8", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_9", 0.15f);
		FACE_ANIMATIONS[3].AddFrame("face_4_10", 0.15f);

		FACE_ANIMATIONS[4] = new FSpriteAnimation();
		FACE_ANIMATIONS[4].AddFrame("face_5_1", 0.15f);
		FACE_ANIMATIONS[4].AddFrame("face_5_2", 0.15f);
		FACE_ANIMATIONS[4].AddFrame("face_5_3", 0.15f);
		FACE_ANIMATIONS[4].AddFrame("face_5_4", 0.15f);
		FACE_ANIMATIONS[4].AddFrame("face_5_5", 0.15f);
		FACE_ANIMATIONS[4].AddFrame("face_5_6", 0.15f);
		FACE_ANIMATIONS[4].AddFrame("face_5_7", 0.15f);
		FACE_ANIMATIONS[4].AddFrame("face_5_8", 0.15f);

		FACE_ANIMATIONS[5] = new FSpriteAnimation();
		FACE_ANIMATIONS[5].AddFrame("face_6_1", 0.15f);
		FACE_ANIMATIONS[5].AddFrame("face_6_2", 0.15f);
		FACE_ANIMATIONS[5].AddFrame("face_6_3", 0.15f);
		FACE_ANIMATIONS[5].AddFrame("face_6_4", 0.15f);
		FACE_ANIMATIONS[5].AddFrame("face_6_5", 0.15f);
		FACE_ANIMATIONS[5].AddFrame("face_6_6", 0.15f);
		FACE_ANIMATIONS[5].AddFrame("face_6_7", 0.15f);

		FACE_ANIMATIONS[6] = new FSpriteAnimation();
		FACE_ANIMATIONS[6].AddFrame("face_7_1", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_2", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_3", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_4", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_5", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_6", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_7", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_8", 0.15f);
		FACE_ANIMATIONS[6].AddFrame("face_7_9", 0.15f);


		FACE_ANIMATIONS[7] = new FSpriteAnimation();
		FACE_ANIMATIONS[7].AddFrame("face_8_1", 0.15f);
		FACE_ANIMATIONS[7].AddFrame("face_8_2", 0.15f);
		FACE_ANIMATIONS[7].AddFrame("face_8_3", 0.15f);
		FACE_ANIMATIONS[7].AddFrame("face_8_4", 0.15f);
		FACE_ANIMATIONS[7].AddFrame("face_8_5", 0.15f);
		FACE_ANIMATIONS[7].AddFrame("face_8_6", 0.15f);
		FACE_ANIMATIONS[7].AddFrame("face_8_7", 0.15f);
		FACE_ANIMATIONS[7].AddFrame("face_8_8", 0.15f);


		FACE_ANIMATIONS[8] = new FSpriteAnimation();
		FACE_ANIMATIONS[8].AddFrame("face_9_1", 0.15f);
		FACE_ANIMATIONS[8].AddFrame("face_9_2", 0.15f);
		FACE_ANIMATIONS[8].AddFrame("face_9_3", 0.15f);
		FACE_ANIMATIONS[8].AddFrame("face_9_4", 0.15f);
		FACE_ANIMATIONS[8].AddFrame("face_9_5", 0.15f);
		FACE_ANIMATIONS[8].AddFrame("face_9_6", 0.15f);
		FACE_ANIMATIONS[8].AddFrame("face_9_7", 0.15f);


		FACE_ANIMATIONS[9] = new FSpriteAnimation();
		FACE_ANIMATIONS[9].AddFrame("face_10_1", 0.15f);
		FACE_ANIMATIONS[9].AddFrame("face_10_2", 0.15f);
		FACE_ANIMATIONS[9].AddFrame("face_10_3", 0.15f);
		FACE_ANIMATIONS[9].AddFrame("face_10_4", 0.15f);
		FACE_ANIMATIONS[9].AddFrame("face_10_5", 0.15f);
		FACE_ANIMATIONS[9].AddFrame("face_10_6", 0.15f);
		FACE_ANIMATIONS[9].AddFrame("face_10_7", 0.15f);
		FACE_ANIMATIONS[9].AddFrame("face_10_8", 0.15f);
	}

	/// <summary>
	/// The body is created and added first, then the face, then the health bar. The face needs
	/// ChooseFaceAnimation to have run before its sprite is built from the first frame.
	/// </summary>
	public virtual void CreateAndAddChildren(int level)
	{
		CreateBodySprite();
		// The base CreateBodySprite leaves bodySprite null, so a visual without an override just
		// has no body.
		if (bodySprite != null)
		{
			// For example, a BOARD_TILE_SIZE of 50 gives a scale of 0.5.
			bodySprite.scale = UIConstants.BOARD_TILE_SIZE / 100f;
			AddChild(bodySprite);
		}

		ChooseFaceAnimation(level);
		faceSprite = new FSprite(faceAnimator.GetCurrentFrame());
		faceSprite.shader = FShader.AdditiveColor;
		faceSprite.color = UnityEngine.Color.black;
		// Points the animator at this sprite so its later updates change what the face shows.
		faceAnimator.target = faceSprite;
		faceSprite.scale = UIConstants.BOARD_TILE_SIZE / 100f;
		AddChild(faceSprite);

		CreateHealthBar();
		// The bar is drawn at three times the sprite scale and offset half a tile vertically from
		// the creep's centre.
		healthBar.scale = UIConstants.BOARD_TILE_SIZE / 100f * 3;
		healthBar.y = UIConstants.BOARD_TILE_SIZE * 0.5f;
		AddChild(healthBar);
	}

	protected virtual void CreateBodySprite()
	{
		// Do nothing by default.
	}

	/// <summary>
	/// Picks a face near the level and then jitters it. Integer division gives one entry per 5
	/// levels. Random.Range(0, 5) returns 0 to 4, so the shift is -2 to +2, and the result is
	/// clamped to 0..9. For example, level 23 gives 4, and a roll of 0 gives index 2. Level 60
	/// gives 12, clamped to 9, and any shift then clamps at 9 or lands on 7 or 8.
	/// </summary>
	protected void ChooseFaceAnimation(int level)
	{
		int levelLower = level / (50 / FACE_ANIMATIONS.Length);
		if (levelLower >= FACE_ANIMATIONS.Length)
		{
			levelLower = FACE_ANIMATIONS.Length - 1;
		}

		int animationIndex = levelLower + UnityEngine.Random.Range(0, 5) - 2;
		if (animationIndex < 0)
		{
			animationIndex = 0;
		}
		else if (animationIndex >= FACE_ANIMATIONS.Length)
		{
			animationIndex = FACE_ANIMATIONS.Length - 1;
		}

		FSpriteAnimation animation = FACE_ANIMATIONS[animationIndex];
		faceAnimator = new SporadicRepeatingFSpriteAnimator(animation, 0.3f, 0.6f);
	}

	/// <summary>
	/// Builds a new bar and gives its sprite the same black additive tint that the creep's other
	/// sprites start with.
	/// </summary>
	protected void CreateHealthBar()
	{
		healthBar = new ProgressBarFContainer("health_bar_", 20);
		healthBar.sprite.shader = FShader.AdditiveColor;
		healthBar.sprite.color = UnityEngine.Color.black;
	}

	// Derived classes should override this function if they need different logic.
	public virtual void UpdateAnimations(float seconds)
	{
		// Both animators are null-checked: a visual may have no body animator, and the face
		// animator is null until CreateAndAddChildren runs.
		if (bodyAnimator != null)
		{
			bodyAnimator.Update(seconds);
		}
		if (faceAnimator != null)
		{
			faceAnimator.Update(seconds);
		}
	}

	/// <summary>
	/// Requires CreateAndAddChildren to have created healthBar first.
	/// </summary>
	public virtual void UpdateHealthBar(float proportion)
	{
		healthBar.SetProportion(proportion);
	}
}
