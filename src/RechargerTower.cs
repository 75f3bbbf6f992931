/*
 * Implements a tower that earns cash instead of attacking: every RELOAD_TIME seconds it pays
 * CASH_BONUS[level] through parent.AddPlayerCashBonus and shows a floating "+N" word. Update moves
 * READY into RELOADING at once, RELOADING into FIRING when the reload time passes, and FIRING back
 * into RELOADING on the next frame after paying out. reloadStateElapsed mirrors the reload timer.
 * It is used to resume the reload after an upgrade, to pick the recharge animation frame, and it
 * is written and read by Save and Load.
 */
using System;
using UnityEngine;

[Serializable()]
public class RechargerTower : BaseTower
{
	public static FAtlasElement [] TURRET_ATLAS_ELEMENTS;
	public static FSpriteAnimation TURRET_RECHARING_ANIMATION;
	
	public static string NAME = "RECHARGER";
	/// <summary>
	/// Cash paid per cycle; for example, level 0 pays 1 every 2 s and level 5 pays 10.
	/// </summary>
	protected static int [] CASH_BONUS = { 1, 2, 3, 4, 5, 10 };
	protected static float [] RELOAD_TIME = { 2.0f, 2.0f, 2.0f, 2.0f, 2.0f, 2.0f };
	protected static int [] BUY = { 40, 45, 50, 55, 60, 100 };
	protected static int [] SELL = {24, 51, 81, 114, 150, 210};
	protected static string [] DESCRIPTION = {"POWER: 1 [+1]\n(EVERY 2 SECONDS)", "POWER: 2 [+1]\n(EVERY 2 SECONDS)", "POWER: 3 [+1]\n(EVERY 2 SECONDS)", "POWER: 4 [+1]\n(EVERY 2 SECONDS)", "POWER: 5 [+5]\n(EVERY 2 SECONDS)", "POWER: 10\n(EVERY 2 SECONDS)"};
	
	//not serialized
	protected FSpriteAnimator rechargeAnimator;
	protected FSprite rechargeSprite;
	/// <summary>
	/// Holds the last reload progress; it is copied back into stateElapsed when an upgrade
	/// finishes, so reloading carries on from where it was.
	/// </summary>
	protected float reloadStateElapsed;
	
	static RechargerTower ()
	{
		TURRET_ATLAS_ELEMENTS = new FAtlasElement[BaseTower.MAX_LEVEL + 1];
		TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun5_level0");
		TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun5_level1");
		TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun5_level2");
		TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun5_level3");
		TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun5_level4");
		TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun5_level5");
		
		// 0.18 × 10 + 0.2 = 2.0 s, equal to RELOAD_TIME, so calling SkipToTime with the reload
		// timer keeps the frame in step with the progress.
		TURRET_RECHARING_ANIMATION = new FSpriteAnimation();
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_1", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_2", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_3", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_4", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_5", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_6", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_7", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_8", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_9", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_10", 0.18f);
		TURRET_RECHARING_ANIMATION.AddFrame("turret_gun5_reloading_11", 0.2f);
	}
	
	public RechargerTower ()
	{
		turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[level]);
		// Scaled by the image's source width, so the sprite spans BOARD_TOWER_SIZE whatever the
		// image size.
		turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / turretSprite.element.sourceSize.x;
		
		rechargeAnimator = new FSpriteAnimator(TURRET_RECHARING_ANIMATION, 1);
		
		rechargeSprite = new FSprite(rechargeAnimator.GetCurrentFrame());
		rechargeSprite.scale = UIConstants.BOARD_TOWER_SIZE / rechargeSprite.element.sourceSize.x;
		
		rechargeAnimator.target = rechargeSprite;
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
		stateElapsed += seconds;
		
		switch(state)
		{
			case STATE_READY:
				// READY is not held: the tower starts reloading on its first update.
				SetState(STATE_RELOADING);
				break;
			case STATE_FIRING:
				// The payout happens on the single frame spent in FIRING, and kills grows by the
				// cash paid.
				SetState(STATE_RELOADING);
				CyberspaceDefenderWordParticleManager.INSTANCE.AddWord(baseSprite.x, baseSprite.y + UIConstants.BOARD_TILE_SIZE * 0.5f, "+" + CASH_BONUS[level], UIConstants.CONTROL_BUTTON_TITLE_SCALE, new UnityEngine.Vector2(0, 20), 2);
				parent.AddPlayerCashBonus(CASH_BONUS[level]);
				kills += CASH_BONUS[level];
				break;
			case STATE_RELOADING:
				// Copied before the timeout check, so it holds the progress reached when an
				// upgrade interrupts the reload.
				reloadStateElapsed = stateElapsed;
				if(stateElapsed > RELOAD_TIME[level])
				{
					SetState(STATE_FIRING);
				}
				break;
			case STATE_UPGRADING:
				if(stateElapsed > UPGRADE_TIME[level])
				{
					SetState(STATE_RELOADING);
					turretSprite.element = TURRET_ATLAS_ELEMENTS[level];
					// Restores the reload progress from before the upgrade, so upgrading does not
					// restart the cash timer.
					stateElapsed = reloadStateElapsed;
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
		
		//update animators
		baseAnimator.Update(seconds);
		// During reload the frame is chosen from reloadStateElapsed rather than ticked, so it
		// matches a restored timer. FIRING shows the last frame, and other states simply advance
		// the animator.
		if(state == STATE_RELOADING)
		{
			rechargeAnimator.SkipToTime(reloadStateElapsed);
		}
		else if(state == STATE_FIRING)
		{
			rechargeAnimator.SkipToEnd();
		}
		else
		{
			rechargeAnimator.Update(seconds);
		}
	}
	
	public override float GetCurrentStateProportion()
	{
		float proportion = 1;
		switch(state)
		{
			// READY and FIRING report 1; for example, 0.5 s into the 2 s reload gives 0.25.
			case STATE_READY:
			case STATE_FIRING:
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
		
		rechargeSprite.x = baseSprite.x;
		rechargeSprite.y = baseSprite.y;
	}
	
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
		// 1 / 2 = 0.5 payouts per second at every level.
		return 1 / RELOAD_TIME[level];
	}
	
	public override Tower Duplicate()
	{
		return new RechargerTower();
	}
	
	public override bool Upgrade ()
	{
		return base.Upgrade();
	}
	
	public override void Show()
	{
		if(turretLayer != null)
		{
			// rechargeSprite is added before base.Show, so the turret sprite draws on top of it.
			turretLayer.AddChild(rechargeSprite);
		}
		base.Show();
	}
	
	public override void Hide()
	{
		rechargeSprite.RemoveFromContainer();
		base.Hide();
	}
	
	public override void Save(Serializer serializer, string keyPrefix)
	{
		// The value is stored under the key "rse", and Load must read that same key.
		base.Save(serializer, keyPrefix);
		
		// non serializable data
		serializer.SaveFloat(keyPrefix, "rse", reloadStateElapsed);
	}
	
	public override void Load(Serializer serializer, string keyPrefix)
	{
		base.Load(serializer, keyPrefix);
		
		// non serializable data
		reloadStateElapsed = serializer.LoadFloat(keyPrefix, "rse");
	}
}
