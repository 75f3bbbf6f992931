/*
 * A creep with a base life of 50 whose speed starts at 1 and grows slightly with its level, drawn
 * with a one-frame body visual.
 */
using Daldenix;
using UnityEngine;

public class VirusCreep : BaseCreep
{
	public VirusCreep()
	{
	}

	public VirusCreep(Board parent, int level, float maxLifeMultiplier, float cashBountyMultipler) :
	base(parent, level, maxLifeMultiplier, cashBountyMultipler)
	{
		SetStats();
	}

	public override void SetStats()
	{
		maxSpeed = 1.0f;
		SetDefaultLifeAmount(50.0f);

		int levelDifference = level - START_LEVEL;
		if (level > START_LEVEL)
		{
			// Speed rises 1% per level above START_LEVEL. For example, 20 levels above gives 1.0 ×
			// 1.2 = 1.2.
			maxSpeed *= levelDifference * 0.01f + 1;
		}

		SetDefaultPowerBounty();
		scale = BaseCreep.GetDefaultScale(level);
	}

	public override string GetName()
	{
		return "VIRUS";
	}

	public override Creep Duplicate()
	{
		Creep duplicateCreep = new VirusCreep(_parent, level, maxLifeMultiplier, powerBountyMultiplier);
		duplicateCreep.SetMaxLife(maxLife);
		duplicateCreep.SetScoreBounty(scoreBounty);
		duplicateCreep.SetPowerBounty(powerBounty);
		duplicateCreep.scale = scale;
		return duplicateCreep;
	}

	public override void CreateContainer()
	{
		_baseCreepContainer = new VirusCreepFContainerVisual();
		_baseCreepContainer.CreateAndAddChildren(level);
		_container = _baseCreepContainer;
	}
}
