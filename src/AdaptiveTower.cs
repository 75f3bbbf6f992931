/*
 * Implements a continuous-beam tower. While it has a target, it lands a small hit every 0.03
 * seconds and stretches three effect sprites between itself and the target. It falls back to ready
 * when the target dies or none is found. Per-level stats come from parallel six-entry tables
 * indexed by level, and the clamped level setter keeps that index in range. Update drives the
 * state machine and SetState ties beam visibility to the firing state. Show and Hide attach and
 * detach the effect sprites, and Load restores their visibility after a saved state is read.
 */
using System;
using UnityEngine;

public class AdaptiveTower : AimingTower {

    /// <summary>
    /// One turret image per level, filled by the static constructor and swapped in whenever the
    /// level changes.
    /// </summary>
    public static FAtlasElement[] TURRET_ATLAS_ELEMENTS;
    public static string NAME = "ADAPTIVE";
    
    protected static float[] RANGE = new float[]{ 5, 5, 5, 5, 5, 7 };
    /// <summary>
    /// Damage per single hit, not per second. At FIRING_TIME 0.03 the tower lands about 33.3 hits a
    /// second, so level 0 gives 0.15 × 33.3 = 5 per second and the top level gives 1.5 × 33.3 = 50,
    /// matching DESCRIPTION.
    /// </summary>
    protected static float[] DAMAGE = new float[]{ 0.15f, 0.3f, 0.45f, 0.6f, 0.75f, 1.5f };
    protected static float FIRING_TIME = 0.03f;
    protected static float RATE_OF_FIRE = 1f / FIRING_TIME;
    /// <summary>
    /// BUY[0] is the purchase price and BUY[n] is the cost of upgrading to level n.
    /// </summary>
    protected static int[] BUY = new int[]{ 10, 10, 20, 30, 40, 80 };
    /// <summary>
    /// Each entry is 60% of everything paid up to that level: reaching level 3 costs 10+10+20+30 =
    /// 70, and 0.6 × 70 = 42.
    /// </summary>
    protected static int[] SELL = new int[]{ 6, 12, 24, 42, 66, 114 };

    protected static string[] DESCRIPTION = new string[]{   "DAMAGE: 5/SECOND [+5]\nRANGE: 5\nARMOUR PIERCING",
                                                            "DAMAGE: 10/SECOND [+5]\nRANGE: 5\nARMOUR PIERCING",
                                                            "DAMAGE: 15/SECOND [+5]\nRANGE: 5\nARMOUR PIERCING",
                                                            "DAMAGE: 20/SECOND [+5]\nRANGE: 5\nARMOUR PIERCING",
                                                            "DAMAGE: 25/SECOND [+25]\nRANGE: 5 [+2]\nARMOUR PIERCING",
                                                            "DAMAGE: 50/SECOND\nRANGE: 7\nARMOUR PIERCING"
    };

    /// <summary>
    /// Beam thickness and the distance from the tower centre to where the beam begins, both as
    /// fractions of a board tile and set in the constructor.
    /// </summary>
    protected float beamWidth;
    
    protected float beamStartY;
    
    protected FSprite beamSprite;
    
    protected FSprite glareSprite;
    
    protected FSprite splashSprite;

    /// <summary>
    /// Runs once before the first instance, so every tower shares the same turret elements; the
    /// array is sized MAX_LEVEL + 1 and entries 0 to 5 are filled here.
    /// </summary>
    static AdaptiveTower() {
        TURRET_ATLAS_ELEMENTS = new FAtlasElement[BaseTower.MAX_LEVEL + 1];
        TURRET_ATLAS_ELEMENTS[0] = Futile.atlasManager.GetElementWithName("turret_gun6_level0");
        TURRET_ATLAS_ELEMENTS[1] = Futile.atlasManager.GetElementWithName("turret_gun6_level1");
        TURRET_ATLAS_ELEMENTS[2] = Futile.atlasManager.GetElementWithName("turret_gun6_level2");
        TURRET_ATLAS_ELEMENTS[3] = Futile.atlasManager.GetElementWithName("turret_gun6_level3");
        TURRET_ATLAS_ELEMENTS[4] = Futile.atlasManager.GetElementWithName("turret_gun6_level4");
        TURRET_ATLAS_ELEMENTS[5] = Futile.atlasManager.GetElementWithName("turret_gun6_level5");
    }
    
