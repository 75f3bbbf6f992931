/// <summary>
/// Handles one touch through its phases; only Began returns a bool, and touchPriority is read-only.
/// </summary>
public interface FSingleTouchableInterface
{
	bool HandleSingleTouchBegan(FTouch touch);
	void HandleSingleTouchMoved(FTouch touch);
	void HandleSingleTouchEnded(FTouch touch);
	void HandleSingleTouchCanceled(FTouch touch);
	
	int touchPriority {get;}
}
