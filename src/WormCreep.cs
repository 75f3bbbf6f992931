/*
 * A fast creep whose armour equals its level and whose visual switches between open and turtled
 * states on timers. Each update, it compares the visual's turtled flag before and after the base
 * update. On a change it applies or removes a fourfold armour gain and a tenfold speed loss. It
 * passes its timer lengths to the visual before each container update, and saves them under "ti"
 * and "uti".
 */
using Daldenix;
using UnityEngine;

public class WormCreep : BaseCreep
{
	protected float turtleInterval;
	protected float unturtleInterval;

	public WormCreep()
	{
	}

	public WormCreep(Board parent, int level, float maxLifeMultiplier, float cashBountyMultiplier) :
	base(parent, level, maxLifeMultiplier, cashBountyMultiplier)
	{
		SetStats();
	}

	public override void SetStats()
	{
		maxSpeed = 1.5f;
		SetDefaultLifeAmount(25.0f);
		armour = level;
		unturtleInterval = 5.0f;
		// Time spent turtled grows with level. For example, level 20 gives 2 + 1 = 3 s, while the
		// open time is always 5 s.
		turtleInterval = 2.0f + level * 0.05f;
		SetDefaultPowerBounty();
		scale = BaseCreep.GetDefaultScale(level);
	}

	public override string GetName()
	{
		return "WORM";
	}

	public override void Update(float seconds)
	{
		// The cast requires the container to be a WormCreepFContainerVisual, made by
		// CreateContainer, before Update runs.
		WormCreepFContainerVisual myContainer = (WormCreepFContainerVisual)baseCreepContainer;
		// Reading the flag before and after base.Update catches a switch made during that call
		// exactly once.
		bool wasTurtled = myContainer.isTurtled;
		base.Update(seconds);
		
		if (myContainer.isTurtled && !wasTurtled)
		{
			// Turtling and opening undo each other: armour 20 becomes 80 and then 20 again, and
			// speed 1.5 becomes 0.15 and then 1.5.
			armour *= 4;
			maxSpeed *= 0.1f;
		}
		else if (!myContainer.isTurtled && wasTurtled)
		{
			armour *= 0.25f;
			maxSpeed *= 10;
		}
	}

	public override Creep Duplicate()
	{
		Creep duplicateCreep = new WormCreep(_parent, level, maxLifeMultiplier, powerBountyMultiplier);
		duplicateCreep.SetMaxLife(maxLife);
		duplicateCreep.SetScoreBounty(scoreBounty);
		duplicateCreep.SetPowerBounty(powerBounty);
		duplicateCreep.scale = scale;
		return duplicateCreep;
	}

	public override void CreateContainer()
	{
		_baseCreepContainer = new WormCreepFContainerVisual();
		_baseCreepContainer.CreateAndAddChildren(level);
		_container = _baseCreepContainer;
	}

	public override void UpdateContainer(float seconds)
	{
		WormCreepFContainerVisual myContainer = (WormCreepFContainerVisual)_baseCreepContainer;
		// The intervals are copied on every update, so values set by Load reach the visual before
		// it uses them.
		myContainer.turtleInterval = turtleInterval;
		myContainer.unturtleInterval = unturtleInterval;
		base.UpdateContainer(seconds);
	}

	public override void Save(Serializer serializer, string keyPrefix)
	{
		base.Save(serializer, keyPrefix);

		serializer.SaveFloat(keyPrefix, "ti", turtleInterval);
		serializer.SaveFloat(keyPrefix, "uti", unturtleInterval);
	}

	public override void Load(Serializer serializer, string keyPrefix)
	{
		base.Load(serializer, keyPrefix);

		turtleInterval = serializer.LoadFloat(keyPrefix, "ti");
		unturtleInterval = serializer.LoadFloat(keyPrefix, "uti");
	}
}
