/// <summary>
/// Chooses a Unity update loop, or updates that ignore the time scale.
/// </summary>
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}
