using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pops are bursts that play their animation once where something was destroyed and are then
/// removed. The screens re-parent the one INSTANCE.
/// </summary>
public class PopManager : ParticleManager {
	public static PopManager INSTANCE = new PopManager();

	protected static FSpriteAnimation POP_ANIMATION;
	/// <summary>
	/// Pop art is 64 units across; a pop of scale 1 spans three tiles.
	/// </summary>
	protected static float ELEMENT_SIZE = 64f;

	protected List<FSpriteAnimatorParticle> popList = new List<FSpriteAnimatorParticle>();

	static PopManager() {
		POP_ANIMATION = new FSpriteAnimation();
		POP_ANIMATION.AddFrame("pop_1", 0.05f);
		POP_ANIMATION.AddFrame("pop_2", 0.05f);
		POP_ANIMATION.AddFrame("pop_3", 0.05f);
		POP_ANIMATION.AddFrame("pop_4", 0.05f);
		POP_ANIMATION.AddFrame("pop_5", 0.05f);
		POP_ANIMATION.AddFrame("pop_6", 0.05f);
	}

	public void AddPop(float x, float y, float scale) {
		FSpriteAnimatorParticle pop = new FSpriteAnimatorParticle(new FSpriteAnimator(POP_ANIMATION, 1));
		pop.Start();
		pop.sprite.x = x;
		pop.sprite.y = y;
		pop.sprite.scale = scale * UIConstants.BOARD_TILE_SIZE * 3 / ELEMENT_SIZE;
		pop.sprite.shader = FShader.AdditiveColor;
		popList.Add(pop);
		AddChild(pop.sprite);
	}

	public override void Update(float seconds) {
		for (int i = popList.Count - 1; i >= 0; i--) {
			FSpriteAnimatorParticle pop = popList[i];
			pop.Update(seconds);
			if (!pop.IsAlive()) {
				pop.sprite.RemoveFromContainer();
				popList.RemoveAt(i);
			}
		}
	}
}
