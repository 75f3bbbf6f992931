/*
 * Base for creep effects. Each Update adds the elapsed time to the effect's age and marks it dead
 * once age passes maxAge, unless maxAge equals NO_MAX_AGE. The three stat hooks return their input
 * unchanged until a subclass overrides them. The owning creep folds these hooks over its stats and
 * removes dead effects.
 */
using System;

public abstract class BaseCreepEffect : CreepEffect, Serializable
{
	public static float NO_MAX_AGE = -1;
	
	protected Creep parent;
	
	protected float maxAge;
	protected float age;
	
	protected bool alive;
	
	protected int _serialUID;
	
	public BaseCreepEffect() : base()
	{
		// Defaults to a lifetime of 1000 seconds of updates. An effect lives indefinitely only
		// when maxAge is set to NO_MAX_AGE.
		maxAge = 1000;
		age = 0;
		alive = true;
	}
	
	public void SetParent(Creep parent)
	{
		this.parent = parent;
	}
	
	public void Update(float seconds)
	{
		age += seconds;
		
		// The test is strictly greater: with maxAge 2, an age of exactly 2 is still alive.
		if(maxAge != NO_MAX_AGE && age > maxAge)
		{
			alive = false;
		}
	}
	
	public float GetMaxAge()
	{
		return maxAge;
	}
	
	public void SetMaxAge(float maxAge)
	{
		this.maxAge = maxAge;
	}
	
	public float GetAge()
	{
		return age;
	}
	
	public void SetAge(float age)
	{
		this.age = age;
	}
	
	public float GetAgeFraction()
	{
		// With NO_MAX_AGE this comes out as minus age.
		return age / maxAge;
	}
	
	public bool IsAlive()
	{
		return alive;
	}
	
	public void SetAlive(bool alive)
	{
		this.alive = alive;
	}
	
	public virtual float GetMaxSpeed(float currentMaxSpeed)
	{
		return currentMaxSpeed;
	}
	
	public virtual float GetArmour(float currentArmour)
	{
		return currentArmour;
	}
	
	public virtual float GetHealRate(float currentHealRate)
	{
		return currentHealRate;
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
		serializer.SaveSerializableItem(keyPrefix, "p", parent);
		
		serializer.SaveFloat(keyPrefix, "ma", maxAge);
		serializer.SaveFloat(keyPrefix, "a", age);
		
		serializer.SaveBoolean(keyPrefix, "al", alive);
	}
	
	public virtual void Load(Serializer serializer, string keyPrefix)
	{
		parent = (Creep)serializer.LoadSerializableItem(keyPrefix, "p");
		
		maxAge = serializer.LoadFloat(keyPrefix, "ma");
		age = serializer.LoadFloat(keyPrefix, "a");
		
		alive = serializer.LoadBoolean(keyPrefix, "al");
	}
}