    public AdaptiveTower() {
        // Uses whatever level is in place when this constructor body runs to pick the first turret
        // image.
        turretSprite = new FSprite(TURRET_ATLAS_ELEMENTS[level]);
        turretSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100f;
        
        beamWidth = 0.2f * UIConstants.BOARD_TILE_SIZE;
        beamStartY = 0.8f * UIConstants.BOARD_TILE_SIZE;
            
        beamSprite = new FSprite("laser_beam_2");
        // Anchoring at the bottom centre makes the beam extend from its start point toward the
        // target when Update sets scaleY.
        beamSprite.anchorX = 0.5f;
        beamSprite.anchorY = 0;
        beamSprite.scaleX = beamWidth / 16f;
        beamSprite.alpha = 0.9f;
        // All three effect sprites start hidden; SetState and Load reveal them only in the firing
        // state.
        beamSprite.isVisible = false;
            
        glareSprite = new FSprite("laser_beam_2_splash");
        // The glare sits at the beam's start and the splash at the target, sized at two and five
        // times the beam's width scale.
        glareSprite.scale = 2 * beamWidth / 16f;
        glareSprite.alpha = 0.9f;
        glareSprite.isVisible = false;
            
        splashSprite = new FSprite("laser_beam_2_splash");
        splashSprite.scale = 5 * beamWidth / 16f;
        splashSprite.alpha = 0.9f;
        splashSprite.isVisible = false;
    }

    public override int level {
        get {
            return _level;
        }
        set {
            // Clamps into STARTING_LEVEL..MAX_LEVEL so the per-level tables are indexed in range;
            // for example, setting 9 stores MAX_LEVEL.
            int oldLevel = _level;
        
            if(value < BaseTower.STARTING_LEVEL) {
                _level = BaseTower.STARTING_LEVEL;
            }
            else if(value > BaseTower.MAX_LEVEL) {
                _level = BaseTower.MAX_LEVEL;
            }
            else {
                _level = value;
            }
            
            // The turret image is swapped only when the clamped value actually changes.
            if(oldLevel != _level) {
                turretSprite.element = TURRET_ATLAS_ELEMENTS[_level];
            }
        }
    }

    public override string GetName() {
        return NAME;
    }

    public override int GetPurchaseCost() {
        return BUY[0];
    }
    
    /// <summary>
    /// Returns the price of the next level, or 0 once the tower is at MAX_LEVEL and has no further
    /// upgrade.
    /// </summary>
    public override int GetUpgradeCost() {
        if(level >= BaseTower.MAX_LEVEL) {
            return 0;
        }
        
        return BUY[level + 1];
    }
    
    public override string GetDescription() {
        return DESCRIPTION[level];
    }
    
    public override int GetSellValue() {
        return SELL[level];
    }
    
