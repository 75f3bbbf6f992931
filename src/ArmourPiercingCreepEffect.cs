/// <summary>
/// Scales the armour a creep reports by a stored factor, which is saved and loaded under "apf"
/// after the base effect's own state.
/// </summary>
public class ArmourPiercingCreepEffect : BaseCreepEffect
{
	protected float armourPiercingFactor;
	
	public ArmourPiercingCreepEffect() : base()
	{
	}
	
	public ArmourPiercingCreepEffect(float armourPiercingFactor) : base()
	{
		this.armourPiercingFactor = armourPiercingFactor;
	}
	
	/// <summary>
	/// A factor of 0.5 turns armour 10 into 5; after the parameterless constructor the factor stays
	/// 0 until Load sets it.
	/// </summary>
	public override float GetArmour(float currentArmour)
	{
		return currentArmour * armourPiercingFactor;
	}
	
	public override void Save(Serializer serializer, string keyPrefix)
	{
		base.Save(serializer, keyPrefix);
		
		serializer.SaveFloat(keyPrefix, "apf", armourPiercingFactor);
	}
	
	public override void Load(Serializer serializer, string keyPrefix)
	{
		base.Load(serializer, keyPrefix);
		
		armourPiercingFactor = serializer.LoadFloat(keyPrefix, "apf");
	}
}
