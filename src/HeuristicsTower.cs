/*
 * Defines a splash-damage laser tower. When ready, it picks a target and aims at it. Each shot
 * deals full damage to that target and reduced damage to every other live creep near the impact
 * point. Update drives a stateElapsed timer through ready, firing, reloading, upgrading and
 * selling, and SetState shows the beam, glare and splash sprites only while firing. Two animators
 * share one sprite, firingReloadingSprite, and the field firingReloadingAnimator selects which one
 * is advanced; Update swaps it when a shot starts, when it ends and when an upgrade finishes.
 * Static tables indexed by level supply the stats, prices and descriptions.
 */
using System;
using System.Collections.Generic;

[Serializable()]
public class HeuristicsTower : AimingTower
{
	public static FAtlasElement [] TURRET_ATLAS_ELEMENTS;
	public static FSpriteAnimation TURRET_FIRING_ANIMATION;
	public static FSpriteAnimation TURRET_RELOADING_ANIMATION;

	public static string NAME = "HEURISTICS";
	/// <summary>
	/// Each per-level table holds six entries, one per level, and is read with the current level as
	/// index.
	/// </summary>
	protected static float [] RELOAD_TIME = { 2, 2, 2, 2, 2, 2 };
	protected static float [] RANGE = { 5, 6, 7, 8, 9, 12 };
	protected static float [] DAMAGE = { 10, 20, 30, 40, 50, 100 };
	protected static float [] SPLASH_RANGE = { 2, 2.5f, 3, 3.5f, 4, 5 };
	protected static float FIRING_TIME = 1;
	/// <summary>
	/// BUY[0] is the purchase price and BUY[n] the price of upgrading to level n, for example 10 to
	/// reach level 1.
	/// </summary>
	protected static int [] BUY = { 20, 10, 20, 30, 40, 180 };
	protected static int [] SELL = { 12, 18, 24, 42, 66, 174 };
	protected static string [] DESCRIPTION = {"DAMAGE: 10 [+10]\nRANGE: 5 [+1]\nSPLASH RANGE: 2 [+0.5]",
												"DAMAGE: 20 [+10]\nRANGE: 6 [+1]\nSPLASH RANGE: 2.5 [+0.5]",
												"DAMAGE: 30 [+10]\nRANGE: 7 [+1]\nSPLASH RANGE: 3 [+0.5]",
												"DAMAGE: 40 [+10]\nRANGE: 8 [+1]\nSPLASH RANGE: 3.5 [+0.5]",
												"DAMAGE: 50 [+50]\nRANGE: 9 [+3]\nSPLASH RANGE: 4 [+1]",
												"DAMAGE: 100\nRANGE: 12\nSPLASH RANGE: 5"};
	
	//not serialized
	protected FSpriteAnimator turretReloadingAnimator;
	protected FSpriteAnimator turretFiringAnimator;
	/// <summary>
	/// Points at either turretReloadingAnimator or turretFiringAnimator; both draw into
	/// firingReloadingSprite, but only the one referenced here is advanced in Update.
	/// </summary>
	protected FSpriteAnimator firingReloadingAnimator;
	protected float beamStartY;
	
	protected FSprite firingReloadingSprite;
	protected FSprite beamSprite;
	protected FSprite glareSprite;
	protected FSprite splashSprite;
	
	/// <summary>
	/// Impact point in tile coordinates, copied from the target once when a shot fires.
	/// </summary>
	protected UnityEngine.Vector2 laserBeamHitPosition = new UnityEngine.Vector2();
	/// <summary>
	/// Parallel lists in which hitCreepDamageList[i] is the splash damage for hitCreepList[i]; both
	/// are cleared and refilled on every shot.
	/// </summary>
	protected List<Creep> hitCreepList = new List<Creep>();
	protected List<float> hitCreepDamageList = new List<float>();
	
	static HeuristicsTower ()
	{
		TURRET_ATLAS_ELEMENTS = new FAtlasElement[BaseTower.MAX_LEVEL + 1];
		TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun2_level0");
		TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun2_level1");
		TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun2_level2");
		TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun2_level3");
		TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun2_level4");
		TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun2_level5");
		
		// Plays the reloading frames in reverse, 8 down to 1, and its durations sum to 1.0 s,
		// matching FIRING_TIME.
		TURRET_FIRING_ANIMATION = new FSpriteAnimation();
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_8", 0.025f);
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_7", 0.050f);
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_6", 0.075f);
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_5", 0.100f);
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_4", 0.125f);
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_3", 0.150f);
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_2", 0.175f);
		TURRET_FIRING_ANIMATION.AddFrame("turret_gun2_reloading_1", 0.300f);
		
		// Frames 1 to 8 last 0.32 + 6 × 0.28 + 0.001 ≈ 2.0 s, about RELOAD_TIME; SkipToEnd leaves
		// frame 8 showing, which is the frame used while ready.
		TURRET_RELOADING_ANIMATION = new FSpriteAnimation();
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_1", 0.32f);
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_2", 0.28f);
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_3", 0.28f);
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_4", 0.28f);
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_5", 0.28f);
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_6", 0.28f);
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_7", 0.28f);
		TURRET_RELOADING_ANIMATION.AddFrame("turret_gun2_reloading_8", 0.001f);
	}
	
