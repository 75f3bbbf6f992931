/*
 * Implements a one-shot tower that sends out an expanding shockwave. Entering the firing state
 * copies every creep from the parent's list into a pending list. Each Update then grows the wave
 * radius with the firing proportion, hits every living pending creep the wave has reached, and
 * drops that creep from the list so it is hit only once. Creeps that survive the hit also get
 * timed slowing and armour-weakening effects. Once the firing time has passed, the tower moves
 * itself to the sold state and spawns a burst of particles. The pending list is saved and loaded
 * so a detonation can carry on after a load.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class EMPTower : BaseTower
{
	/// <summary>
	/// Turret frame for each level, indexed by level and filled once by the static constructor.
	/// </summary>
	public static FAtlasElement[] TURRET_ATLAS_ELEMENTS;
	
	public static FSpriteAnimation TURRET_BUBBLES_ANIMATION;
	
	public static string NAME = "E.M.P.";
	/// <summary>
	/// Per-level tables, all indexed by the current level. BUY[0] is the purchase price and
	/// BUY[level + 1] is the price of the next upgrade.
	/// </summary>
	protected static int[] BUY = {100, 100, 100, 100, 100, 100};
	protected static float[] DAMAGE = {25, 50, 100, 200, 500, 1000};
	/// <summary>
	/// Factor handed to each SlowingCreepEffect. It falls to 0 at the top level, which that level's
	/// description shows as a freeze lasting the matching EFFECT_DURATION of 8 seconds.
	/// </summary>
	protected static float[] SPEED_FACTOR = {0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0.0f};
	protected static float[] ARMOUR_PIERCING = {0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f};
	protected static float[] EFFECT_DURATION = {3.0f, 4.0f, 5.0f, 6.0f, 7.0f, 8.0f};
	
	protected static string[] DESCRIPTION = {"DAMAGE: 25 [+25]\nSPEED: 50% [-10%]\nWEAKEN ARMOUR: 50% [+10%]", 
	                                         "DAMAGE: 50 [+50]\nSPEED: 40% [-10%]\nWEAKEN ARMOUR: 60% [+10%]",
	                                         "DAMAGE: 100 [+100]\nSPEED: 30% [-10%]\nWEAKEN ARMOUR: 70% [+10%]",
	                                         "DAMAGE: 200 [+300]\nSPEED: 20% [-10%]\nWEAKEN ARMOUR: 80% [+10%]",
	                                         "DAMAGE: 500 [+500]\nSPEED: 10% [-10%]\nWEAKEN ARMOUR: 90% [+10%]",
	                                         "DAMAGE: 1000\nFREEZES FOR 8 SECONDS!\nWEAKEN ARMOUR: 100%"};
	
	/// <summary>
	/// Length of the detonation in seconds. The wave radius and fade are both measured as a
	/// proportion of this time.
	/// </summary>
	protected static float FIRING_TIME = 1.5f; //secs
	
	/// <summary>
	/// Creeps the current wave has yet to hit. It is filled on entering the firing state and
	/// emptied entry by entry as the wave reaches them.
	/// </summary>
	private List<Creep> creepsToHitList = new List<Creep>();
	
	private FSpriteAnimator topBubblesAnimator;
	private FSprite topBubblesSprite;
	/// <summary>
	/// Both bubble layers share one animation. The lower layer is dimmer, starts at a random offset
	/// and plays at three quarters of the top layer's speed.
	/// </summary>
	private FSpriteAnimator lowerBubblesAnimator;
	private FSprite lowerBubblesSprite;
	
	private FSprite glowSprite;
	
	private FSprite shockwaveSprite;
	
	static EMPTower()
	{
		// The array has MAX_LEVEL + 1 slots, and indices 0 to 5 are filled here.
		TURRET_ATLAS_ELEMENTS = new FAtlasElement[MAX_LEVEL + 1];
		TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun8_level0");
		TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun8_level1");
		TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun8_level2");
		TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun8_level3");
		TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun8_level4");
		TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun8_level5");
		
		// Fourteen frames of 0.1 seconds each, shared by both bubble animators of every instance.
		TURRET_BUBBLES_ANIMATION = new FSpriteAnimation();
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles1", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles2", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles3", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles4", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles5", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles6", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles7", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles8", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles9", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles10", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles11", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles12", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles13", 0.1f);
		TURRET_BUBBLES_ANIMATION.AddFrame("turret_gun8_bubbles14", 0.1f);
	}
	
	public EMPTower()
	{
		// Dividing by the frame's source width makes the sprite BOARD_TOWER_SIZE wide.
		turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[level]);
		turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / turretSprite.element.sourceSize.x;
		
		topBubblesAnimator = new FSpriteAnimator(TURRET_BUBBLES_ANIMATION);
		topBubblesSprite = new FSprite(topBubblesAnimator.GetCurrentFrame());
		topBubblesSprite.scale = UIConstants.BOARD_TOWER_SIZE / topBubblesSprite.element.sourceSize.x;
		topBubblesAnimator.target = topBubblesSprite;
		
		lowerBubblesAnimator = new FSpriteAnimator(TURRET_BUBBLES_ANIMATION);
		lowerBubblesSprite = new FSprite(lowerBubblesAnimator.GetCurrentFrame());
		lowerBubblesSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100.0f;
		lowerBubblesSprite.alpha = 0.8f;
		lowerBubblesAnimator.target = lowerBubblesSprite;
		float time = lowerBubblesAnimator.animation.totalDuration;
		// Starting the lower layer between a quarter and three quarters of the way through keeps
		// the two bubble layers out of step.
		lowerBubblesAnimator.SkipToTime(UnityEngine.Random.Range(time * 0.25f, time * 0.75f));
		// The lower bubbles and the glow stay hidden until an upgrade or the detonation shows
		// them.
		lowerBubblesSprite.isVisible = false;
		
		glowSprite = new FSprite("turret_gun8_glow");
		glowSprite.scale = UIConstants.BOARD_TOWER_SIZE / glowSprite.element.sourceSize.x;
		glowSprite.isVisible = false;
		
		shockwaveSprite = new FSprite("turret_gun8_shockwave");
		shockwaveSprite.isVisible = false; //it's scale is reset when used
	}
	
	public override void SetState(int state)
	{
		// Re-entering the current state is ignored, so the pending list is not filled twice.
		if (state == this.state)
		{
			return;
		}
		
		base.SetState(state);
		
		switch (state)
		{
		case STATE_FIRING:
			// Every creep on the board at this moment is queued. Creeps that appear later are
			// never added to this wave.
			List<Creep> creepList = parent.GetCreepList();
			for (int i=0; i<creepList.Count; i++)
			{
				Creep creep = creepList[i];
				creepsToHitList.Add (creep);
			}
			
			shockwaveSprite.isVisible = true;
			
			glowSprite.alpha = 1.0f;
			
			lowerBubblesSprite.isVisible = true;
			
			GameSounds.PlayEMP();
			break;
		}
		
		base.SetState(state);
	}
	
	public override string GetName ()
	{
		return NAME;
	}
	
	public override int GetPurchaseCost ()
	{
		return BUY[0];
	}
	
	public override int GetUpgradeCost ()
	{
		// Returns 0 at MAX_LEVEL, where no further upgrade exists.
		if (level < MAX_LEVEL)
		{
			return BUY[level + 1];
		}
		
		return 0;
	}
	
	public override string GetDescription ()
	{
		return DESCRIPTION[level];
	}
	
	public override int GetSellValue()
	{
		return 0; //can't sell
	}

	
	public override bool Upgrade ()
	{
		bool didUpgrade = base.Upgrade();
		
		if (didUpgrade)
		{
			glowSprite.isVisible = true;
			// The glow brightens with level. For example, with MAX_LEVEL 5, level 1 gives alpha
			// 0.2 and the top level gives 1.
			glowSprite.alpha = (float)level / (float)MAX_LEVEL;
			
			// The lower bubble layer appears from level 2 upward.
			if (level > 1)
			{
				lowerBubblesSprite.isVisible = true;
			}
		}
		
		return didUpgrade;
	}
	
	public override void Update (float seconds)
	{
		stateElapsed += seconds;
		
		switch (state)
		{
		case STATE_READY:
			//do nothing
			break;
		case STATE_FIRING:
			if (stateElapsed > FIRING_TIME)
			{
				// Moving to sold before the hit loop below means this frame applies no hits, and
				// every later Update returns at once from the sold case. The particle position
				// converts the tile-unit centre into board coordinates.
				SetState(STATE_SOLD);
				
				ParticleUtils.AddCreepDeathParticles(UIConstants.BOARD_POS.x + _centrePoint.x * UIConstants.BOARD_TILE_SIZE,
				                                     UIConstants.BOARD_POS.y + _centrePoint.y * UIConstants.BOARD_TILE_SIZE, 1.0f);
			}
			break;
		case STATE_RELOADING:
			//not used
			break;
		case STATE_UPGRADING:
			if (stateElapsed > BaseTower.UPGRADE_TIME[level])
			{
				SetState(STATE_READY);
			}
			break;
		case STATE_SELLING:
			break;
		case STATE_SOLD:
		default:
			return;
		}
		
		if (state == STATE_FIRING)
		{
			// The radius grows linearly with the proportion. For example, at 0.75 of 1.5 seconds
			// the proportion is 0.5 and the radius is 15 tiles.
			float distance = GetCurrentStateProportion() * 30.0f; //30 is hardcoded radius - hack hack hack
			shockwaveSprite.scale = distance * UIConstants.BOARD_TILE_SIZE / (80.0f); //ANTI hardcoding
			// The wave fades as it grows and reaches alpha 0 at the end of the firing time.
			shockwaveSprite.alpha = 1.0f - GetCurrentStateProportion();
			
			for (int i=0; i<creepsToHitList.Count; i++)
			{
				Creep creep = creepsToHitList[i];
				// The distance is in tile units, the same units as the radius.
				float dist = Vector2Utils.DistanceBetweenPoints(_centrePoint, creep.centrePoint);
				
				// Dead creeps are skipped but stay queued. A living creep inside the radius is hit
				// once with this level's damage and armour piercing.
				if (creep.GetState() != BaseCreep.STATE_DEAD && dist < distance)
				{
					bool didKill = creep.Hit(DAMAGE[level], ARMOUR_PIERCING[level]);

					// Only survivors get the two effects, and both last EFFECT_DURATION seconds
					// for the current level.
					if (!didKill)
					{
						SlowingCreepEffect slowEffect = new SlowingCreepEffect(SPEED_FACTOR[level]);
						slowEffect.SetMaxAge(EFFECT_DURATION[level]);
						creep.AddCreepEffect(slowEffect);
						
						ArmourPiercingCreepEffect armourPiercingEffect = new ArmourPiercingCreepEffect(ARMOUR_PIERCING[level]);
						armourPiercingEffect.SetMaxAge(EFFECT_DURATION[level]);
						creep.AddCreepEffect(armourPiercingEffect);
					}
					
					// Removing the entry and stepping i back keeps the loop from skipping the
					// creep that moves into slot i.
					creepsToHitList.RemoveAt(i);
					i--;
				}
			}
		}
		
		baseAnimator.Update(seconds);
		
		// Bubbles speed up with level, so level 3 plays at 1.3 times real time. While firing they
		// run at a fixed double speed. The lower layer then runs at three quarters of that rate.
		float bubblesSpeed = seconds * (1.0f + 0.1f * level);
		if (state == STATE_FIRING)
		{
			bubblesSpeed = seconds * 2.0f;
		}
		
		topBubblesAnimator.Update(bubblesSpeed);
		
		bubblesSpeed *= 0.75f;
		
		lowerBubblesAnimator.Update(bubblesSpeed);
		
		// Integer Range(0, 4) returns 0 to 3, so about one frame in four during firing adds a wisp
		// just above the tower centre.
		if (state == STATE_FIRING && UnityEngine.Random.Range(0, 4) == 0)
		{
			WispManager.INSTANCE.AddWisps(1,
			                              UIConstants.BOARD_POS.x + _centrePoint.x * UIConstants.BOARD_TILE_SIZE,
			                              UIConstants.BOARD_POS.y + (_centrePoint.y + 0.3f) * UIConstants.BOARD_TILE_SIZE,
			                              UIConstants.BOARD_TILE_SIZE * 0.3f,
			                              UIConstants.BOARD_TILE_SIZE * 0.3f,
			                              0.5f);
		}

	}
	
	/// <summary>
	/// Returns progress through the current timed state. Firing and selling are both measured
	/// against FIRING_TIME, and ready or any other state reports 1.
	/// </summary>
	public override float GetCurrentStateProportion ()
	{
		float prop = 1.0f;
		
		switch (state)
		{
		case STATE_UPGRADING:
			prop = stateElapsed / BaseTower.UPGRADE_TIME[level];
			break;
		case STATE_FIRING:
		case STATE_SELLING:
			prop = stateElapsed / FIRING_TIME;
			break;
		case STATE_READY:
		case STATE_RELOADING:
		default:
			//do nothing
			break;
		}
		
		// Clamping keeps the wave radius and alpha within their full range even after stateElapsed
		// overshoots.
		if (prop < 0)
		{
			prop = 0;
		}
		else if (prop > 1)
		{
			prop = 1;
		}
		
		return prop;
	}
	
	/// <summary>
	/// Every overlay sprite is placed on the base sprite so all of them stay centred on the tower.
	/// </summary>
	public override void SetPosition (int x, int y)
	{
		base.SetPosition (x, y);
		
		topBubblesSprite.x = baseSprite.x;
		topBubblesSprite.y = baseSprite.y;
		
		lowerBubblesSprite.x = baseSprite.x;
		lowerBubblesSprite.y = baseSprite.y;
		
		glowSprite.x = baseSprite.x;
		glowSprite.y = baseSprite.y;
		
		shockwaveSprite.x = baseSprite.x;
		shockwaveSprite.y = baseSprite.y;
	}

	/// <summary>
	/// These getters report zero. The detonation reads DAMAGE and its radius directly rather than
	/// through them.
	/// </summary>
	public override float GetRange ()
	{
		return 0;
	}
	public override float GetRange (int level)
	{
		return 0;
	}
	public override float GetDamage ()
	{
		return 0;
	}
	public override float GetDamage (int level)
	{
		return 0;
	}
	public override float GetRateOfFire ()
	{
		return GetRateOfFire(level);
	}
	public override float GetRateOfFire (int level)
	{
		return 0;
	}
	public override Tower Duplicate ()
	{
		return new EMPTower();
	}
	
	public override bool IsDetonatingType ()
	{
		return true;
	}
	
	/// <summary>
	/// Sprites are added in draw order, so the lower bubbles sit under the glow and the glow sits
	/// under the top bubbles. The shockwave goes on the firing-effects layer. Each layer is skipped
	/// when it is null.
	/// </summary>
	public override void Show ()
	{
		if (baseLayer != null)
		{
			baseLayer.AddChild(baseSprite);
		}

		if (turretLayer != null)
		{
			turretLayer.AddChild(turretSprite);
			turretLayer.AddChild(lowerBubblesSprite);
			turretLayer.AddChild(glowSprite);
			turretLayer.AddChild(topBubblesSprite);
		}
		
		if (firingEffectsLayer != null)
		{
			firingEffectsLayer.AddChild(shockwaveSprite);
		}
	}
	
	/// <summary>
	/// Removes every sprite that Show adds.
	/// </summary>
	public override void Hide ()
	{
		baseSprite.RemoveFromContainer();
		turretSprite.RemoveFromContainer();
		lowerBubblesSprite.RemoveFromContainer();
		glowSprite.RemoveFromContainer();
		topBubblesSprite.RemoveFromContainer();
		shockwaveSprite.RemoveFromContainer();
	}
	
	public override void Save (Serializer serializer, string keyPrefix)
	{
		base.Save(serializer, keyPrefix);
		// The pending list is stored under the tower's key prefix, so a saved detonation keeps the
		// creeps it has not yet hit.
		serializer.SaveSerializableList(keyPrefix, "cthL", creepsToHitList);
	}
	
	public override void Load (Serializer serializer, string keyPrefix)
	{
		base.Load(serializer, keyPrefix);
		serializer.LoadSerializableList(keyPrefix, "cthL", creepsToHitList);
		
		// Sprite visibility and alpha are not saved. A tower loaded mid-detonation therefore gets
		// the visuals SetState would give, without refilling the list or replaying the sound.
		if (state == STATE_FIRING)
		{
			shockwaveSprite.isVisible = true;
			glowSprite.alpha = 1.0f;
			lowerBubblesSprite.isVisible = true;
		}
	}
}
