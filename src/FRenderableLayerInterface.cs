/// <summary>
/// A layer that is updated with a depth value passed in by its caller.
/// </summary>
public interface FRenderableLayerInterface
{	
	void Update(int depth);
}
