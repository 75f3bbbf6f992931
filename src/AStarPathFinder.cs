using System.Collections.Generic;

/// <summary>
/// A* search over a TileBasedMap. Every node is reset at the start of each search, so one finder
/// can be reused. The start tile is never tested for blocking, so a search may start inside
/// blocked terrain such as an entrance.
/// </summary>
public class AStarPathFinder : PathFinder, PathFindingContext {
	private TileBasedMap map;
	private int maxSearchDistance;
	private bool allowDiagMovement;
	private AStarHeuristic heuristic;
	
	private Node[,] nodes;
	private List<Node> open = new List<Node>();
	
	private Mover mover;
	private int sourceX;
	private int sourceY;
	private int distance;
	
	public AStarPathFinder(TileBasedMap map, int maxSearchDistance, bool allowDiagMovement) {
		this.map = map;
		this.maxSearchDistance = maxSearchDistance;
		this.allowDiagMovement = allowDiagMovement;
		heuristic = new ClosestHeuristic();
		
		nodes = new Node[map.getWidthInTiles(), map.getHeightInTiles()];
		for (int x = 0; x < map.getWidthInTiles(); x++) {
			for (int y = 0; y < map.getHeightInTiles(); y++) {
				nodes[x, y] = new Node(x, y);
			}
		}
	}
	
	/// <summary>
	/// Returns null when the target is blocked or can't be reached within maxSearchDistance steps.
	/// </summary>
	public PathFinderPath findPath(Mover mover, int sx, int sy, int tx, int ty) {
		this.mover = mover;
		sourceX = sx;
		sourceY = sy;
		distance = 0;
		
		if (map.blocked(this, tx, ty)) {
			return null;
		}
		
		foreach (Node node in nodes) {
			node.Reset();
		}
		open.Clear();
		
		Node start = nodes[sx, sy];
		Node target = nodes[tx, ty];
		start.cost = 0;
		start.heuristic = heuristic.getCost(map, mover, sx, sy, tx, ty);
		start.open = true;
		open.Add(start);
		
		while (open.Count > 0) {
			Node current = TakeCheapestOpen();
			if (current == target) {
				break;
			}
			current.closed = true;
			distance = current.depth;
			if (current.depth >= maxSearchDistance) {
				continue;
			}
			
			for (int dx = -1; dx <= 1; dx++) {
				for (int dy = -1; dy <= 1; dy++) {
					if ((dx == 0 && dy == 0) || (!allowDiagMovement && dx != 0 && dy != 0)) {
						continue;
					}
					int x = current.x + dx;
					int y = current.y + dy;
					if (x < 0 || y < 0 || x >= map.getWidthInTiles() || y >= map.getHeightInTiles()) {
						continue;
					}
					
					// The map sees the tile being left as the source of each query.
					sourceX = current.x;
					sourceY = current.y;
					Node neighbour = nodes[x, y];
					if (neighbour.closed || map.blocked(this, x, y)) {
						continue;
					}
					map.pathFinderVisited(x, y);
					
					float cost = current.cost + map.getCost(this, x, y);
					if (!neighbour.open || cost < neighbour.cost) {
						neighbour.cost = cost;
						neighbour.heuristic = heuristic.getCost(map, mover, x, y, tx, ty);
						neighbour.parent = current;
						neighbour.depth = current.depth + 1;
						if (!neighbour.open) {
							neighbour.open = true;
							open.Add(neighbour);
						}
					}
				}
			}
		}
		
		if (target != start && target.parent == null) {
			return null;
		}
		
		PathFinderPath path = new PathFinderPath();
		for (Node node = target; node != start; node = node.parent) {
			path.prependStep(node.x, node.y);
		}
		path.prependStep(sx, sy);
		
		return path;
	}
	
	/// <summary>
	/// Removes and returns the open node with the lowest cost plus heuristic; the first added wins
	/// a tie.
	/// </summary>
	private Node TakeCheapestOpen() {
		int best = 0;
		for (int i = 1; i < open.Count; i++) {
			if (open[i].cost + open[i].heuristic < open[best].cost + open[best].heuristic) {
				best = i;
			}
		}
		Node node = open[best];
		open.RemoveAt(best);
		node.open = false;
		return node;
	}
	
	public Mover getMover() {
		return mover;
	}
	
	public int getSourceX() {
		return sourceX;
	}
	
	public int getSourceY() {
		return sourceY;
	}
	
	public int getSearchDistance() {
		return distance;
	}
	
	private class Node {
		public int x;
		public int y;
		public float cost;
		public float heuristic;
		public Node parent;
		public int depth;
		public bool open;
		public bool closed;
		
		public Node(int x, int y) {
			this.x = x;
			this.y = y;
		}
		
		public void Reset() {
			cost = 0;
			heuristic = 0;
			parent = null;
			depth = 0;
			open = false;
			closed = false;
		}
	}
}
