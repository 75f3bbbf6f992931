/*
 * Implements an aiming tower that fires a short, cone-shaped beam. While ready, it picks and
 * tracks a target. Once that target is alive, the tower switches to firing and at once hits every
 * creep within range and within 30 degrees either side of the aim angle, slowing any that survive.
 * The beam animation then plays for FIRING_TIME, and the tower reloads for RELOAD_TIME before
 * returning to ready, so each shot's damage lands in a single frame. Level changes go through a
 * clamped property that swaps the turret sprite.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class FirewallTower : AimingTower
{
	public static FAtlasElement[] TURRET_ATLAS_ELEMENTS;
	
	public static FSpriteAnimation BEAM_FIRING_ANIMATION;
	
	public static string NAME = "FIREWALL";
	/// <summary>
	/// Per-level tables indexed by level. BUY[0] is the purchase price, BUY[level + 1] is the next
	/// upgrade, and SELL is the refund at the current level.
	/// </summary>
	protected static float[] RELOAD_TIME = {2.6f, 2.6f, 2.6f, 2.6f, 2.6f, 2.6f}; //secs
	protected static float[] RANGE = {4.0f, 4.0f, 4.0f, 4.0f, 4.0f, 4.0f};
	protected static float[] DAMAGE = {2.0f, 4.0f, 6.0f, 8.0f, 10.0f, 20.0f};
	protected static float[] SPEED_FACTOR = {0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.5f};
	protected static float[] SPEED_EFFECT_DURATION = {1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 3.0f};
	
	protected static float FIRING_TIME = 0.4f;
	protected static int[] BUY = {20, 20, 20, 20, 20, 100};
	protected static int[] SELL = {12, 24, 36, 48, 60, 120};
	
	protected static string[] DESCRIPTION = {"DAMAGE: 2 [+2]\nSPEED: 90% [-10%]\nDURATION: 1.5 SECS", 
		"DAMAGE: 4 [+2]\nSPEED: 80% [-10%]\nDURATION: 1.5 SECS",
		"DAMAGE: 6 [+2]\nSPEED: 70% [-10%]\nDURATION: 1.5 SECS",
		"DAMAGE: 8 [+2]\nSPEED: 60% [-10%]\nDURATION: 1.5 SECS",
		"DAMAGE: 10 [+10]\nSPEED: 50%\nDURATION: 1.5 SECS [+1.5]",
		"DAMAGE: 20\nSPEED: 50%\nDURATION: 3 SECONDS"};
	
	/// <summary>
	/// The beam is drawn on the firing-effects layer, anchored at its bottom centre and rotated to
	/// the aim angle.
	/// </summary>
	protected FSpriteAnimator beamAnimator;
	protected FSprite beamSprite;
	
	/// <summary>
	/// Creeps caught by the current shot. The list is cleared at the start of each shot.
	/// </summary>
	protected List<Creep> hitCreepList = new List<Creep>();
	
	protected Vector2 vector = new Vector2();
	
	static FirewallTower()
	{
		TURRET_ATLAS_ELEMENTS = new FAtlasElement[MAX_LEVEL + 1];
		TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun4_level0");
		TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun4_level1");
		TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun4_level2");
		TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun4_level3");
		TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun4_level4");
		TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun4_level5");
		
		BEAM_FIRING_ANIMATION = new FSpriteAnimation();
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_1", 0.05f);
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_2", 0.05f);
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_3", 0.05f);
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_4", 0.05f);
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_5", 0.05f);
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_6", 0.05f);
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_7", 0.05f);
		BEAM_FIRING_ANIMATION.AddFrame("turret_gun4_firing_8", 0.05f);
	}
	
	public FirewallTower()
	{
		turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[level]);
		turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / turretSprite.element.sourceSize.x;
		
		beamAnimator = new FSpriteAnimator(BEAM_FIRING_ANIMATION, 1);
		beamSprite = new FSprite(beamAnimator.GetCurrentFrame());
		beamSprite.isVisible = false;
		beamSprite.anchorX = 0.5f;
		beamSprite.anchorY = 0.0f;
		// Dividing by the frame's source height makes the beam four tiles long, matching every
		// entry in RANGE.
		beamSprite.scale = UIConstants.BOARD_TILE_SIZE * 4.0f / beamSprite.element.sourceSize.y;
		
		beamAnimator.target = beamSprite;
	}
	
	/// <summary>
	/// Clamps any value into the range STARTING_LEVEL to MAX_LEVEL, so MAX_LEVEL + 2 becomes
	/// MAX_LEVEL. The turret frame is swapped only when the stored level actually changes.
	/// </summary>
	public override int level
	{
		get { return _level; }
		set
		{ 
			int oldLevel = _level;
			
			if (value < STARTING_LEVEL)
			{
				_level = STARTING_LEVEL;
			}
			else if (value > MAX_LEVEL)
			{
				_level = MAX_LEVEL;
			}
			else
			{
				_level = value;
			}
			
			if (oldLevel != _level)
			{
				turretSprite.element = TURRET_ATLAS_ELEMENTS[_level];
			}
		}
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
	
	public override int GetSellValue ()
	{
		return SELL[level];
	}

	public override void SetState (int state)
	{
		// Ignoring a repeat of the current state keeps the sound and the rewind from replaying.
		if (state == this.state) return;
		
		base.SetState(state);
		
		switch (state)
		{
		case STATE_FIRING:
			GameSounds.PlayLaser1();
			beamSprite.isVisible = true;
			beamAnimator.Rewind();
			break;
		// Every other state hides the beam, so it shows only while firing.
		default:
			beamSprite.isVisible = false;
			break;
		}
	}	

	public override void Update (float seconds)
	{
		stateElapsed += seconds;
		
		switch (state)
		{
		case STATE_READY:
			//do nothing - just selecting a new targuet (possibly)
			break;
		case STATE_FIRING:
			// Each timed state moves on once stateElapsed reaches its length. Firing goes to
			// reloading, reloading to ready, upgrading to ready with the new level's turret frame,
			// and selling to sold.
			if (stateElapsed >= FIRING_TIME)
			{
				SetState(STATE_RELOADING);
			}
			break;
		case STATE_RELOADING:
			if (stateElapsed >= RELOAD_TIME[level])
			{
				SetState(STATE_READY);
			}
			break;
		case STATE_UPGRADING:
			if (stateElapsed >= BaseTower.UPGRADE_TIME[level])
			{
				SetState(STATE_READY);
				turretSprite.element = TURRET_ATLAS_ELEMENTS[level];
			}
			break;
		case STATE_SELLING:
			if (stateElapsed >= BaseTower.SELL_TIME)
			{
				SetState(STATE_SOLD);
			}
			break;
		case STATE_SOLD:
		default:
			return;
		}
			
		// Targets are chosen only while ready, but aiming continues while reloading.
		if (state == STATE_READY)
		{
			SelectTarget();
		}
		
		if (state == STATE_READY || state == STATE_RELOADING)
		{
			Aim();
		}
		
		// A shot needs a living selected target, but the hits are not limited to that target and
		// cover the whole cone.
		if (state == STATE_READY && _selectedTarget != null && _selectedTarget.GetState() != BaseCreep.STATE_DEAD)
		{
			SetState(STATE_FIRING);
			beamAnimator.Rewind();
			
			hitCreepList.Clear();
			
			List<Creep> creepList = parent.GetCreepList();
			
			for (int i=0; i<creepList.Count; i++)
			{
				Creep creep = creepList[i];
				float dist = Vector2Utils.DistanceBetweenPoints(_centrePoint, creep.centrePoint);
				// A creep exactly on the range boundary counts as in range.
				if (dist <= GetRange())
				{
					vector = Vector2Utils.VectorBetweenPoints(_centrePoint, creep.centrePoint);
					float angle = Vector2Utils.AngleFromUp(vector);
					// Adding 1000 to both sides cancels out. The difference is wrapped, so angles
					// either side of the wrap point, e.g. 350 and 10, count as 20 apart.
					float diff = Math.Abs(aimingAngleDegrees + 1000 - (angle + 1000));
					if (diff > 180) diff = 360 - diff;
					
					// Allowing 30 degrees either side gives a 60-degree cone. For example, aiming
					// at 10 hits a creep at 35 (25 off) but not one at 45 (35 off).
					if (diff <= 30)
					{
						hitCreepList.Add(creep);
					}
				}
			}

			
			for (int i=0; i<hitCreepList.Count; i++)
			{
				Creep creep = hitCreepList[i];
				// The hit passes 0 for armour piercing. Kills add to the tower's kill count, and
				// survivors get a slowing effect lasting this level's duration.
				bool didKill = creep.Hit(DAMAGE[level], 0.0f);
				if (didKill)
				{
					kills++;
				}
				else
				{
					SlowingCreepEffect speedEffect = new SlowingCreepEffect(SPEED_FACTOR[level]);
					speedEffect.SetMaxAge(SPEED_EFFECT_DURATION[level]);
					creep.AddCreepEffect(speedEffect);
				}
			}
		}
		
		// The beam animates and follows the aim angle only during firing.
		if (state == STATE_FIRING)
		{
			beamAnimator.Update(seconds);
			
			beamSprite.rotation = aimingAngleDegrees;
		}
		
		baseAnimator.Update(seconds);
	}
		
	/// <summary>
	/// Returns progress through the current timed state, clamped to the range 0 to 1. Ready reports
	/// 1.
	/// </summary>
	public override float GetCurrentStateProportion ()
	{
		float prop = 1.0f;
		
		switch (state)
		{
		case STATE_FIRING:
			prop = stateElapsed / FIRING_TIME;
			break;
		case STATE_RELOADING:
			prop = stateElapsed / RELOAD_TIME[level];
			break;
		case STATE_UPGRADING:
			prop = stateElapsed / BaseTower.UPGRADE_TIME[level];
			break;
		case STATE_SELLING:
			prop = stateElapsed / BaseTower.SELL_TIME;
			break;
		case STATE_READY:
		default:
			//do nothing
			break;
		}
		
		if (prop < 0.0f)
		{
			prop = 0.0f;
		}
		else if (prop > 1.0f)
		{
			prop = 1.0f;
		}
		
		return prop;
	}
	
	public override void SetPosition (int x, int y)
	{
		base.SetPosition (x, y);
		
		// The beam's anchor sits on the tower centre, so the beam extends outward from the tower
		// when rotated.
		beamSprite.x = baseSprite.x;
		beamSprite.y = baseSprite.y;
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
		// One shot per full cycle, e.g. 1 / (2.6 + 0.4) gives about 0.33 at every level.
		return 1 / (RELOAD_TIME[level] + FIRING_TIME);
	}
	
	public override Tower Duplicate ()
	{
		return new FirewallTower();
	}
	
	/// <summary>
	/// The base sprites are shown first, then the beam is added to the firing-effects layer if that
	/// layer exists.
	/// </summary>
	public override void Show ()
	{
		base.Show();
		
		if (firingEffectsLayer != null)
		{
			firingEffectsLayer.AddChild(beamSprite);
		}
	}
	
	public override void Hide ()
	{
		base.Hide();
		
		beamSprite.RemoveFromContainer();
	}
}
