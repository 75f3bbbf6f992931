/// <summary>
/// Sets up a level whose home tile is (10,9) and whose two entrances sit side by side on the top
/// row, spawning creeps one tile above the board. A 2x5 block at columns 9–10, rows 0–4, which
/// covers both starting tiles, together with blocks at (7,0) and (12,0), leaves (8,0) and (11,0) as
/// the open row-0 tiles beside the starts. The two routes therefore begin on opposite sides of the
/// wall. BuildBoardMap repeats these blocks because Board.Load rebuilds the map from the towers
/// alone.
/// </summary>
public class ForkedPathBoard : Board
{
	public ForkedPathBoard()
	{
		// These tiles are blocked before the FindPath calls below so that the first entrance paths
		// already route around them.
		map.setBlocked(7, 0, true);
		map.setBlocked(12, 0, true);

		map.setBlocked(9, 1, true);
		map.setBlocked(9, 2, true);
		map.setBlocked(9, 3, true);
		map.setBlocked(9, 4, true);

		map.setBlocked(10, 1, true);
		map.setBlocked(10, 2, true);
		map.setBlocked(10, 3, true);
		map.setBlocked(10, 4, true);

		map.setBlocked(9, 0, true);
		map.setBlocked(10, 0, true);
		
		backgroundSprite = new FSprite(Levels.GetBackgroundByName(Levels.FORKED_PATH_LEVEL_NAME));
		backgroundSprite.scale = UIConstants.BOARD_SIZE / 512;
		backgroundLayer.AddChild(backgroundSprite);
		
		homePosition.set(10, 9);
		
		cpuSprite = new FSprite("cpu");
		cpuSprite.x = -UIConstants.BOARD_HALF_SIZE + 10.5f * UIConstants.BOARD_TILE_SIZE;
		cpuSprite.y = UIConstants.BOARD_HALF_SIZE - 9.5f * UIConstants.BOARD_TILE_SIZE;
		cpuSprite.scale = UIConstants.BOARD_TILE_SIZE * 3 / 160;
		backgroundLayer.AddChild(cpuSprite);
		
		CreepEntrance creepEntrance = new CreepEntrance();
		creepEntrance.SetStartingCoordinates(new Point(9, 0), new UnityEngine.Vector2(9, -1));
		creepEntrance.AddOtherCoordinates(new Point(8, 0));
		creepEntrance.FindPath(map, homePosition);
		creepEntranceList.Add(creepEntrance);
		
		creepEntrance = new CreepEntrance();
		creepEntrance.SetStartingCoordinates(new Point(10, 0), new UnityEngine.Vector2(10, -1));
		creepEntrance.AddOtherCoordinates(new Point(11, 0));
		creepEntrance.FindPath(map, homePosition);
		creepEntranceList.Add(creepEntrance);
	}
	
	protected override void BuildBoardMap(int mapWidth, int mapHeight)
	{
		base.BuildBoardMap(mapWidth, mapHeight);
		
		map.setBlocked(7, 0, true);
		map.setBlocked(12, 0, true);

		map.setBlocked(9, 1, true);
		map.setBlocked(9, 2, true);
		map.setBlocked(9, 3, true);
		map.setBlocked(9, 4, true);

		map.setBlocked(10, 1, true);
		map.setBlocked(10, 2, true);
		map.setBlocked(10, 3, true);
		map.setBlocked(10, 4, true);

		map.setBlocked(9, 0, true);
		map.setBlocked(10, 0, true);
	}
}
