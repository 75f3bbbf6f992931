/// <summary>
/// Estimates the cost for a mover going from tile x,y to target tile tx,ty on a map.
/// </summary>
public interface AStarHeuristic {
	float getCost(TileBasedMap map, Mover mover, int x, int y, int tx, int ty);
}
