/*
 * A fast-firing tower with short range that cycles through ready, firing and reloading states on
 * the shared BaseTower state machine. Its per-level tables (range, damage, reload, buy, sell,
 * description) are all indexed by the tower level, 0 to 5. Update advances the state timer, picks
 * the first live creep in range while ready, and hits it once for the level's damage. It then
 * shows the firing sprite for FIRING_TIME and waits RELOAD_TIME[level] before it can fire again.
 * SetState swaps the turret sprite and plays the firing sound before delegating the timer reset to
 * BaseTower.
 */
using UnityEngine;

/// <summary>
/// A tower with small range but extremely fast attacks. Good against numerous creeps.
/// </summary>
public class AntivirusTower : AimingTower {
	public static FAtlasElement[] TURRET_ATLAS_ELEMENTS;
	public static FAtlasElement[] TURRET_FIRING_ATLAS_ELEMENTS;
	public static string NAME;
	protected static float FIRING_TIME;
	protected static float[] RANGE;
	protected static float[] DAMAGE;
	protected static float[] RELOAD_TIME;
	protected static int[] BUY;
	protected static int[] SELL;
	protected static string[] DESCRIPTION;
	
	// Set up static data
	static AntivirusTower() {
		NAME = "ANTIVIRUS";
		FIRING_TIME = 0.05f;
		RANGE = new float[] { 3f, 3f, 3f, 3f, 3f, 4.5f };
		DAMAGE = new float[] { 5, 10, 15, 20, 25, 30 };
		// FIRING_TIME is subtracted so that one full fire and reload cycle lasts 1.2 s at levels 0
		// to 4 and 0.6 s at level 5.
		RELOAD_TIME = new float[] { 1.2f-FIRING_TIME, 1.2f-FIRING_TIME, 1.2f-FIRING_TIME, 1.2f-FIRING_TIME, 1.2f-FIRING_TIME, 0.6f-FIRING_TIME };
		BUY = new int[] { 5, 5, 10, 15, 20, 50 };
		SELL = new int[] { 3, 6, 12, 15, 27, 63 };
		DESCRIPTION = new string[] { "DAMAGE: 5 [+5]", "DAMAGE: 10 [+5]", "DAMAGE: 15 [+5]", "DAMAGE: 20 [+5]", "DAMAGE: 25 [+5]\nRANGE +50%\nRATE OF FIRE +100%", 
			"DAMAGE: 30" };
		
		TURRET_ATLAS_ELEMENTS = new FAtlasElement[BaseTower.MAX_LEVEL+1];
		TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun1_level0");
		TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun1_level1");
		TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun1_level2");
		TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun1_level3");
		TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun1_level4");
		TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun1_level5");
		
		TURRET_FIRING_ATLAS_ELEMENTS = new FAtlasElement[BaseTower.MAX_LEVEL+1];
		TURRET_FIRING_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun1_level0_firing");
		TURRET_FIRING_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun1_level1_firing");
		TURRET_FIRING_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun1_level2_firing");
		TURRET_FIRING_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun1_level3_firing");
		TURRET_FIRING_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun1_level4_firing");
		TURRET_FIRING_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun1_level5_firing");
	}
	
