/// <summary>
/// Rule choices for when a property duplicates one that is already running.
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}