	public HeuristicsTower ()
	{
		//create associated sprites
		
		turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[level]);
		turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100.0f;
		turretReloadingAnimator = new FSpriteAnimator(TURRET_RELOADING_ANIMATION, 1);
		turretFiringAnimator = new FSpriteAnimator(TURRET_FIRING_ANIMATION, 1);
		
		// Starts on the reloading animator at its last frame, so a new tower shows the same frame
		// as one that has just finished reloading.
		firingReloadingAnimator = turretReloadingAnimator;
		firingReloadingAnimator.SkipToEnd();
		firingReloadingSprite = new FSprite(firingReloadingAnimator.GetCurrentFrame());
		firingReloadingSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100.0f;
		turretReloadingAnimator.target = firingReloadingSprite;
		turretFiringAnimator.target = firingReloadingSprite;
		// The beam begins 0.8 of a tile out from the tower centre, measured in pixels.
		beamStartY = 0.8f * UIConstants.BOARD_TILE_SIZE;
		
		beamSprite = new FSprite("laser_beam_1");
		// Anchoring at the bottom middle lets scaleY stretch the beam outward from its start
		// point.
		beamSprite.anchorX = 0.5f;
		beamSprite.anchorY = 0;
		beamSprite.isVisible = false;
		glareSprite = new FSprite("laser_beam_1_splash");
		glareSprite.isVisible = false;
		splashSprite = new FSprite("laser_beam_1_splash");
		splashSprite.isVisible = false;
	}
	
	public override int level
	{
		get
		{
			return _level;
		}
		set
		{
			int prevLevel = _level;
			// Values outside STARTING_LEVEL..MAX_LEVEL are clamped, which keeps the level inside
			// the range used to index the tables.
			if(value < STARTING_LEVEL)
			{
				_level = STARTING_LEVEL;
			}
			else if(value > MAX_LEVEL)
			{
				_level = MAX_LEVEL;
			}
			else
			{
				_level = value;
			}
			
			// The turret image is swapped only when the clamped level actually differs from the
			// previous one.
			if(prevLevel != _level)
			{
				turretSprite.element = TURRET_ATLAS_ELEMENTS[_level];
			}
		}
	}
	
	//non serialized getters
	
	public override string GetName ()
	{
		return NAME;
	}
	
	public override int GetPurchaseCost ()
	{
		return BUY[0];
	}
	
	/// <summary>
	/// At level 0 this returns BUY[1] = 10; at MAX_LEVEL it returns 0, which keeps level + 1 inside
	/// BUY.
	/// </summary>
	public override int GetUpgradeCost ()
	{
		if(level < MAX_LEVEL)
		{
			return BUY[level + 1];
		}
		return 0;
	}
	
	public override string GetDescription()
	{
		return DESCRIPTION[level];
	}
	
	public override int GetSellValue()
	{
		return SELL[level];
	}
	
	public override void SetState(int state)
	{
		// Repeating the current state returns here, so the laser sound and the animator rewind
		// happen once per shot.
		if(state == this.state)
		{
			return;
		}
		
		base.SetState(state);
		
		// Entering FIRING plays the sound, restarts the firing animation and shows the three
		// effect sprites; every other state hides them.
		if(state == STATE_FIRING)
		{
			GameSounds.PlayLaser2();
			firingReloadingAnimator = turretFiringAnimator;
			firingReloadingAnimator.Rewind();
			
			beamSprite.isVisible = true;
			glareSprite.isVisible = true;
			splashSprite.isVisible = true;
		}
		else
		{
			beamSprite.isVisible = false;
			glareSprite.isVisible = false;
			splashSprite.isVisible = false;
		}
	}
	
	public override void Update (float seconds)
	{
		// Each frame first advances stateElapsed and leaves a timed state once it expires. It then
		// targets, aims and possibly fires, and finally draws the beam and ticks the animators.
		// SOLD and unknown states return early without animating.
		stateElapsed += seconds;
		
		switch(state)
		{
			case STATE_READY:
				break;
			case STATE_FIRING:
				if(stateElapsed > FIRING_TIME)
				{
					SetState(STATE_RELOADING);
					// SetState runs first and hides the beam; the reloading animator is then
					// swapped in and rewound, so frames 1 to 8 play over the reload.
					firingReloadingAnimator = turretReloadingAnimator;
					firingReloadingAnimator.Rewind();
				}
				break;
			case STATE_RELOADING:
				if(stateElapsed > RELOAD_TIME[level])
				{
					SetState(STATE_READY);
					firingReloadingAnimator.SkipToEnd();
				}
				break;
			case STATE_UPGRADING:
				if(stateElapsed > UPGRADE_TIME[level])
				{
					SetState(STATE_READY);
					// Finishing an upgrade restores the ready frame and shows the new level's
					// turret image. It also drops the target so SelectTarget picks afresh below.
					firingReloadingAnimator = turretReloadingAnimator;
					firingReloadingAnimator.SkipToEnd();
					turretSprite.element = TURRET_ATLAS_ELEMENTS[level];
					_selectedTarget = null;
				}
				break;
			case STATE_SELLING:
				if(stateElapsed > SELL_TIME)
				{
					SetState(STATE_SOLD);
				}
				break;
			case STATE_SOLD:
			default:
				return;
		}
		
		// A reload that ends this frame has already set READY above, so target selection and the
		// shot below can happen in the same Update.
		if(state == STATE_READY)
		{
			SelectTarget();
		}
		
		// Aiming continues during the reload, so the turret keeps tracking while it cannot fire.
		if(state == STATE_READY || state == STATE_RELOADING)
		{
			Aim();
		}
		
		// A shot needs a selected target that is not dead; SetState here shows the effects, plays
		// the sound and rewinds the firing animator.
		if(state == STATE_READY && _selectedTarget != null && _selectedTarget.GetState() != BaseCreep.STATE_DEAD)
		{
			SetState(STATE_FIRING);
			
			// The impact point is copied once, so the beam and splash stay where the target was
			// when the shot fired even if it moves.
			laserBeamHitPosition.Set(_selectedTarget.centrePoint.x, _selectedTarget.centrePoint.y);
			
			//clear the list
			hitCreepList.Clear();
			hitCreepDamageList.Clear();
			
			//find all targets within the splash radius
			List<Creep> creepList = parent.GetCreepList();
			// The selected target is skipped here because it takes full damage separately below.
			for(int i = 0; i < creepList.Count; i++)
			{
				Creep creep = creepList[i];
				if(creep != _selectedTarget && creep.GetState() != BaseCreep.STATE_DEAD)
				{
					float d = Vector2Utils.DistanceBetweenPoints(laserBeamHitPosition, creep.centrePoint);
					// Splash damage falls linearly from 80% at the impact point to 20% at the
					// edge. For example, level 0 (DAMAGE 10, SPLASH_RANGE 2) at d = 1 gives 10 ×
					// (0.6 × 0.5 + 0.2) = 5.
					if(d < SPLASH_RANGE[level])
					{
						//calculate the damage to be inflicted on this creep
						float newDamage = DAMAGE[level] * (0.6f * (1.0f - d/SPLASH_RANGE[level]) + 0.2f);
						
						hitCreepList.Add(creep);
						hitCreepDamageList.Add(newDamage);
					}
				}
			}
			
			//hit the other creeps within the splash radius
			for(int i = 0; i < hitCreepList.Count; i++)
			{
				// Damage is applied only after every distance has been measured, and each hit that
				// returns true counts as a kill.
				Creep creep = hitCreepList[i];
				float newDamage = hitCreepDamageList[i];
				bool hitResult = creep.Hit(newDamage, 0);
				if(hitResult)
				{
					kills ++;
				}
			}
			
			//hit itended target
			bool targetKilled = _selectedTarget.Hit(DAMAGE[level], 0);
			// The main target takes full DAMAGE[level]; clearing it on a kill makes the next ready
			// frame select a new one.
			if(targetKilled)
			{
				kills ++;
				_selectedTarget = null;
			}
		}
		
		if(state == STATE_FIRING)
		{
			//beam fade away
			float proportion = 1 - GetCurrentStateProportion();
			// proportion runs from 1 down to 0 across FIRING_TIME and fades the width, alpha and
			// splash size together. For example, 0.5 s into a shot the beam is 0.5 × 0.3 = 0.15 of
			// a tile wide.
			float beamEndY = Vector2Utils.DistanceBetweenPoints(_centrePoint, laserBeamHitPosition) * UIConstants.BOARD_TILE_SIZE;
			float beamWidth = proportion * 0.3f * UIConstants.BOARD_TILE_SIZE;
			
			// Board positions are in tiles and are multiplied by BOARD_TILE_SIZE to get pixels.
			// Using sin for x and cos for y makes an angle of 0 point along +y.
			beamSprite.x = _centrePoint.x * UIConstants.BOARD_TILE_SIZE + UnityEngine.Mathf.Sin(aimingAngleDegrees / Vector2Utils.RADIANS_TO_DEGREES) * beamStartY;
			beamSprite.y = _centrePoint.y * UIConstants.BOARD_TILE_SIZE + UnityEngine.Mathf.Cos(aimingAngleDegrees / Vector2Utils.RADIANS_TO_DEGREES) * beamStartY;
			beamSprite.scaleX = beamWidth / 16;
			beamSprite.scaleY = beamEndY - beamStartY;
			beamSprite.rotation = aimingAngleDegrees;
			beamSprite.alpha = proportion;
			
			glareSprite.x = beamSprite.x;
			glareSprite.y = beamSprite.y;
			glareSprite.scale = 2 * beamWidth / 16;
			glareSprite.alpha = proportion;
			
			splashSprite.x = laserBeamHitPosition.x * UIConstants.BOARD_TILE_SIZE;
			splashSprite.y = laserBeamHitPosition.y * UIConstants.BOARD_TILE_SIZE;
			// The splash image grows with SPLASH_RANGE[level] and shrinks as the shot fades.
			splashSprite.scale = SPLASH_RANGE[level] * proportion * UIConstants.BOARD_TILE_SIZE / 16;
			splashSprite.alpha = proportion;
		}
		
		//update animators
		baseAnimator.Update(seconds);
		// Only the currently selected animator advances; the other keeps its frame until it is
		// swapped in and rewound.
		firingReloadingAnimator.Update(seconds);
	}
	
	/// <summary>
	/// Returns the fraction of the current timed state that has elapsed, clamped to 0–1; READY,
	/// SOLD and any other state report 1. For example, 1 s into a 2 s reload gives 0.5.
	/// </summary>
	public override float GetCurrentStateProportion()
	{
		float proportion = 1;
		switch(state)
		{
			case STATE_FIRING:
				proportion = stateElapsed / FIRING_TIME;
				break;
			case STATE_RELOADING:
				proportion = stateElapsed / RELOAD_TIME[level];
				break;
			case STATE_UPGRADING:
				proportion = stateElapsed / UPGRADE_TIME[level];
				break;
			case STATE_SELLING:
				proportion = stateElapsed / SELL_TIME;
				break;
			case STATE_READY:
			case STATE_SOLD:
			default:
				break;
		}
		
		if(proportion < 0)
		{	
			proportion = 0;
		}
		else if(proportion > 1)
		{
			proportion = 1;
		}
		
		return proportion;
	}
	
	public override void SetPosition (int x, int y)
	{
		base.SetPosition (x, y);
		
		firingReloadingSprite.x = baseSprite.x;
		firingReloadingSprite.y = baseSprite.y;
	}
	
	public override float GetRange ()
	{
		return GetRange(level);
	}
	
	public override float GetRange (int level)
	{
		return RANGE[level];
	}
	
	public override float GetDamage ()
	{
		return GetDamage(level);
	}
	
	public override float GetDamage (int level)
	{
		return DAMAGE[level];
	}
	
	public override float GetRateOfFire ()
	{
		return GetRateOfFire(level);
	}
	
	public override float GetRateOfFire (int level)
	{
		// One shot per firing-plus-reload cycle: 1 / (2 + 1) ≈ 0.33 shots per second at every
		// level.
		return 1 / (RELOAD_TIME[level] + FIRING_TIME);
	}
	
	public override Tower Duplicate()
	{
		// Builds a new tower through the constructor; nothing from this instance is passed to it.
		return new HeuristicsTower();
	}
	
	public override void Show()
	{
		if(baseLayer != null)
		{
			baseLayer.AddChild(baseSprite);
		}
		if(turretLayer != null)
		{
			// firingReloadingSprite is added before turretSprite, so the turret image is drawn
			// over it; any layer that is null is skipped.
			turretLayer.AddChild(firingReloadingSprite);
			turretLayer.AddChild(turretSprite);
		}
		if(firingEffectsLayer != null)
		{
			firingEffectsLayer.AddChild(beamSprite);
			firingEffectsLayer.AddChild(glareSprite);
			firingEffectsLayer.AddChild(splashSprite);
		}
	}
	
	public override void Hide()
	{
		// Removes all six sprites from whatever containers hold them, whichever layers Show used.
		baseSprite.RemoveFromContainer();
		firingReloadingSprite.RemoveFromContainer();
		turretSprite.RemoveFromContainer();
		beamSprite.RemoveFromContainer();
		glareSprite.RemoveFromContainer();
		splashSprite.RemoveFromContainer();
	}
}