	/// <summary>
	/// BaseTower's constructor has already set level to STARTING_LEVEL before turretSprite is
	/// created here.
	/// </summary>
	public AntivirusTower() : base() {
		turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[this.level]);
		turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100f;
	}
	
	public override int level {
		get {
			return _level;
		}
		set {
			// prevLevel is checked because the base constructor assigns the level before
			// turretSprite exists. Since _level starts at 0, the same value as STARTING_LEVEL, no
			// sprite swap happens then.
			int prevLevel = _level;
			if ( value < BaseTower.STARTING_LEVEL )
				_level = BaseTower.STARTING_LEVEL;
			else if ( value > BaseTower.MAX_LEVEL )
				_level = BaseTower.MAX_LEVEL;
			else
				_level = value;
			
			if ( prevLevel != _level )
				turretSprite.element = TURRET_ATLAS_ELEMENTS[_level];
		}
	}
	
	public override void SetState(int state) {
		if ( state == BaseTower.STATE_FIRING ) {
			GameSounds.PlayPop();
			// The firing sprite stays until Update moves the tower to RELOADING, and the else
			// branch then restores the normal turret.
			turretSprite.element = TURRET_FIRING_ATLAS_ELEMENTS[this.level];
		}
		else if ( state == BaseTower.STATE_UPGRADING ) {
			// Upgrade raises level before it switches to STATE_UPGRADING, so level-1 is the
			// previous look and level is at least 1 here. Update restores the new level's sprite
			// when the upgrade finishes.
			turretSprite.element = TURRET_ATLAS_ELEMENTS[this.level-1];
		}
		else {
			turretSprite.element = TURRET_ATLAS_ELEMENTS[this.level];
		}
		base.SetState(state);
	}
	
	public override string GetName() {
		return NAME;
	}
	
	public override int GetPurchaseCost() {
		return BUY[0];
	}
	
	public override int GetUpgradeCost() {
		// The cost is that of the next level. For example, level 2 costs BUY[3] = 15 to upgrade,
		// and a tower at MAX_LEVEL reports 0.
		if ( this.level < BaseTower.MAX_LEVEL )
			return BUY[this.level+1];
		return 0;
	}
	
	public override string GetDescription() {
		return DESCRIPTION[this.level];
	}
	
	public override int GetSellValue() {
		return SELL[this.level];
	}
	
	public override void Update(float seconds) {
		// Events etc
		stateElapsed += seconds;
		switch ( state ) {
			case BaseTower.STATE_READY:
				// Nothing - wait for the user to select a target
				break;
			case BaseTower.STATE_FIRING:
				if ( stateElapsed > FIRING_TIME ) {
					SetState(BaseTower.STATE_RELOADING);
				}
				break;
			case BaseTower.STATE_RELOADING:
				if ( stateElapsed > RELOAD_TIME[level] ) {
					SetState(BaseTower.STATE_READY);
				}
				break;
			case BaseTower.STATE_UPGRADING:
				// The level has already been incremented, so raising a tower to level 3 takes
				// UPGRADE_TIME[3] = 3 s.
				if ( stateElapsed > BaseTower.UPGRADE_TIME[level] ) {
					SetState(BaseTower.STATE_READY);
					turretSprite.element = TURRET_ATLAS_ELEMENTS[level];
				}
				break;
			case BaseTower.STATE_SELLING:
				if ( stateElapsed > BaseTower.SELL_TIME ) {
					SetState(BaseTower.STATE_SOLD);
				}
				break;
			case BaseTower.STATE_SOLD:
			// A sold tower returns early, skipping targeting and the base animation update.
			default:
				// Nothing
				return;
		}
		
		// Aiming
		if ( state == BaseTower.STATE_READY ) {
			// The target is re-chosen on every ready frame. BaseTower's SelectTarget clears it to
			// null when no live creep is in range.
			SelectTarget();
		}
		if ( state == BaseTower.STATE_READY || state == BaseTower.STATE_RELOADING ) {
			Aim();
		}
		
		// Entering FIRING first resets stateElapsed, so the firing sprite lasts FIRING_TIME from
		// this hit.
		if ( state == BaseTower.STATE_READY && _selectedTarget != null && _selectedTarget.GetState() != BaseCreep.STATE_DEAD ) {
			SetState(BaseTower.STATE_FIRING);
			
			// The second argument is 0 here, whereas BlackIceTower passes 1.0f.
			bool killed = _selectedTarget.Hit(DAMAGE[level], 0);
			if ( killed ) {
				_selectedTarget = null;
				kills++;
			}
		}
		
		// Base animation
		baseAnimator.Update(seconds);
	}
	
	public override float GetCurrentStateProportion() {
		float stateProportion = 1;
		switch ( state ) {
			case BaseTower.STATE_READY:
				break;
			case BaseTower.STATE_FIRING:
				break;
			case BaseTower.STATE_RELOADING:
				// For example, at level 0 with 0.575 s elapsed in reloading, the value is 0.575 /
				// 1.15 = 0.5.
				stateProportion = stateElapsed / RELOAD_TIME[this.level];
				break;
			case BaseTower.STATE_UPGRADING:
				stateProportion = stateElapsed / BaseTower.UPGRADE_TIME[this.level];
				break;
			case BaseTower.STATE_SELLING:
				stateProportion = stateElapsed / BaseTower.SELL_TIME;
				break;
			case BaseTower.STATE_SOLD:
				break;
		}
		// Overruns past a threshold can push the value above 1, so it is clamped to 0..1. States
		// without a timer report 1.
		if ( stateProportion < 0 )
			stateProportion = 0;
		else if ( stateProportion > 1 )
			stateProportion = 1;
		return stateProportion;
	}
	
	public override float GetRange() {
		return GetRange(this.level);
	}
	
	public override float GetRange(int level) {
		return RANGE[level];
	}
	
	public override float GetDamage() {
		return GetDamage(this.level);
	}
	
	public override float GetDamage(int level) {
		return DAMAGE[level];
	}
	
	public override float GetRateOfFire() {
		return GetRateOfFire(this.level);
	}
	
	public override float GetRateOfFire(int level) {
		// Level 0 gives 1 / (1.15 + 0.05), about 0.83 shots per second. Level 5 gives 1 / 0.6,
		// about 1.67.
		return 1 / (RELOAD_TIME[level] + FIRING_TIME);
	}
	
	public override Tower Duplicate() {
		// The copy is a new tower at the starting level. It does not carry over this tower's
		// level, position, kills or state.
		return new AntivirusTower();
	}
}
