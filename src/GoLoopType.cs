/// <summary>
/// Loop modes: either restart from the beginning or go back and forth.
/// </summary>
public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}
