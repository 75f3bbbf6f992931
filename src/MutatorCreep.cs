/*
 * A creep with speed 1 and a base life of 30 that heals at a rate growing with its level, drawn
 * with the mutating body visual.
 */
using Daldenix;
using UnityEngine;

public class MutatorCreep : BaseCreep
{
	public MutatorCreep()
	{
	}

	public MutatorCreep(Board parent, int level, float maxLifeMultiplier, float powerBountyMultiplier) :
	base(parent, level, maxLifeMultiplier, powerBountyMultiplier)
	{
		SetStats();
	}

	public override void SetStats()
	{
		maxSpeed = 1.0f;
		healRate = 0.005f;
		SetDefaultLifeAmount(30.0f);

		int levelDifference = level - START_LEVEL;
		if (level > START_LEVEL)
		{
			// The heal rate rises 10% per level above START_LEVEL. For example, 10 levels above
			// gives 0.005 × 2 = 0.01.
			healRate *= levelDifference * 0.1f + 1;
		}

		SetDefaultPowerBounty();
		scale = BaseCreep.GetDefaultScale(level);
	}

	public override string GetName()
	{
		return "MUTATOR";
	}

	/// <summary>
	/// The copy first gets level-based stats from its constructor, then takes this creep's current
	/// life, bounties and scale.
	/// </summary>
	public override Creep Duplicate()
	{
		Creep duplicateCreep = new MutatorCreep(_parent, level, maxLifeMultiplier, powerBountyMultiplier);
		duplicateCreep.SetMaxLife(maxLife);
		duplicateCreep.SetScoreBounty(scoreBounty);
		duplicateCreep.SetPowerBounty(powerBounty);
		duplicateCreep.scale = scale;
		return duplicateCreep;
	}

	/// <summary>
	/// The visual is built for this creep's level, and the same object is stored as both the
	/// base-creep container and the general container.
	/// </summary>
	public override void CreateContainer()
	{
		_baseCreepContainer = new MutatorCreepFContainerVisual();
		_baseCreepContainer.CreateAndAddChildren(level);
		_container = _baseCreepContainer;
	}
}
