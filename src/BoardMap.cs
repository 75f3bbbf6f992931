/// <summary>
/// The board's tiles for path finding. Every tile starts open and buildable. Blocked tiles can't
/// be walked; unbuildable tiles can still be walked but take no tower.
/// </summary>
public class BoardMap : TileBasedMap {
	private int width;
	private int height;
	private bool[,] blockedTiles;
	private bool[,] unbuildableTiles;
	
	public BoardMap(int width, int height) {
		this.width = width;
		this.height = height;
		blockedTiles = new bool[width, height];
		unbuildableTiles = new bool[width, height];
	}
	
	public void setBlocked(int x, int y, bool blocked) {
		blockedTiles[x, y] = blocked;
	}
	
	public bool isBlocked(int x, int y) {
		return blockedTiles[x, y];
	}
	
	public void setBuildable(int x, int y, bool buildable) {
		unbuildableTiles[x, y] = !buildable;
	}
	
	public bool isBuildable(int x, int y) {
		return !unbuildableTiles[x, y];
	}
	
	public int getWidthInTiles() {
		return width;
	}
	
	public int getHeightInTiles() {
		return height;
	}
	
	/// <summary>
	/// Nothing in the game shows the searched tiles.
	/// </summary>
	public void pathFinderVisited(int x, int y) {
	}
	
	public bool blocked(PathFindingContext context, int tx, int ty) {
		return blockedTiles[tx, ty];
	}
	
	/// <summary>
	/// The length of the step from the context's source tile, so a diagonal step costs what a
	/// creep walks for it and found paths are the shortest to walk.
	/// </summary>
	public float getCost(PathFindingContext context, int tx, int ty) {
		float dx = tx - context.getSourceX();
		float dy = ty - context.getSourceY();
		
		return (float)System.Math.Sqrt((dx * dx) + (dy * dy));
	}
}
