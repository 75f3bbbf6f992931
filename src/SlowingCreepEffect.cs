/*
 * A creep effect that multiplies the creep's maximum speed by a stored factor, and saves and loads
 * that factor under "sf" after the base data.
 */
using Daldenix;
using UnityEngine;

public class SlowingCreepEffect : BaseCreepEffect
{
	protected float speedFactor;

	public SlowingCreepEffect()
	{
	}

	public SlowingCreepEffect(float speedFactor)
	{
		this.speedFactor = speedFactor;
	}

	public override float GetMaxSpeed(float currentMaxSpeed)
	{
		// For example, a speed of 1.5 with a factor of 0.5 gives 0.75. The parameterless
		// constructor leaves the factor at 0 until Load sets it.
		return currentMaxSpeed * speedFactor;
	}

	public override void Save(Serializer serializer, string keyPrefix)
	{
		base.Save(serializer, keyPrefix);
		serializer.SaveFloat(keyPrefix, "sf", speedFactor);
	}

	public override void Load(Serializer serializer, string keyPrefix)
	{
		base.Load(serializer, keyPrefix);
		speedFactor = serializer.LoadFloat(keyPrefix, "sf");
	}
}