    public override void SetState(int state) {
        // Returning early on a repeated state means base.SetState and the visibility toggle run
        // only on real transitions.
        if(state == this.state) {
            return;
        }
        
        base.SetState(state);
        
        if(state == BaseTower.STATE_FIRING) {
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
        // stateElapsed serves as the upgrade and sell timer and also as the firing accumulator
        // that the hit loop below drains.
        stateElapsed += seconds;
    
        switch(state) {
            case BaseTower.STATE_READY:
                SelectTarget();
                
                if(_selectedTarget != null) {
                    SetState(BaseTower.STATE_FIRING);
                }
            
                break;
                
            case BaseTower.STATE_FIRING:
                // The target is re-chosen every frame while firing; when none remains the tower
                // drops back to ready, which hides the beam.
                SelectTarget();
                
                if(_selectedTarget == null) {
                    SetState(BaseTower.STATE_READY);
                }
                
                break;
                
            case BaseTower.STATE_PLACING:    
                break;
                
            case BaseTower.STATE_UPGRADING:
                // Once the upgrade time for the current level has passed, the tower returns to
                // ready and shows that level's turret image.
                if(stateElapsed > BaseTower.UPGRADE_TIME[level]) {
                    SetState(BaseTower.STATE_READY);
                    turretSprite.element = TURRET_ATLAS_ELEMENTS[level];
                }
                
                break;
                
            case BaseTower.STATE_SELLING:
                if(stateElapsed > BaseTower.SELL_TIME) {
                    SetState(BaseTower.STATE_SOLD);
                }
                
                break;
                
            // Sold and unknown states return at once, skipping all firing code and the base
            // animator update.
            case BaseTower.STATE_SOLD:
            default:
                return;
        }
        
        // Aim runs before the hits so that the turret rotation and aimingAngleDegrees used for the
        // beam match the current target.
        if(state == BaseTower.STATE_FIRING) {
            Aim();
        }
        
        if(state == BaseTower.STATE_FIRING) {
            // Spends accumulated time in 0.03 s slices, one hit per slice, and carries over the
            // remainder: a 0.1 s frame gives three hits and leaves 0.01 s for the next frame.
            while(stateElapsed > FIRING_TIME) {
                stateElapsed -= FIRING_TIME;
            
                // The integer overload of Range excludes its upper bound, so this picks 0..5 and
                // spawns a wisp on about one hit in six. The wisp is placed at the target's screen
                // position, which is board position plus tile coordinates times tile size.
                if(UnityEngine.Random.Range(0, 6) == 0) {
                    WispManager.INSTANCE.AddWisp(UIConstants.BOARD_POS.x + _selectedTarget.centrePoint.x * UIConstants.BOARD_TILE_SIZE,
                        UIConstants.BOARD_POS.y + _selectedTarget.centrePoint.y * UIConstants.BOARD_TILE_SIZE, 0.5f);
                }
                
                bool targetKilled = _selectedTarget.Hit(DAMAGE[level], 1);
            
                // On a kill the loop stops, so leftover time is not spent on a cleared target. The
                // switch to ready also makes the beam block below skip, since _selectedTarget is
                // now null.
                if(targetKilled) {
                    kills++;
                    _selectedTarget = null;
                    SetState(BaseTower.STATE_READY);
                    break;
                }
            }
        }
        
        if(state == BaseTower.STATE_FIRING) {
            // The distance is converted from tile units by the tile size. The beam starts
            // beamStartY along the aim direction, where angle 0 points up (sine gives x, cosine
            // gives y), and scaleY is set to the remaining distance to the target centre. Unlike
            // the wisp position above, these positions do not add BOARD_POS.
            float distance = Vector2Utils.DistanceBetweenPoints(_centrePoint, _selectedTarget.centrePoint) * UIConstants.BOARD_TILE_SIZE;
        
            beamSprite.x = _centrePoint.x * UIConstants.BOARD_TILE_SIZE + Mathf.Sin(aimingAngleDegrees / Vector2Utils.RADIANS_TO_DEGREES) * beamStartY;
            beamSprite.y = _centrePoint.y * UIConstants.BOARD_TILE_SIZE + Mathf.Cos(aimingAngleDegrees / Vector2Utils.RADIANS_TO_DEGREES) * beamStartY;
            beamSprite.scaleY = distance - beamStartY;
            beamSprite.rotation = aimingAngleDegrees;
            
            // The glare is pinned to the beam's start and the splash to the target's centre.
            glareSprite.x = beamSprite.x;
            glareSprite.y = beamSprite.y;
            
            splashSprite.x = _selectedTarget.centrePoint.x * UIConstants.BOARD_TILE_SIZE;
            splashSprite.y = _selectedTarget.centrePoint.y * UIConstants.BOARD_TILE_SIZE;
        }
        
        baseAnimator.Update(seconds);
    }
    
    /// <summary>
    /// Reports the progress of a timed state, clamped to 0..1. If UPGRADE_TIME[level] were 2
    /// seconds, 1 second in would give 0.5 and any overshoot gives 1; states without a timer report
    /// 1.
    /// </summary>
    public override float GetCurrentStateProportion() {
        float proportion = 1;
        
        switch(state) {
            case BaseTower.STATE_UPGRADING:
                proportion = stateElapsed / BaseTower.UPGRADE_TIME[level];
                break;
                
            case BaseTower.STATE_SELLING:
                proportion = stateElapsed / BaseTower.SELL_TIME;
                break;
                
            case BaseTower.STATE_READY:
            case BaseTower.STATE_FIRING:
            case BaseTower.STATE_PLACING:
            case BaseTower.STATE_SOLD:
            default:
                break;
        }
        
        if(proportion < 0) {
            proportion = 0;
        }
        else if(proportion > 1) {
            proportion = 1;
        }
        return proportion;
    }
    
    public override float GetRange() {
        return GetRange(level);
    }

    public override float GetRange(int level) {
        return RANGE[level];
    }

    public override float GetDamage() {
        return GetDamage(level);
    }

    public override float GetDamage(int level) {
        return DAMAGE[level];
    }

    public override float GetRateOfFire() {
        return GetRateOfFire(level);
    }

    /// <summary>
    /// The rate is the same at every level; only the damage per hit grows.
    /// </summary>
    public override float GetRateOfFire(int level) {
        return RATE_OF_FIRE;
    }

    /// <summary>
    /// Builds a fresh tower with the default constructor; this tower's level, state and kills are
    /// not passed on.
    /// </summary>
    public override Tower Duplicate() {
        return new AdaptiveTower();
    }

    public override void Show() {
        base.Show();
        
        // The effect sprites are attached only when a firing effects layer exists; Hide detaches
        // them either way.
        if(firingEffectsLayer != null) {
            firingEffectsLayer.AddChild(beamSprite);
            firingEffectsLayer.AddChild(glareSprite);
            firingEffectsLayer.AddChild(splashSprite);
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
        
        // Re-applies beam visibility for a tower that was loaded in the firing state.
        if(state == BaseTower.STATE_FIRING) {
            if(state == BaseTower.STATE_FIRING) {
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
