/*
 * A slow creep with a base life of 50. When a hit kills it, it splits into two bounty-free
 * children at half its level. One child is placed halfway back toward the previous path step and
 * the other halfway toward the next. Both children are added to the same board and continue along
 * the same path.
 */
using Daldenix;
using UnityEngine;

public class TrojanCreep : BaseCreep
{
	public TrojanCreep()
	{
	}

	public TrojanCreep(Board parent, int level, float maxLifeMultiplier, float cashBountyMultiplier) :
	base(parent, level, maxLifeMultiplier, cashBountyMultiplier)
	{
		SetStats();
	}

	public override void SetStats()
	{
		maxSpeed = 0.75f;
		SetDefaultLifeAmount(50.0f);
		SetDefaultPowerBounty();
		scale = BaseCreep.GetDefaultScale(level);
	}

	public override string GetName()
	{
		return "TROJAN";
	}

	public override Creep Duplicate()
	{
		Creep duplicateCreep = new TrojanCreep(_parent, level, maxLifeMultiplier, powerBountyMultiplier);
		duplicateCreep.SetMaxLife(maxLife);
		duplicateCreep.SetScoreBounty(scoreBounty);
		duplicateCreep.SetPowerBounty(powerBounty);
		duplicateCreep.scale = scale;
		return duplicateCreep;
	}

	public override void CreateContainer()
	{
		_baseCreepContainer = new TrojanCreepFContainerVisual();
		_baseCreepContainer.CreateAndAddChildren(level);
		_container = _baseCreepContainer;
	}

	public override bool Hit(float damage, float armourPiercingFraction)
	{
		// The base class decides whether this hit killed the creep. Splitting happens only on that
		// death result.
		bool isDead = base.Hit(damage, armourPiercingFraction);
		if (isDead)
		{
			Creep child1 = null;
			// Integer halving decides the child type. For example, level 15 gives two level-7
			// viruses, while level 25 gives two level-12 trojans, which can split again.
			int childLevel = level / 2;
			if (childLevel < 10)
			{
				child1 = new VirusCreep(_parent, childLevel, maxLifeMultiplier, powerBountyMultiplier);
			}
			else
			{
				child1 = new TrojanCreep(_parent, childLevel, maxLifeMultiplier, powerBountyMultiplier);
			}

			// At the first path step there is no previous step, so the child stays at the parent's
			// position.
			if (currentPathStepIndex > 0)
			{
				Step previousStep = path.getStep(currentPathStepIndex - 1);
				child1.SetPosition((_position.x + previousStep.getX()) / 2f, (_position.y + previousStep.getY()) / 2f);
			}
			else
			{
				child1.SetPosition(_position.x, _position.y);
			}

			child1.SetPath(path, currentPathStepIndex - 1);

			// The children carry no power or score bounty, so killing them gives no reward.
			child1.SetPowerBounty(0);
			child1.SetScoreBounty(0);
			child1.CreateContainer();
			_parent.AddCreep(child1);

			// The copy takes child1's life, zero bounties and scale, but gets its own position,
			// path index and container below, because Duplicate does not create a container.
			Creep child2 = child1.Duplicate();

			// At the last path step there is no next step, so the second child stays at the
			// parent's position.
			if (currentPathStepIndex < path.getLength() - 1)
			{
				Step nextStep = path.getStep(currentPathStepIndex + 1);
				child2.SetPosition((_position.x + nextStep.getX()) / 2f, (_position.y + nextStep.getY()) / 2f);
			}
			else
			{
				child2.SetPosition(_position.x, _position.y);
			}

			child2.SetPath(path, currentPathStepIndex + 1);

			child2.SetPowerBounty(0);
			child2.SetScoreBounty(0);
			child2.CreateContainer();
			_parent.AddCreep(child2);
		}

		// Returns the parent's own death result, whether or not children were spawned.
		return isDead;
	}
}
