using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wisps are short puffs that drift upwards and fade out while their animation plays once over a
/// random lifetime. The screens re-parent the one INSTANCE.
/// </summary>
public class WispManager : ParticleManager {
	public static WispManager INSTANCE = new WispManager();

	protected static FSpriteAnimation WISP_ANIMATION;
	protected static float MIN_AGE = 1.0f;
	protected static float MAX_AGE = 2.0f;
	/// <summary>
	/// Wisp art is 32 units across; a wisp of scale 1 spans two tiles.
	/// </summary>
	protected static float ELEMENT_SIZE = 32f;

	protected List<FSpriteAnimatorParticle> wispList = new List<FSpriteAnimatorParticle>();

	static WispManager() {
		WISP_ANIMATION = new FSpriteAnimation();
		WISP_ANIMATION.AddFrame("wisp_1", 0.1f);
		WISP_ANIMATION.AddFrame("wisp_2", 0.1f);
		WISP_ANIMATION.AddFrame("wisp_3", 0.1f);
		WISP_ANIMATION.AddFrame("wisp_4", 0.1f);
	}

	/// <summary>
	/// The level-select screen updates its wisps itself (and holds them while a dialog is open),
	/// so this only runs for the other screens.
	/// </summary>
	protected override void HandleUpdate() {
		if (container is LevelSelectScreen)
			return;
		base.HandleUpdate();
	}

	public void AddWisp(float x, float y, float scale) {
		FSpriteAnimatorParticle wisp = new FSpriteAnimatorParticle(new FSpriteAnimator(WISP_ANIMATION, 1));
		wisp.SetMaxAge(Random.Range(MIN_AGE, MAX_AGE));
		wisp.Start();
		wisp.sprite.x = x;
		wisp.sprite.y = y;
		wisp.sprite.scale = scale * UIConstants.BOARD_TILE_SIZE * 2 / ELEMENT_SIZE;
		wisp.sprite.rotation = Random.Range(0f, 360f);
		wisp.sprite.shader = FShader.AdditiveColor;
		wispList.Add(wisp);
		AddChild(wisp.sprite);
	}

	/// <summary>
	/// Adds count wisps at random within spreadX and spreadY either side of (x, y).
	/// </summary>
	public void AddWisps(int count, float x, float y, float spreadX, float spreadY, float scale) {
		for (int i = 0; i < count; i++) {
			AddWisp(x + Random.Range(-spreadX, spreadX), y + Random.Range(-spreadY, spreadY), scale);
		}
	}

	public override void Update(float seconds) {
		for (int i = wispList.Count - 1; i >= 0; i--) {
			FSpriteAnimatorParticle wisp = wispList[i];
			wisp.Update(seconds);
			if (!wisp.IsAlive()) {
				wisp.sprite.RemoveFromContainer();
				wispList.RemoveAt(i);
				continue;
			}
			// Rises half its drawn size a second.
			wisp.sprite.y += seconds * wisp.sprite.scale * ELEMENT_SIZE * 0.5f;
			wisp.sprite.alpha = 1 - wisp.GetAgeFraction();
		}
	}
}
