public interface TileBasedMap {
	int getWidthInTiles();
	int getHeightInTiles();
	void pathFinderVisited(int x, int y);
	/// <summary>
	/// blocked and getCost receive the context so their answers can depend on the mover.
	/// </summary>
	bool blocked(PathFindingContext context, int tx, int ty);
	float getCost(PathFindingContext context, int tx, int ty);
}
