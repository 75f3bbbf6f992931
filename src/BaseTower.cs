/*
 * An abstract base class for board towers that holds the state shared by every tower: grid
 * position, board-space centre point, level, kill count, current state with its elapsed timer,
 * selected target, and the base and turret sprites with their layers. Subclasses supply the stats,
 * the turret sprite and Update, and drive the state machine through SetState. SetState resets the
 * timer and rebuilds the base-sprite animator. Before a tower is used, SetParent must be called
 * because SelectTarget reads the board's creep list. The layer setters must be called before Show,
 * which skips any layer that is null. Save and Load write and read the same keys under a
 * caller-supplied prefix.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Abstract class for towers that bring the void onto the board.
/// </summary>
public abstract class BaseTower : Serializable, Tower {
	public const int STATE_READY = 0;
	public const int STATE_FIRING = 1;
	public const int STATE_RELOADING = 2;
	public const int STATE_UPGRADING = 3;
	public const int STATE_SELLING = 4;
	public const int STATE_SOLD = 5;
	// Placing is a state no tower on the board takes.
	public const int STATE_PLACING = 6;
	
	public static FSpriteAnimation BASE_READY_ANIMATION;
	public static FSpriteAnimation BASE_MAX_LEVEL_ANIMATION;
	public static FSpriteAnimation BASE_UPGRADING_ANIMATION;
	public static int STARTING_LEVEL;
	public static int MAX_LEVEL;
	/// <summary>
	/// This is indexed by the level being upgraded to, so upgrading into level 5 takes 8 s. Index 0
	/// is never reached by Upgrade.
	/// </summary>
	public static float[] UPGRADE_TIME;
	public static float SELL_TIME;
	
	protected Board parent;
	protected Point _position;
	protected Vector2 _centrePoint;
	protected Creep _selectedTarget;
	protected int _level;
	protected int kills; // How many creeps this tower has killed
	protected int state;
	/// <summary>
	/// Subclasses compare this against per-state durations. BlackIceTower also consumes it in
	/// firing slices.
	/// </summary>
	protected float stateElapsed; // Time elapsed since last event
	protected FSprite baseSprite;
	protected FSpriteAnimator baseAnimator;
	protected FSprite turretSprite;
	protected FContainer baseLayer;
	protected FContainer turretLayer;
	protected FContainer firingEffectsLayer;
	protected int _serialUID;
	
	abstract public float GetCurrentStateProportion();
	abstract public void Update(float seconds);
	abstract public string GetName();
	abstract public float GetRange();
	abstract public float GetRange(int level);
	abstract public float GetDamage();
	abstract public float GetDamage(int level);
	abstract public float GetRateOfFire();
	abstract public float GetRateOfFire(int level);
	abstract public int GetPurchaseCost();
	abstract public int GetUpgradeCost();
	abstract public string GetDescription();
	abstract public int GetSellValue();
	abstract public Tower Duplicate();
	
	static BaseTower() {
		STARTING_LEVEL = 0;
		MAX_LEVEL = 5;
		// UPGRADE_TIME needs an entry for each level from 0 to MAX_LEVEL.
		UPGRADE_TIME = new float[]{ 0.0f, 1f, 2f, 3f, 5f, 8f };
		SELL_TIME = 2f;
		
		BASE_READY_ANIMATION = new FSpriteAnimation();
		BASE_READY_ANIMATION.AddFrame( "tower_base", 0.001f );
		BASE_MAX_LEVEL_ANIMATION = new FSpriteAnimation();
		BASE_MAX_LEVEL_ANIMATION.AddFrame( "tower_base_max_level", 0.001f );
		BASE_UPGRADING_ANIMATION = new FSpriteAnimation();
		// The upgrading animation alternates two frames every 0.5 s, while the ready and max-level
		// animations have a single frame.
		BASE_UPGRADING_ANIMATION.AddFrame( "tower_base_upgrading_1", 0.5f );
		BASE_UPGRADING_ANIMATION.AddFrame( "tower_base_upgrading_2", 0.5f );
	}
	
	public BaseTower() {
		_position = new Point();
		_centrePoint = new Vector2();
		// This goes through the virtual level property, so a subclass setter runs before the
		// subclass constructor body.
		this.level = STARTING_LEVEL;
		kills = 0;
		state = STATE_READY;
		stateElapsed = 0f;
		
		baseSprite = new FSprite("tower_base");
		baseSprite.scale = UIConstants.BOARD_TOWER_SIZE / 100f;
		
		// CreateBaseAnimator reads state and level, so it must run after both are set.
		CreateBaseAnimator();
	}
	
	public void SetParent(Board parent) {
		this.parent = parent;
	}
	
	public int GetState() {
		return state;
	}
	
	public virtual void SetState(int state) {
	    // Repeating the current state is ignored so that stateElapsed keeps counting instead of
	    // restarting.
	    if ( state == this.state )
		    return;
		this.state = state;
		this.stateElapsed = 0;
		CreateBaseAnimator();
	}
	
	public Point position {
		get {
			return _position;
		}
	}
	
	public virtual void SetPosition(int x, int y) {
		_position.set(x, y);
		// Screen position is measured from the board centre, with y decreasing downward.
		// turretSprite must already exist, so only call this after the subclass constructor has
		// run.
		float actualXPos = -UIConstants.BOARD_HALF_SIZE + (x+1f)*UIConstants.BOARD_TILE_SIZE;
		float actualYPos = UIConstants.BOARD_HALF_SIZE - (y+1f)*UIConstants.BOARD_TILE_SIZE;
		
		baseSprite.x = actualXPos;
		baseSprite.y = actualYPos;
		turretSprite.x = actualXPos;
		turretSprite.y = actualYPos;
		
		// The centre point uses the board units that ranges are measured in. For example, grid
		// (0,0) gives (-9, 9) and grid (3,4) gives (-6, 5).
		_centrePoint.Set(-10f+x+1f, 10f-(y+1f));
	}
	
	public virtual int level {
		get {
			return _level;
		}
		set {
			// Out-of-range values are clamped, so 7 becomes 5 and -1 becomes 0.
			if ( value < STARTING_LEVEL )
				_level = STARTING_LEVEL;
			else if ( value > MAX_LEVEL )
				_level = MAX_LEVEL;
			else
				_level = value;
		}
	}

	public virtual bool Upgrade() {
		if ( this.level < MAX_LEVEL ) {
			// The level is raised before the state changes, so the upgrade timer and the base
			// animator both see the new level.
			this.level++;
			SetState(STATE_UPGRADING);
			return true;
		}
		return false;
	}

	public int GetKills() {
		return kills;
	}
	
	public Creep selectedTarget {
		get {
			return _selectedTarget;
		}
		set {
			_selectedTarget = value;
		}
	}
	
	public Creep SelectTarget() {
		// This needs parent to have been set with SetParent.
		return SelectTarget(parent.GetCreepList());
	}
	
	/// <summary>
	/// The method returns the first live creep in list order that is strictly within GetRange(),
	/// not the nearest one. It returns null for an empty list or when nothing qualifies, because
	/// the old target is cleared first.
	/// </summary>
	public Creep SelectTarget(List<Creep> creepList) {
		_selectedTarget = null;
		for ( int i = 0; i < creepList.Count; i++ ) {
			Creep creep = creepList[i];
			if ( BaseCreep.STATE_DEAD != creep.GetState() ) {
			 	float distance = Vector2Utils.DistanceBetweenPoints(_centrePoint, creep.centrePoint);
				
				if ( distance < this.GetRange() ) {
					_selectedTarget = creep;
					break;
				}
			}
		}
		return _selectedTarget;
	}
	
	/// <summary>
	/// We can only sell normal towers, not detonators or black ice etc
	/// </summary>
	public virtual bool IsPlayerSellable() {
		return !IsDetonatingType();
	}
	
	/// <summary>
	/// Returns true if this is a DetonatingTower .. which is an interface but there's no way to query this at run-time.
	/// </summary>
	public virtual bool IsDetonatingType() {
		return false;
	}
	
	public void SetBaseLayer(FContainer layer) {
		this.baseLayer = layer;
	}
	
	public void SetTurretLayer(FContainer layer) {
		this.turretLayer = layer;
	}
	
	public void SetFiringEffectsLayer(FContainer layer) {
		this.firingEffectsLayer = layer;
	}
	
	public virtual void Show() {
		if ( this.baseLayer != null )
			this.baseLayer.AddChild(this.baseSprite);
		if ( this.turretLayer != null )
			this.turretLayer.AddChild(this.turretSprite);
	}
	
	public virtual void Hide() {
		this.baseSprite.RemoveFromContainer();
		this.turretSprite.RemoveFromContainer();
	}
	
	public virtual bool Contains(FTouch touch) {
		Vector2 localPoint = baseSprite.GlobalToLocal(touch.position);
	 	// The touch is converted into the base sprite's local space and tested against its texture
	 	// rectangle. The turret sprite is ignored.
	 	return baseSprite.textureRect.Contains(localPoint);
	}
	
	protected virtual FSpriteAnimator CreateBaseAnimator() {
		// Upgrading and selling share the two-frame animation. Otherwise a MAX_LEVEL tower shows
		// the max-level base.
		if ( state == STATE_UPGRADING || state == STATE_SELLING )
			baseAnimator = new FSpriteAnimator(BASE_UPGRADING_ANIMATION);
		else if ( this.level == MAX_LEVEL )
			baseAnimator = new OneFrameFSpriteAnimator(BASE_MAX_LEVEL_ANIMATION);
		else
			baseAnimator = new OneFrameFSpriteAnimator(BASE_READY_ANIMATION);
		
		baseAnimator.target = this.baseSprite;
		// The frame is applied immediately, so the base changes look before the next animator
		// Update.
		baseSprite.SetElementByName( baseAnimator.GetCurrentFrame() );
		
		return baseAnimator;
	}
	
	public int serialUID { get {return _serialUID;} set{_serialUID=value;} }
	
	public virtual void Save(Serializer serializer, string keyPrefix) {
		serializer.SaveInt(keyPrefix, "x", _position.x);
		serializer.SaveInt(keyPrefix, "y", _position.y);
		serializer.SaveFloat(keyPrefix, "cx", _centrePoint.x);
		serializer.SaveFloat(keyPrefix, "cy", _centrePoint.y);
		serializer.SaveInt(keyPrefix, "l", this.level);
		serializer.SaveInt(keyPrefix, "k", kills);
		serializer.SaveInt(keyPrefix, "s", state);
		serializer.SaveFloat(keyPrefix, "se", stateElapsed);
		// The target is stored through the serializer as a serializable item, so it can be
		// restored by LoadSerializableItem in Load.
		serializer.SaveSerializableItem(keyPrefix, "st", selectedTarget);
	}
	
	/// <summary>
	/// SetPosition recomputes the centre point, and the saved cx and cy then overwrite it. The
	/// state is assigned directly rather than through SetState, so the saved stateElapsed is kept;
	/// the base animator is then rebuilt for the loaded state and level.
	/// </summary>
	public virtual void Load(Serializer serializer, string keyPrefix) {
		int x = serializer.LoadInt(keyPrefix, "x");
		int y = serializer.LoadInt(keyPrefix, "y");
		this.SetPosition(x, y);
		_centrePoint.Set( serializer.LoadFloat(keyPrefix, "cx"), serializer.LoadFloat(keyPrefix, "cy") );
		// The level setter clamps the loaded value and, in subclasses that override it, swaps the
		// turret element.
		level = serializer.LoadInt(keyPrefix, "l");
		kills = serializer.LoadInt(keyPrefix, "k");
		state = serializer.LoadInt(keyPrefix, "s");
		stateElapsed = serializer.LoadFloat(keyPrefix, "se");
		CreateBaseAnimator();
		selectedTarget = (Creep)serializer.LoadSerializableItem(keyPrefix, "st");
	}
}
