/// <summary>
/// Sets up four board layouts on a grid whose coordinates run from 0 to 19 here, each with its own
/// background, home cell and creep entrances. Each constructor loads a background sprite, centres
/// the cpu sprite on the home cell and blocks a few edge cells. It then builds every CreepEntrance
/// from an edge cell, a point just off the board and two flanking cells, calls FindPath on the map
/// toward the home cell, and adds the entrance to creepEntranceList. Each BuildBoardMap override
/// runs the base build and blocks the same cells again, so the two lists of blocked cells must stay
/// matched.
/// </summary>
public class FourEntranceBoard : Board
{
	public FourEntranceBoard()
	{
		this.backgroundSprite = new FSprite(Levels.GetBackgroundByName(Levels.TRAPPED_LEVEL_NAME));
		this.backgroundSprite.scale = UIConstants.BOARD_SIZE / 512;
		this.backgroundLayer.AddChild(this.backgroundSprite);
		
		// Home cell is column 10, row 10; the 10.5 factors below must change with it.
		this.homePosition.set(10, 10);
		this.cpuSprite = new FSprite("cpu");
		// Centres the sprite on the home cell: x is the left edge plus ten whole tiles and half a
		// tile, and y counts down from the top edge, so row 10 gives the top minus 10.5 tiles.
		this.cpuSprite.x = -UIConstants.BOARD_HALF_SIZE + 10.5f * UIConstants.BOARD_TILE_SIZE;
		this.cpuSprite.y = UIConstants.BOARD_HALF_SIZE - 10.5f * UIConstants.BOARD_TILE_SIZE;
		// Scale is three tile sizes over 160, so a tile size of 40 would give 0.75.
		this.cpuSprite.scale = (UIConstants.BOARD_TILE_SIZE * 3) / 160.0f;
		this.backgroundLayer.AddChild (this.cpuSprite);
		// Each blocked cell sits right beside one three-cell opening built below, e.g. (0,3) just
		// past rows 0 to 2 of column 0; they are set before FindPath, which is given this map.
		this.map.setBlocked(0, 3, true);
		this.map.setBlocked(0, 16, true);
		this.map.setBlocked(19, 3, true);
		this.map.setBlocked(19, 16, true);
		
		CreepEntrance entrance = new CreepEntrance();
		// The start cell lies on the edge and the vector one cell outside it, at column -1; the
		// two added cells widen the opening to rows 0 to 2.
		entrance.SetStartingCoordinates(new Point(0, 1), new UnityEngine.Vector2(-1, 1));
		entrance.AddOtherCoordinates(new Point(0, 0));
		entrance.AddOtherCoordinates(new Point(0, 2));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
		
		entrance = new CreepEntrance();
		entrance.SetStartingCoordinates(new Point(0, 18), new UnityEngine.Vector2(-1, 18));
		entrance.AddOtherCoordinates(new Point(0, 17));
		entrance.AddOtherCoordinates(new Point(0, 19));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
		
		entrance = new CreepEntrance();
		// Column 20 is one past the last column used, mirroring the -1 on the left edge.
		entrance.SetStartingCoordinates(new Point(19, 1), new UnityEngine.Vector2(20, 1));
		entrance.AddOtherCoordinates(new Point(19, 0));
		entrance.AddOtherCoordinates(new Point(19, 2));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
		
		entrance = new CreepEntrance();
		entrance.SetStartingCoordinates(new Point(19, 18), new UnityEngine.Vector2(20, 18));
		entrance.AddOtherCoordinates(new Point(19, 17));
		entrance.AddOtherCoordinates(new Point(19, 19));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
	}
	
	protected override void BuildBoardMap(int mapWidth, int mapHeight)
	{
		// Base build comes first, then the constructor's blocks are applied again.
		base.BuildBoardMap(mapWidth, mapHeight);
		
		this.map.setBlocked(0, 3, true);
		
		this.map.setBlocked(0, 16, true);
		
		this.map.setBlocked(19, 3, true);
		
		this.map.setBlocked(19, 16, true);
	}
}

public class OneEntranceBoard : Board
{
	public OneEntranceBoard()
	{
		this.backgroundSprite = new FSprite(Levels.GetBackgroundByName(Levels.EASY_LEVEL_NAME));
		this.backgroundSprite.scale = UIConstants.BOARD_SIZE / 512;
		this.backgroundLayer.AddChild(this.backgroundSprite);

		this.homePosition.set(18, 18);
		this.cpuSprite = new FSprite("cpu");
		this.cpuSprite.x = -UIConstants.BOARD_HALF_SIZE + 18.5f * UIConstants.BOARD_TILE_SIZE;
		this.cpuSprite.y = UIConstants.BOARD_HALF_SIZE - 18.5f * UIConstants.BOARD_TILE_SIZE;
		this.cpuSprite.scale = (UIConstants.BOARD_TILE_SIZE * 3) / 160.0f;
		this.backgroundLayer.AddChild(this.cpuSprite);
		this.map.setBlocked(3, 0, true);
		
		CreepEntrance entrance = new CreepEntrance();
		// Single opening along the top row, columns 0 to 2, with the outside point at row -1 and
		// (3,0) blocking the cell beside it.
		entrance.SetStartingCoordinates(new Point(1, 0), new UnityEngine.Vector2(1, -1));
		entrance.AddOtherCoordinates(new Point(0, 0));
		entrance.AddOtherCoordinates(new Point(2, 0));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
	}
	
