/// <summary>
/// Sets where a path-following target faces while it moves.
/// </summary>
public enum GoLookAtType
{
	None,
	NextPathNode, // the next node in the path
	TargetTransform // the specified transform
}
