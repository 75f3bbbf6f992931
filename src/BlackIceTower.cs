/*
 * A beam tower that has no reload phase: while it is FIRING, each Update re-selects the target and
 * deals DAMAGE[level] for every FIRING_TIME slice of accumulated time. At level 0 that is 0.75 /
 * 0.03 = 25 damage per second, and at level 5 it is 15 / 0.03 = 500, matching the descriptions.
 * SetState shows the beam, glare and splash sprites only while firing. Update positions them from
 * the aiming angle and the target's centre. The tower sells for 0 and is not player-sellable, and
 * Load re-applies beam visibility because BaseTower.Load bypasses SetState.
 */
using UnityEngine;

/// <summary>
/// A tower that fires a smooth beam at long range. Very strong, but short life.
/// </summary>
public class BlackIceTower : AimingTower {
	public static FAtlasElement[] TURRET_ATLAS_ELEMENTS;
	public static string NAME;
	protected static float[] RANGE;
	protected static float[] DAMAGE;
	protected static float FIRING_TIME;
	protected static int[] BUY;
	protected static string[] DESCRIPTION;
	
	protected float beamWidth;
	protected float beamStartY;
	protected FSprite beamSprite;
	protected FSprite glareSprite;
	protected FSprite splashSprite;
	
	// Set up static data
	static BlackIceTower() {
		NAME = "\"BLACK ICE\"";
		RANGE = new float[] { 6f, 7f, 8f, 9f, 10f, 12f };
		DAMAGE = new float[] { 0.75f, 1.5f, 2.25f, 3f, 6f, 15f };
		FIRING_TIME = 0.030f;
		BUY = new int[] { 10, 25, 50, 100, 150, 300 };
		DESCRIPTION = new string[] { "DAMAGE: 25/SECOND [+25]\nRANGE: 6 [+1]\nARMOUR PIERCING", "DAMAGE: 50/SECOND [+25]\nRANGE: 7 [+1]\nARMOUR PIERCING",  
						"DAMAGE: 75/SECOND [+25]\nRANGE: 8 [+1]\nARMOUR PIERCING", "DAMAGE: 100/SECOND [+100]\nRANGE: 9 [+1]\nARMOUR PIERCING",
						"DAMAGE: 200/SECOND [+300]\nRANGE: 10 [+2]\nARMOUR PIERCING", "DAMAGE: 500/SECOND\nRANGE: 12\nARMOUR PIERCING" };
		
		TURRET_ATLAS_ELEMENTS = new FAtlasElement[BaseTower.MAX_LEVEL+1];
		TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun7_level0");
		TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun7_level1");
		TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun7_level2");
		TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun7_level3");
		TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun7_level4");
		TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun7_level5");
	}
	
	public BlackIceTower() : base() {
		turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[this.level]);
		turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100f;
		
		// These sizes are in screen pixels, derived from the tile size. The glare sprite uses
		// twice the beam's scale factor and the splash sprite uses five times.
		beamWidth = 0.2f * UIConstants.BOARD_TILE_SIZE;
		beamStartY = 0.8f * UIConstants.BOARD_TILE_SIZE;
		
		beamSprite = new FSprite("laser_beam_3");
		// The bottom-centre anchor makes the beam grow from its start point toward the target as
		// scaleY changes.
		beamSprite.anchorX = 0.5f;
		beamSprite.anchorY = 0;
		beamSprite.scaleX = beamWidth/16f;
		beamSprite.alpha = 0.9f;
		beamSprite.isVisible = false;
		
		glareSprite = new FSprite("laser_beam_3_splash");
		glareSprite.scale = 2f*beamWidth/16f;
		glareSprite.alpha = 0.9f;
		glareSprite.isVisible = false;
		