	protected override void BuildBoardMap(int mapWidth, int mapHeight)
	{
		base.BuildBoardMap(mapWidth, mapHeight);
		
		this.map.setBlocked(3, 0, true);
	}
}

public class TopCornersBoard : Board
{
	public TopCornersBoard()
	{
		this.backgroundSprite = new FSprite(Levels.GetBackgroundByName(Levels.DRIP_FEED_LEVEL_NAME));
		this.backgroundSprite.scale = UIConstants.BOARD_SIZE / 512;
		this.backgroundLayer.AddChild(this.backgroundSprite);

		this.homePosition.set(10, 4);
		this.cpuSprite = new FSprite("cpu");
		this.cpuSprite.x = -UIConstants.BOARD_HALF_SIZE + 10.5f * UIConstants.BOARD_TILE_SIZE;
		// Home is column 10, row 4, so y uses 4.5 tiles while x uses 10.5.
		this.cpuSprite.y = UIConstants.BOARD_HALF_SIZE - 4.5f * UIConstants.BOARD_TILE_SIZE;
		this.cpuSprite.scale = (UIConstants.BOARD_TILE_SIZE * 3) / 160.0f;
		this.backgroundLayer.AddChild(this.cpuSprite);
		this.map.setBlocked(0, 3, true);
		this.map.setBlocked(19, 3, true);
		
		CreepEntrance entrance = new CreepEntrance();
		entrance.SetStartingCoordinates(new Point(0, 1), new UnityEngine.Vector2(-1, 1));
		entrance.AddOtherCoordinates(new Point(0, 0));
		entrance.AddOtherCoordinates(new Point(0, 2));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
		
		entrance = new CreepEntrance();
		entrance.SetStartingCoordinates(new Point(19, 1), new UnityEngine.Vector2(20, 1));
		entrance.AddOtherCoordinates(new Point(19, 0));
		entrance.AddOtherCoordinates(new Point(19, 2));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
	}
	
	protected override void BuildBoardMap(int mapWidth, int mapHeight)
	{
		base.BuildBoardMap(mapWidth, mapHeight);

		this.map.setBlocked(0, 3, true);

		this.map.setBlocked(19, 3, true);
	}
}

public class TwoEntranceBoard : Board
{
	public TwoEntranceBoard ()
		: this(Levels.GetBackgroundByName(Levels.NORMAL_LEVEL_NAME))
	{
	}
		
	public TwoEntranceBoard (FAtlasElement background)
	{
		this.backgroundSprite = new FSprite(background);
		this.backgroundSprite.scale = UIConstants.BOARD_SIZE / 512;
		this.backgroundLayer.AddChild(this.backgroundSprite);
		
		this.homePosition.set(18, 18);
		this.cpuSprite = new FSprite("cpu");
		this.cpuSprite.x = -UIConstants.BOARD_HALF_SIZE + 18.5f * UIConstants.BOARD_TILE_SIZE;
		this.cpuSprite.y = UIConstants.BOARD_HALF_SIZE - 18.5f * UIConstants.BOARD_TILE_SIZE;
		this.cpuSprite.scale = (UIConstants.BOARD_TILE_SIZE * 3) / 160.0f;
		this.backgroundLayer.AddChild(this.cpuSprite);
		// Cells 8 and 12 bracket each opening of cells 9 to 11, centred on the top row and on the
		// left column.
		this.map.setBlocked(8, 0, true);
		this.map.setBlocked(12, 0, true);
		this.map.setBlocked(0, 8, true);
		this.map.setBlocked(0, 12, true);

		CreepEntrance entrance = new CreepEntrance();
		entrance.SetStartingCoordinates(new Point(10, 0), new UnityEngine.Vector2(10, -1));
		entrance.AddOtherCoordinates(new Point(9, 0));
		entrance.AddOtherCoordinates(new Point(11, 0));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
		
		entrance = new CreepEntrance();
		entrance.SetStartingCoordinates(new Point(0, 10), new UnityEngine.Vector2(-1, 10));
		entrance.AddOtherCoordinates(new Point(0, 9));
		entrance.AddOtherCoordinates(new Point(0, 11));
		entrance.FindPath(this.map, this.homePosition);
		
		creepEntranceList.Add (entrance);
	}
	
	protected override void BuildBoardMap(int mapWidth, int mapHeight)
	{
		base.BuildBoardMap(mapWidth, mapHeight);

		this.map.setBlocked(8, 0, true);

		this.map.setBlocked(12, 0, true);

		this.map.setBlocked(0, 8, true);
		this.map.setBlocked(0, 12, true);
	}
}
