/*
 * Implements an area tower that never aims. Whenever it is ready, it damages every live creep
 * within RANGE of its centre at once and draws an animated arc to each one. A hit moves it to
 * FIRING, then RELOADING, then back to READY through the stateElapsed timer in Update. The arcs
 * live in three parallel lists that AddArc fills and RemoveAllArcs empties on their own arcElapsed
 * timer, and Update repositions them every frame while they exist. Stats, prices and descriptions
 * come from static tables indexed by level.
 */
using System;
using System.Collections.Generic;

[Serializable()]
public class MD5HashTower : BaseTower
{
	public static FAtlasElement [] TURRET_ATLAS_ELEMENTS;
	public static FSpriteAnimation ARC_ANIMATION;
	
	public static string NAME = "MD5 HASH";
	/// <summary>
	/// Range is 2.5 tiles at every level, and a full cycle is FIRING_TIME + reload = 0.75 + 2.25 =
	/// 3 s.
	/// </summary>
	protected static float [] RELOAD_TIME = { 2.25f, 2.25f, 2.25f, 2.25f, 2.25f, 2.25f };
	protected static float [] RANGE = { 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f };
	protected static float [] DAMAGE = { 50, 100, 150, 200, 250, 500 };
	protected static int [] BUY = { 100, 50, 100, 150, 200, 400 };
	protected static int [] SELL = { 60, 90, 150, 240, 360, 480};
	protected static string [] DESCRIPTION = {"DAMAGE 50 [+50]", "DAMAGE 100 [+50]", "DAMAGE 150 [+50]", "DAMAGE 200 [+50]", "DAMAGE 250 [+250]", "DAMAGE 500"};
	protected static float FIRING_TIME = 0.75f;
	
	//not serialized
	protected float arcElapsed;
	/// <summary>
	/// arcElapsed times how long the current arcs have been shown, separately from stateElapsed.
	/// </summary>
	protected List<Creep> arcCreepList = new List<Creep>();
	protected List<FSpriteAnimator> arcAnimatorList = new List<FSpriteAnimator>();
	protected List<FSprite> arcSpriteList = new List<FSprite>();
	protected List<Creep> hitCreepList = new List<Creep>();
	protected UnityEngine.Vector3 arcCentrePoint = new UnityEngine.Vector3();
	
	
	static MD5HashTower ()
	{
		TURRET_ATLAS_ELEMENTS = new FAtlasElement[BaseTower.MAX_LEVEL + 1];
		TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun3_level0");
		TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun3_level1");
		TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun3_level2");
		TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun3_level3");
		TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun3_level4");
		TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun3_level5");
		
		// Eleven frames of 0.05 s each come to 0.55 s, within the 0.75 s FIRING_TIME that the arcs
		// stay on screen.
		ARC_ANIMATION = new FSpriteAnimation();
		ARC_ANIMATION.AddFrame("arc_1", 0.05f);
		ARC_ANIMATION.AddFrame("arc_2", 0.05f);
		ARC_ANIMATION.AddFrame("arc_3", 0.05f);
		ARC_ANIMATION.AddFrame("arc_4", 0.05f);
		ARC_ANIMATION.AddFrame("arc_5", 0.05f);
		ARC_ANIMATION.AddFrame("arc_6", 0.05f);
		ARC_ANIMATION.AddFrame("arc_7", 0.05f);
		ARC_ANIMATION.AddFrame("arc_8", 0.05f);
		ARC_ANIMATION.AddFrame("arc_9", 0.05f);
		ARC_ANIMATION.AddFrame("arc_10", 0.05f);
		ARC_ANIMATION.AddFrame("arc_11", 0.05f);
	}
	
	public MD5HashTower ()
	{
		turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[level]);
		turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100.0f;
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
	