		splashSprite = new FSprite("laser_beam_3_splash");
		splashSprite.scale = 5f*beamWidth/16f;
		splashSprite.alpha = 0.9f;
		splashSprite.isVisible = false;
	}
	
	public override int level {
		get {
			return _level;
		}
		set {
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
	
	public override string GetName() {
		return NAME;
	}
	
	public override int GetPurchaseCost() {
		return BUY[0];
	}
	
	public override int GetUpgradeCost() {
		if ( this.level < BaseTower.MAX_LEVEL )
			return BUY[this.level+1];
		return 0;
	}
	
	public override string GetDescription() {
		return DESCRIPTION[this.level];
	}
	
	public override int GetSellValue() {
		return 0;
	}
	
	public override void SetState(int state) {
		// The early return stops a repeated state from re-triggering the visibility changes.
		// base.SetState would ignore it anyway.
		if ( state == this.state )
			return;
		
		base.SetState(state);
		if ( state == BaseTower.STATE_FIRING ) {
			beamSprite.isVisible = true;
			glareSprite.isVisible = true;
			splashSprite.isVisible = true;
		}
		else {
			beamSprite.isVisible = false;
			glareSprite.isVisible = false;
			splashSprite.isVisible = false;
		}
	}
	
	public override void Update(float seconds) {
		// Events etc
		stateElapsed += seconds;
		switch ( state ) {
			case BaseTower.STATE_READY:
				// Nothing - wait for the user to select a target
				break;
			case BaseTower.STATE_FIRING:
				break;
			case BaseTower.STATE_RELOADING:
				break;
			case BaseTower.STATE_UPGRADING:
				if ( stateElapsed > BaseTower.UPGRADE_TIME[level] ) {
					SetState(BaseTower.STATE_READY);
					turretSprite.element = TURRET_ATLAS_ELEMENTS[level];
					// Clearing the target makes the READY branch below pick a fresh one on the
					// next pass.
					_selectedTarget = null;
				}
				break;
			case BaseTower.STATE_SELLING:
				if ( stateElapsed > BaseTower.SELL_TIME ) {
					SetState(BaseTower.STATE_SOLD);
				}
				break;
			case BaseTower.STATE_SOLD:
			default:
				// Nothing
				return;
		}
		
		// Aiming
		if ( state == BaseTower.STATE_FIRING )  {
			// If the target leaves range or dies, SelectTarget returns another creep or null.
			// stateElapsed is not reset, so leftover time carries over to the new target.
			SelectTarget(); // re-select the target on each update because anything could happen on the board
			if ( null == _selectedTarget ) {
				SetState(BaseTower.STATE_READY);
			}
		}
		else if ( state == BaseTower.STATE_READY ) {
			// A live target that is still held does not start firing here. Firing starts only
			// after a fresh selection.
			if ( null == _selectedTarget || _selectedTarget.GetState() == BaseCreep.STATE_DEAD ) {
				SelectTarget();
				if ( _selectedTarget != null ) {
					SetState(BaseTower.STATE_FIRING);
				}
			}
		}
		if ( state == BaseTower.STATE_FIRING ) {
			Aim();
		}
		
		if ( state == BaseTower.STATE_FIRING && _selectedTarget != null && _selectedTarget.GetState() != BaseCreep.STATE_DEAD ) {
		  	// Time is consumed in FIRING_TIME slices. For example, with 0.1 s elapsed, three hits
		  	// land (0.1 to 0.07 to 0.04 to 0.01) and 0.01 s carries over. On entering FIRING,
		  	// SetState resets the timer, so the first hit waits one slice.
		  	while ( stateElapsed > FIRING_TIME ) { // This way we can get exactly the rate of fire we need, rather than just on update events.
				stateElapsed -= FIRING_TIME;
			
				// Make a black ice wisp occasionally
				if ( Random.Range(0, 6) == 0 ) {
					WispManager.INSTANCE.AddWisp( 
							UIConstants.BOARD_POS.x + _selectedTarget.centrePoint.x * UIConstants.BOARD_TILE_SIZE, UIConstants.BOARD_POS.y + _selectedTarget.centrePoint.y * UIConstants.BOARD_TILE_SIZE,
							0.5f );
				}
				
				bool killed = _selectedTarget.Hit(DAMAGE[level], 1.0f); // Black ice is chemically attracted to corrupted data and hence is armour piercing
				if ( killed ) {
					kills++;
					_selectedTarget = null;
					// The loop stops on a kill. The rest of the elapsed time stays in stateElapsed
					// for the next target.
					break;
				}
			}
		}
		
		if ( state == BaseTower.STATE_FIRING && _selectedTarget != null && _selectedTarget.GetState() != BaseCreep.STATE_DEAD ) {
			// The distance is in board units and is multiplied by the tile size to give screen
			// pixels.
			float range = Vector2Utils.DistanceBetweenPoints(_centrePoint, _selectedTarget.centrePoint) * UIConstants.BOARD_TILE_SIZE;
			// The start point sits beamStartY pixels from the tower centre along the aiming angle,
			// with sin used for x and cos for y. An angle of 0 therefore offsets it straight up.
			beamSprite.x = _centrePoint.x * UIConstants.BOARD_TILE_SIZE + Mathf.Sin(aimingAngleDegrees/Vector2Utils.RADIANS_TO_DEGREES) * beamStartY;
			beamSprite.y = _centrePoint.y * UIConstants.BOARD_TILE_SIZE + Mathf.Cos(aimingAngleDegrees/Vector2Utils.RADIANS_TO_DEGREES) * beamStartY;
			// The remaining length after the start offset is applied through scaleY.
			beamSprite.scaleY = range - beamStartY;
			beamSprite.rotation = aimingAngleDegrees;
			
			glareSprite.x = beamSprite.x;
			glareSprite.y = beamSprite.y;
			
			splashSprite.x = _selectedTarget.centrePoint.x * UIConstants.BOARD_TILE_SIZE;
			splashSprite.y = _selectedTarget.centrePoint.y * UIConstants.BOARD_TILE_SIZE;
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
		// This is the same at every level, about 33 slices per second. Only damage and range
		// change with level.
		return 1f / FIRING_TIME;
	}
	
	public override Tower Duplicate() {
		return new BlackIceTower();
	}
	
	public override bool IsPlayerSellable() {
		return false;
	}
	
	public override void Show() {
		base.Show();
		// The beam sprites are attached only when a firing-effects layer has been set.
		if ( firingEffectsLayer != null ) {
			this.firingEffectsLayer.AddChild(beamSprite);
			this.firingEffectsLayer.AddChild(glareSprite);
			this.firingEffectsLayer.AddChild(splashSprite);
		}
	}
	
	public override void Hide() {
		base.Hide();
		beamSprite.RemoveFromContainer();
		glareSprite.RemoveFromContainer();
		splashSprite.RemoveFromContainer();
	}
	
	public override void Load(Serializer serializer, string keyPrefix) {
		base.Load(serializer, keyPrefix);
		// The loaded state was assigned directly rather than through SetState, so a tower saved
		// while firing would otherwise load with its beam hidden.
		if ( state == STATE_FIRING ) {
			if ( state == BaseTower.STATE_FIRING ) {
				beamSprite.isVisible = true;
				glareSprite.isVisible = true;
				splashSprite.isVisible = true;
			}
			else {
				beamSprite.isVisible = false;
				glareSprite.isVisible = false;
				splashSprite.isVisible = false;
			}
		}
	}
}
