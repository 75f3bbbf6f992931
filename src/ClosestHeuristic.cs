/// <summary>
/// Straight-line distance to the target. It never overestimates, so A* keeps the shortest path.
/// </summary>
public class ClosestHeuristic : AStarHeuristic {
	public float getCost(TileBasedMap map, Mover mover, int x, int y, int tx, int ty) {
		float dx = tx - x;
		float dy = ty - y;
		
		return (float)System.Math.Sqrt((dx * dx) + (dy * dy));
	}
}
