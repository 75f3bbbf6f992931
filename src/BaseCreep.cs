/*
 * Models one enemy that walks a tile path on a board, with its stats changed by a list of attached
 * effects, and keeps an optional visual in step with it. Each Update runs in a fixed order: it
 * ages and prunes the effects and refreshes the slowed flag, moves along the path at the
 * effect-adjusted speed, heals, and then repositions and recolours the visual. This order means
 * the visual always shows the movement and slow state of the current frame. Subclasses supply
 * SetStats, GetName and Duplicate, and use the protected helpers to derive life, bounty and scale
 * from level. Save and Load use the same key for each field under a caller's prefix, so any change
 * to one must be matched in the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseCreep : Creep, HasFContainerVisual, Serializable, Mover
{
	/// <summary>
	/// State codes stored in state. STATE_DEAD turns Hit into a no-op. Nothing in this class sets
	/// STATE_SLOWED, because slowing is tracked in isSlowed.
	/// </summary>
	public static int STATE_NORMAL = 0;
	public static int STATE_SLOWED = 1;
	public static int STATE_DEAD = 2;
	
	/// <summary>
	/// START_LEVEL is the floor the constructor raises level to, and MAX_NORMAL_LEVEL caps the life
	/// exponent in SetDefaultLifeAmount.
	/// </summary>
	public static int START_LEVEL = 1;
	public static int MAX_NORMAL_LEVEL = 50;
	/// <summary>
	/// GetDefaultScale combines these three values. The ramp value is also the per-level step of
	/// the life exponent.
	/// </summary>
	public static float CREEP_SCALE_START = 1.3f;
	public static float CREEP_SCALE_LEVEL_RAMP = 0.006f;
	public static float CREEP_SCALE_MAX = 2.4f;
	
	/**
	 * Parent Board
	 */
	protected Board _parent;
	
	/**
	 * The level of this Creep. Affects stats,
	 * although this does not appear to be a typical
	 * leveling up mechanic.
	 */
	protected int _level;
	
	/**
	 * The current Creep State
	 */
	protected int state = STATE_NORMAL;
	
	/**
	 * The current position of the creep.
	 */
	protected Vector2 _position = new Vector2();
	
	/**
	 * The center point of the creep.
	 */
	protected Vector2 _centrePoint = new Vector2();
	
	/**
	 * Maximum life points.
	 */
	protected float maxLife = 10;
	
	/**
	 * Current life points.
	 */
	protected float currentLife = 10;
	
	/**
	 * Maximum speed.
	 */
	protected float maxSpeed = 1;
	
	/// <summary>
	/// GetArmour and GetHealRate fold effect modifiers over these base values, while Hit and
	/// ApplyHealRate read the fields directly.
	/// </summary>
	protected float armour;
	
	protected float healRate;
	
	/// <summary>
	/// Visual size multiplier, also used at half its value to size the death particles.
	/// </summary>
	protected float _scale;
	
	/// <summary>
	/// Effects are kept in the order they were added. Every stat getter folds them over its base
	/// value in that order, and ApplyCreepEffects removes those that are no longer alive.
	/// </summary>
	protected List<CreepEffect> creepEffectList = new List<CreepEffect>();
	
	/// <summary>
	/// currentPathStepIndex is the index of the step being walked towards. atDestination turns true
	/// once that index reaches the path length, and MoveAlongPath stops moving from then on.
	/// </summary>
	protected PathFinderPath path;
	protected int currentPathStepIndex;
	protected bool atDestination;
	
	/// <summary>
	/// powerBounty comes from SetDefaultPowerBounty or SetPowerBounty. scoreBounty is set in the
	/// constructor and can be replaced through SetScoreBounty.
	/// </summary>
	protected int powerBounty;
	protected int scoreBounty;
	
	protected CreepEntrance originatingEntrance;
	
	/// <summary>
	/// Stored at construction and applied by SetDefaultLifeAmount and SetDefaultPowerBounty. They
	/// are saved, so a reloaded creep keeps them.
	/// </summary>
	protected float maxLifeMultiplier;
	protected float powerBountyMultiplier;
	
	protected int waveNumber;
	
	/// <summary>
	/// Recomputed on every ApplyCreepEffects call and read by UpdateContainer to pick the body
	/// colour.
	/// </summary>
	protected bool isSlowed;
	
	/// <summary>
	/// Once baseCreepContainer is assigned, both fields refer to the same object.
	/// </summary>
	protected FContainer _container;
	protected BaseCreepFContainerVisual _baseCreepContainer;
	
	protected int _serialUID;
	
	/// <summary>
	/// Leaves level, multipliers and parent at their defaults. Load can fill in the saved fields
	/// afterwards, but parent is not among them.
	/// </summary>
	public BaseCreep() : base()
	{
		
	}
	
	public BaseCreep(Board parent, int level, float maxLifeMultiplier, float cashBountyMultiplier) : base()
	{
		this.maxLifeMultiplier = maxLifeMultiplier;
		this.powerBountyMultiplier = cashBountyMultiplier;
		
		// Assigned through the property and then raised to START_LEVEL if below it, so level 0 is
		// stored as 1.
		this.level = level;
		
		if(this.level < START_LEVEL)
		{
			this.level = START_LEVEL;
		}
		
		_parent = parent;
		
		// Here level is the constructor parameter, which hides the property, so the value before
		// clamping is used: a level of 0 gives scoreBounty 0, while the creep's level becomes 1.
		scoreBounty = level * 5;
	}
	
	public Board parent
	{
		get
		{
			return _parent;
		}
		set
		{
			_parent = value;
		}
	}
	
	public int level
	{
		set
		{
			_level = value;
		}
		get
		{
			return _level;
		}
	}
	
	public int GetState()
	{
		return state;
	}
	
	public void SetState(int state)
	{
		this.state = state;
	}
	
	public Vector2 position
	{
		get
		{
			return _position;
		}
	}
	
	public Vector2 centrePoint
	{
		get
		{
			return _centrePoint;
		}
	}
	
	/**
	  * Sets the absoloute position in tiles.
	  */
	public void SetPosition(float x, float y)
	{
		// Sets two coordinate forms. _position is in plain tile units. _centrePoint is shifted by
		// 10 tiles on each axis and has its y flipped. Example: x=3, y=4 gives a centre of (-6.5,
		// 5.5).
		_position.Set(x, y);
		
		//0.5 is treated as the center of the tile
		_centrePoint.Set(-10f + x + 0.5f, 10f - (y + 0.5f));
	}
	
	/**
	 * Gets the maximum amount of life.
	 * @return max life
	 */
	public float GetMaxLife()
	{
		return maxLife;
	}
	
	/**
	 * Sets the maximum amount of life.
	 * @param maxLife
	 */
	public void SetMaxLife(float maxLife)
	{
		// Setting the maximum also refills current life, so calling this mid-game heals fully.
		this.maxLife = maxLife;
		this.currentLife = maxLife;
	}
	
	/**
	 * Gets the current amount of life.
	 * @return current life
	 */
	public float GetCurrentLife()
	{
		return currentLife;
	}
	
	public float GetCurrentLifeProportion()
	{
		// With maxLife at 0, the float division yields infinity or NaN instead of throwing.
		return currentLife / maxLife;
	}
	
	/**
	 * Gets the maximum amount of speed.
	 * @return max speed
	 */
	public float GetMaxSpeed()
	{
		//accumulate speed modifiers
		float tempMaxSpeed = maxSpeed;
		
		// Each effect receives the running value, so order matters. On a base of 2, an effect that
		// halves followed by one that adds 1 gives 2, while the reverse order gives 1.5.
		for(int i = 0; i < creepEffectList.Count; i++)
		{
			CreepEffect creepEffect = creepEffectList[i];
			
			tempMaxSpeed = creepEffect.GetMaxSpeed(tempMaxSpeed);
		}
		
		return tempMaxSpeed;
	}
	
	public float GetArmour()
	{
		//accumulate armour modifiers
		float tempArmour = armour;
		
		// Same ordered fold as GetMaxSpeed, applied to armour.
		for(int i = 0; i < creepEffectList.Count; i++)
		{
			CreepEffect creepEffect = creepEffectList[i];
			
			tempArmour = creepEffect.GetArmour(tempArmour);
		}
		
		return tempArmour;
	}
	
	public float GetHealRate()
	{
		//accumulate heal rate modifiers
		float tempHealRate = healRate;
		
		// Same ordered fold as GetMaxSpeed, applied to heal rate.
		for(int i = 0; i < creepEffectList.Count; i++)
		{
			CreepEffect creepEffect = creepEffectList[i];
			
			tempHealRate = creepEffect.GetHealRate(tempHealRate);
		}
		
		return tempHealRate;
	}
	
	public void Die()
	{
		//remove this creep and make all towers reset
		currentLife = 0;
		
		// Marks the creep dead before the side effects run, so any later Hit returns false at
		// once. Path and effects are left as they are.
		SetState(STATE_DEAD);
		
		// The centre point is in tiles around the board middle, so scaling by tile size and adding
		// BOARD_POS gives the particle position.
		ParticleUtils.AddCreepDeathParticles(UIConstants.BOARD_POS.x + this._centrePoint.x * UIConstants.BOARD_TILE_SIZE,
			UIConstants.BOARD_POS.y + this._centrePoint.y * UIConstants.BOARD_TILE_SIZE,
			this._scale * 0.5f);
		
		GameSounds.PlayCreepDeath();
		
		// A creep whose visual was never created skips removal.
		if(_baseCreepContainer != null)
		{
			_baseCreepContainer.RemoveFromContainer();
		}
	}
	
	/// <summary>
	/// Starts again at step 0 and clears atDestination, so a creep that had arrived can walk again.
	/// </summary>
	public void SetPath(PathFinderPath path)
	{
		this.path = path;
		
		currentPathStepIndex = 0;
		atDestination = false;
	}
	
	public void SetPath(PathFinderPath path, int pathStepIndex)
	{
		// Clamps the index into 0..length-1. For a 5-step path, -2 becomes 0 and 9 becomes 4. For
		// an empty path the upper clamp gives -1.
		if(pathStepIndex < 0)
		{
			pathStepIndex = 0;
		}
		else if(pathStepIndex >= path.getLength())
		{
			pathStepIndex = path.getLength() - 1;
		}
		
		this.path = path;
		
		currentPathStepIndex = pathStepIndex;
		atDestination = false;
	}
	
	public virtual void Update(float seconds)
	{
		// Effects run first so that speed and the slowed flag are current before movement and
		// drawing.
		ApplyCreepEffects(seconds);
		MoveAlongPath(seconds);
		ApplyHealRate(seconds);
		
		UpdateContainer(seconds);
	}
	
	public bool IsAtDestination()
	{
		return atDestination;
	}
	
	public int GetPowerBounty()
	{
		return powerBounty;
	}
	
	public void SetPowerBounty(int cash)
	{
		this.powerBounty = cash;
	}
	
	public int GetScoreBounty()
	{
		return scoreBounty;
	}
	
	public void SetScoreBounty(int score)
	{
		this.scoreBounty = score;
	}

	public abstract void SetStats();
	
	public abstract string GetName();
	
	public abstract Creep Duplicate();
	
	public void AddCreepEffect(CreepEffect creepEffect)
	{
		// The effect is given this creep as its parent before it joins the list. Adding the same
		// instance twice makes it apply twice.
		creepEffect.SetParent(this);
		
		creepEffectList.Add(creepEffect);
	}
	
	/**
	 * Hits the Creep with the given damage.
	 * @param damage
	 */
	public virtual bool Hit(float damage, float armourPiercingFraction)
	{
		// Returns true only on the hit that kills. Example: damage 10, piercing fraction 0.2,
		// armour 5. The piercing part is 2 and the rest is 10-2-5=3, so effective damage is 5 and
		// life falls by 10. With armour 9 the rest is -1 and is dropped, leaving effective damage
		// 2, and life still falls by 10. Life is untouched only when effective damage is 0, for
		// example with no piercing and armour of at least the damage. The armour used is the raw
		// field, not GetArmour.
		bool killed = false;
		
		if(state != STATE_DEAD)
		{
			//if greater than things like armour... apply damage, otherwise is a no-op
			float effectiveDamage = 0;
			
			float armourPiercingDamage = damage * armourPiercingFraction;
			float nonArmourPiercingDamage = damage - armourPiercingDamage - armour;
			
			effectiveDamage = armourPiercingDamage;
			
			if(nonArmourPiercingDamage > 0)
			{
				effectiveDamage += nonArmourPiercingDamage;
			}
			
			if(effectiveDamage > 0)
			{
				//reduce life by using full damage, not effective amount
				this.currentLife -= damage;
				
				//check death
				if (this.currentLife <= 0)
				{
					Die();
					
					killed = true;
				}
			}
		}
		
		return killed;
	}
	
	protected void ApplyHealRate(float seconds)
	{
		// Heals by healRate times seconds, capped at maxLife. The base field is used and state is
		// not checked.
		float heal = healRate * seconds;
		
		currentLife += heal;
		
		if(currentLife > maxLife)
		{
			currentLife = maxLife;
		}
	}
	
	protected bool MoveAlongPath(float seconds)
	{
		// Spends this frame's travel distance across as many steps as it covers, snapping to each
		// step reached and carrying the remainder forward. Example: speed 2 for 1 second, next
		// step 0.5 away and the one after 3 beyond it. The creep reaches the first step with 1.5
		// left and stops halfway to the second. Returns atDestination.
		if(path != null)
		{
			Vector2 nextPathStepPosition;
			nextPathStepPosition = new Vector2();
			
			float moveDistance = GetMaxSpeed() * seconds;
			
			while(!atDestination && moveDistance > 0)
			{
				//get current path step
				Step currentPathStep = path.getStep(currentPathStepIndex);
				
				//calculate distance to step
				nextPathStepPosition.Set(currentPathStep.getX(), currentPathStep.getY());
				float distanceToStep = Vector2.Distance(_position, nextPathStepPosition);
				
				// The test is strictly greater. When the distances are equal, the else branch
				// interpolates with proportion 1 and lands on the step without advancing the
				// index. The next frame then finds distance 0 and advances.
				if(moveDistance > distanceToStep)
				{
					SetPosition(currentPathStep.getX(), currentPathStep.getY());
					
					moveDistance -= distanceToStep;
				
					//at step position, increment the index
					currentPathStepIndex++;
					
					//if that was the last step, mark this creep as at the end destination
					if(currentPathStepIndex == path.getLength())
					{
						atDestination = true;
					}
				}
				else
				{
					// Linear interpolation towards the step. distanceToStep cannot be 0 here,
					// because a zero distance with positive moveDistance takes the branch above.
					float proportionDistance = moveDistance / distanceToStep;
					
					float inverseProportion = 1 - proportionDistance;
					
					SetPosition(proportionDistance * nextPathStepPosition.x + inverseProportion * _position.x,
						proportionDistance * nextPathStepPosition.y + inverseProportion * _position.y);
					
					break;
				}
			}
		}
		
		return atDestination;
	}
	
	protected void ApplyCreepEffects(float seconds)
	{
		// Cleared on every pass so the flag reflects only the effects still alive after this
		// update.
		isSlowed = false;
		
		for(int i = 0; i < creepEffectList.Count; i++)
		{
			CreepEffect creepEffect = creepEffectList[i];
			creepEffect.Update(seconds);
			
			// Each effect is aged first. One that expires is removed, and i is stepped back so the
			// element that moves into its slot is not skipped.
			if(creepEffect.IsAlive() == false)
			{
				creepEffectList.RemoveAt(i);
				
				i--;
			}
			else
			{
				//check slow
				if(!isSlowed && "SlowingCreepEffect".Equals(creepEffect.GetType().Name))
				{
					isSlowed = true;
				}
			}
		}
	}
	
	protected bool IsSlowed()
	{
		return isSlowed;
	}
	
	public void SetOriginatingEntrance(CreepEntrance creepEntrance)
	{
		this.originatingEntrance = creepEntrance;
	}
	
	public CreepEntrance GetOriginatingEntrance()
	{
		return originatingEntrance;
	}
	
	public float scale
	{
		set
		{
			_scale = value;
		}
		get
		{
			return _scale;
		}
	}
	
	/**
	 * Sets the default max life for this Creep.
	 * */
	protected void SetDefaultLifeAmount(float baseMaxLife)
	{
		// Example: base 10 at level 11 gives relativeLevel 10 and life 10*(10*0.2+1)=30. The
		// exponent is 10*0.006+1=1.06, and 30^1.06 is about 36.8, which is then multiplied by
		// maxLifeMultiplier. relativeLevel is compared against START_LEVEL (1), so levels 1 and 2
		// get only the multiplier. Above MAX_NORMAL_LEVEL the exponent is held at 1.3 while the
		// linear factor keeps rising.
		int relativeLevel = level - START_LEVEL;
		
		this.maxLife = baseMaxLife;
		
		if(relativeLevel > START_LEVEL)
		{
			maxLife *= ((relativeLevel * 0.2f) + 1);
			
			float exponent = relativeLevel * CREEP_SCALE_LEVEL_RAMP;
			
			if(level > MAX_NORMAL_LEVEL)
			{
				exponent = MAX_NORMAL_LEVEL * CREEP_SCALE_LEVEL_RAMP;
			}
			
			exponent++;
			
			//Exponential Growth of hp
			maxLife = (float)Math.Pow(maxLife, exponent);
		}
		
		maxLife *= maxLifeMultiplier;
		
		currentLife = maxLife;
	}
	
	protected void SetDefaultPowerBounty()
	{
		// Divides by 5f so the fraction survives, then rounds up: level 7 with multiplier 1 gives
		// 1.4, which becomes 2. Any positive level with a positive multiplier earns at least 1.
		float powerFloat = level / 5f;
		powerFloat *= powerBountyMultiplier;
		
		this.powerBounty = (int)Math.Ceiling(powerFloat);
	}
	
	public int GetWaveNumber()
	{
		return waveNumber;
	}

	public void SetWaveNumber(int waveNumber)
	{
		this.waveNumber = waveNumber;
	}
	
	protected static float GetDefaultScale(int level)
	{
		// Example: level 1 gives 1.3 and level 101 gives 1.9. From level 185 (1.3+0.006*184 is
		// 2.404) the cap of 2.4 applies.
		int relativeLevel = level - START_LEVEL;
		
		float scale = CREEP_SCALE_START + (CREEP_SCALE_LEVEL_RAMP * relativeLevel);
		
		if(scale > CREEP_SCALE_MAX)
		{
			scale = CREEP_SCALE_MAX;
		}
		
		return scale;
	}
	
	public FContainer container
	{
		// The setter ignores its value. Assign through baseCreepContainer, which sets both fields.
		set
		{
			
		}
		
		get
		{
			return _container;
		}
	}
	
	public BaseCreepFContainerVisual baseCreepContainer
	{
		set
		{
			_baseCreepContainer = value;
			_container = value;
		}
		
		get
		{
			return _baseCreepContainer;
		}
	}
	
	public virtual void CreateContainer()
	{
		// Builds a new visual sized by the current level, so level should be final first. The
		// visual is not attached to any parent here.
		baseCreepContainer = new BaseCreepFContainerVisual();
		baseCreepContainer.CreateAndAddChildren(level);
	}
	
	public virtual void UpdateContainer(float seconds)
	{
		if(_baseCreepContainer != null)
		{
			_baseCreepContainer.UpdateAnimations(seconds);
			
			// Maps _position to container units around the board middle, with y flipped and 0.5
			// added to reach the tile centre.
			float x = -UIConstants.BOARD_HALF_SIZE + (_position.x + 0.5f) * UIConstants.BOARD_TILE_SIZE;
			float y = UIConstants.BOARD_HALF_SIZE - (_position.y + 0.5f) * UIConstants.BOARD_TILE_SIZE;
			
			_baseCreepContainer.x = x;
			_baseCreepContainer.y = y;
			_baseCreepContainer.scale = scale;
			
			if(isSlowed)
			{
				// The body colour is written on every call, so the tint clears in the first frame
				// after the last slowing effect expires.
				_baseCreepContainer.bodySprite.color = BaseCreepFContainerVisual.SLOWED_COLOR;
			}
			else
			{
				_baseCreepContainer.bodySprite.color = UnityEngine.Color.black;
			}
			
			_baseCreepContainer.UpdateHealthBar(currentLife / maxLife);  
		}
	}
	
	public int serialUID
	{
		set
		{
			_serialUID = value;
		}
		
		get
		{
			return _serialUID;
		}
	}
	
	public virtual void Save(Serializer serializer, string keyPrefix)
	{
		// path and parent are not saved. SetPath(path) resets currentPathStepIndex to 0, so
		// restoring the saved index needs SetPath(path, index).
		serializer.SaveInt(keyPrefix, "l", level);
		serializer.SaveInt(keyPrefix, "s", state);
		
		serializer.SaveFloat(keyPrefix, "x", _position.x);
		serializer.SaveFloat(keyPrefix, "y", _position.y);
		
		serializer.SaveFloat(keyPrefix, "cx", _centrePoint.x);
		serializer.SaveFloat(keyPrefix, "cy", _centrePoint.y);
		
		serializer.SaveFloat(keyPrefix, "ml", maxLife);
		serializer.SaveFloat(keyPrefix, "cl", currentLife);
		
		serializer.SaveFloat(keyPrefix, "ms", maxSpeed);
		serializer.SaveFloat(keyPrefix, "a", armour);
		serializer.SaveFloat(keyPrefix, "h", healRate);
		
		serializer.SaveFloat(keyPrefix, "sc", _scale);
		
		serializer.SaveInt(keyPrefix, "cpsi", currentPathStepIndex);
		serializer.SaveBoolean(keyPrefix, "ad", atDestination);
		
		serializer.SaveInt(keyPrefix, "pb", powerBounty);
		serializer.SaveInt(keyPrefix, "sb", scoreBounty);
		
		serializer.SaveSerializableItem(keyPrefix, "oe", originatingEntrance);
		serializer.SaveSerializableList(keyPrefix, "ceL", creepEffectList);
		
		serializer.SaveFloat(keyPrefix, "mlm", maxLifeMultiplier);
		serializer.SaveFloat(keyPrefix, "pbm", powerBountyMultiplier);
		
		serializer.SaveInt(keyPrefix, "w", waveNumber);
		
		serializer.SaveBoolean(keyPrefix, "is", isSlowed);
	}
	
	public virtual void Load(Serializer serializer, string keyPrefix)
	{
		// Writes the fields directly, so the clamping in the constructor and the refill in
		// SetMaxLife are not applied again. The existing effect list is passed in to be filled,
		// and effects bring back their parent from their own saved data rather than through
		// AddCreepEffect.
		level = serializer.LoadInt(keyPrefix, "l");
		state = serializer.LoadInt(keyPrefix, "s");
		
		_position.Set(serializer.LoadFloat(keyPrefix, "x"), serializer.LoadFloat(keyPrefix, "y"));
		_centrePoint.Set(serializer.LoadFloat(keyPrefix, "cx"), serializer.LoadFloat(keyPrefix, "cy"));
		
		maxLife = serializer.LoadFloat(keyPrefix, "ml");
		currentLife = serializer.LoadFloat(keyPrefix, "cl");
		
		maxSpeed = serializer.LoadFloat(keyPrefix, "ms");
		armour = serializer.LoadFloat(keyPrefix, "a");
		healRate = serializer.LoadFloat(keyPrefix, "h");
		
		_scale = serializer.LoadFloat(keyPrefix, "sc");
		
		currentPathStepIndex = serializer.LoadInt(keyPrefix, "cpsi");
		atDestination = serializer.LoadBoolean(keyPrefix, "ad");
		
		powerBounty = serializer.LoadInt(keyPrefix, "pb");
		scoreBounty = serializer.LoadInt(keyPrefix, "sb");
		
		originatingEntrance = (CreepEntrance)serializer.LoadSerializableItem(keyPrefix, "oe");
		serializer.LoadSerializableList(keyPrefix, "ceL", creepEffectList);
		
		maxLifeMultiplier = serializer.LoadFloat(keyPrefix, "mlm");
		powerBountyMultiplier = serializer.LoadFloat(keyPrefix, "pbm");
		
		waveNumber = serializer.LoadInt(keyPrefix, "w");
		
		isSlowed = serializer.LoadBoolean(keyPrefix, "is");
	}
}
