/// <summary>
/// Lifecycle states of a tween; Running = 0 is the default value.
/// </summary>
public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}
