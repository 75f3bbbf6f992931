/// <summary>
/// Finds a path for a mover from tile sx,sy to tile tx,ty.
/// </summary>
public interface PathFinder {
	PathFinderPath findPath(Mover mover, int sx, int sy, int tx, int ty);
}