	public override void Update (float seconds)
	{
		// READY does nothing inside the switch; the area check below runs on every frame the tower
		// is ready.
		stateElapsed += seconds;
		
		switch(state)
		{
			case STATE_READY:
				break;
			case STATE_FIRING:
				if(stateElapsed > FIRING_TIME)
				{
					SetState(STATE_RELOADING);
				}
				break;
			case STATE_RELOADING:
				if(stateElapsed > RELOAD_TIME[level])
				{
					SetState(STATE_READY);
				}
				break;
			case STATE_UPGRADING:
				if(stateElapsed > UPGRADE_TIME[level])
				{
					SetState(STATE_READY);
					_selectedTarget = null;
					turretSprite.element = TURRET_ATLAS_ELEMENTS[level];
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
		
		if(state == STATE_READY)
		{
			//clear the list
			hitCreepList.Clear();
			
			//find all targets within range
			List<Creep> creepList = parent.GetCreepList();
			// Collects every live creep strictly within RANGE[level] of the tower centre before
			// any damage is dealt.
			for(int i = 0; i < creepList.Count; i++)
			{
				Creep creep = creepList[i];
				if(creep.GetState() != BaseCreep.STATE_DEAD)
				{
					float d = Vector2Utils.DistanceBetweenPoints(_centrePoint, creep.centrePoint);
					if(d < RANGE[level])
					{
						hitCreepList.Add(creep);
						// arcCreepList, arcAnimatorList and arcSpriteList are read together by
						// index below, so AddArc adds to all three or to none.
						AddArc(creep);
					}
				}
			}
			
			for(int i = 0; i < hitCreepList.Count; i++)
			{
				Creep creep = hitCreepList[i];
				// Every creep in range takes the full DAMAGE[level], and each hit returning true
				// counts as a kill.
				bool hitResult = creep.Hit(DAMAGE[level], 0);
				if(hitResult)
				{
					kills ++;
				}
			}
			
			// With no creep in range the tower stays READY and checks again on the next frame.
			if(hitCreepList.Count > 0)
			{
				SetState(STATE_FIRING);
				// Resetting arcElapsed gives the new arcs a full FIRING_TIME on screen.
				arcElapsed = 0;
				GameSounds.PlayZap();
			}
		}
		
		if(arcCreepList.Count > 0)
		{
			arcElapsed += seconds;
			// Once arcElapsed passes FIRING_TIME, all arcs are removed together.
			if(arcElapsed > FIRING_TIME)
			{
				RemoveAllArcs();
			}
			else
			{
				UnityEngine.Vector2 v = new UnityEngine.Vector2();
				float startDistance = 0.6f * UIConstants.BOARD_TILE_SIZE;
				for(int i = 0; i < arcCreepList.Count; i++)
				{
					Creep creep = arcCreepList[i];
					FSpriteAnimator animator = arcAnimatorList[i];
					FSprite sprite = arcSpriteList[i];
					// Position, length and angle are recomputed from each creep's current centre
					// every frame, so the arcs follow moving creeps; d is in pixels.
					float d = Vector2Utils.DistanceBetweenPoints(_centrePoint, creep.centrePoint) * UIConstants.BOARD_TILE_SIZE;
					
					v = Vector2Utils.VectorBetweenPoints(_centrePoint, creep.centrePoint);
					float angle = Vector2Utils.AngleFromUp(v);
					
					// Each arc starts startDistance pixels out from the centre toward its creep,
					// using sin for x and cos for y of the angle from up.
					sprite.x = _centrePoint.x * UIConstants.BOARD_TILE_SIZE + UnityEngine.Mathf.Sin(angle / Vector2Utils.RADIANS_TO_DEGREES) * startDistance;
					sprite.y = _centrePoint.y * UIConstants.BOARD_TILE_SIZE + UnityEngine.Mathf.Cos(angle / Vector2Utils.RADIANS_TO_DEGREES) * startDistance;
					// The length covers only the gap between startDistance and the creep.
					sprite.scale = (d - startDistance) / 64.0f; //scale
					// With anchorX 0 the sprite extends from its left end, and the rotation is
					// offset by 90 degrees from the angle measured from up.
					sprite.rotation = angle - 90;
					
					animator.Update(seconds);
				}
			}
		}
		
		baseAnimator.Update(seconds);
	}
	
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
		// 1 / (2.25 + 0.75) ≈ 0.33 zaps per second at every level.
		return 1 / (RELOAD_TIME[level] + FIRING_TIME);
	}
	
	public override Tower Duplicate()
	{
		return new MD5HashTower();
	}
	
	protected void AddArc(Creep creep)
	{
		// Without a firing effects layer no arc is created, although Update still damages the
		// creep.
		if(firingEffectsLayer != null)
		{
			FSpriteAnimator animator = new RandomNextFrameFSpriteAnimator(ARC_ANIMATION);
			FSprite sprite = new FSprite(animator.GetCurrentFrame());
			sprite.anchorX = 0;
			sprite.anchorY = 0.5f;
			animator.target = sprite;
			arcCreepList.Add(creep);
			arcAnimatorList.Add(animator);
			arcSpriteList.Add(sprite);
			firingEffectsLayer.AddChild(sprite);
		}
	}
	
	protected void RemoveAllArcs()
	{
		// Each sprite is taken off its container before the list is cleared, so no arc stays drawn
		// after removal.
		arcAnimatorList.Clear();
		arcCreepList.Clear();
		for(int i = 0; i < arcSpriteList.Count; i++)
		{
			FSprite sprite = arcSpriteList[i];
			sprite.RemoveFromContainer();
		}
		arcSpriteList.Clear();
	}
}
