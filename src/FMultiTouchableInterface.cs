/// <summary>
/// Receives every current touch together in a single call.
/// </summary>
public interface FMultiTouchableInterface
{
	void HandleMultiTouch(FTouch[] touches);
}
