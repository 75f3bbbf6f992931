/// <summary>
/// Interpolation choice between Unity-style linear Lerp and spherical Slerp.
/// </summary>
public enum GoSmoothingType
{
	Lerp,
	Slerp
}
