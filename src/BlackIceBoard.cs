/// <summary>
/// Sets up a 20x20 level whose home tile is (10,18), with two creep entrances on the left and right
/// edges covering rows 0–2. Each entrance spawns its creeps one tile off the board at row 1. The
/// constructor places the sprites, blocks two fixed tiles, marks a hollow 4x4 ring at columns and
/// rows 8–11 as unbuildable, and computes each entrance's first path. BuildBoardMap reapplies the
/// same tile flags because Board.Load replaces the map with a fresh one built only from towers.
/// </summary>
public class BlackIceBoard : Board
{
	public BlackIceBoard()
	{
		backgroundSprite = new FSprite(Levels.GetBackgroundByName(Levels.BLACK_ICE_LEVEL_NAME));
		backgroundSprite.scale = UIConstants.BOARD_SIZE / 512;
		backgroundLayer.AddChild(backgroundSprite);
		
		homePosition.set(10, 18);
		
		cpuSprite = new FSprite("cpu");
		// Tile centres map to the screen as x = -HALF + (col+0.5)*tile and y = HALF -
		// (row+0.5)*tile, so rows grow downward; with a 24-unit tile, tile (10,18) lands at (12,
		// -204).
		cpuSprite.x = -UIConstants.BOARD_HALF_SIZE + 10.5f * UIConstants.BOARD_TILE_SIZE;
		cpuSprite.y = UIConstants.BOARD_HALF_SIZE - 18.5f * UIConstants.BOARD_TILE_SIZE;
		cpuSprite.scale = UIConstants.BOARD_TILE_SIZE * 3 / 160;
		backgroundLayer.AddChild(cpuSprite);
		
		map.setBlocked(0, 3, true);
		map.setBlocked(19, 3, true);
		
		CreepEntrance creepEntrance = new CreepEntrance();
		creepEntrance.SetStartingCoordinates(new Point(0, 1), new UnityEngine.Vector2(-1, 1));
		creepEntrance.AddOtherCoordinates(new Point(0, 0));
		creepEntrance.AddOtherCoordinates(new Point(0, 2));
		creepEntrance.FindPath(map, homePosition);
		creepEntranceList.Add(creepEntrance);
		
		creepEntrance = new CreepEntrance();
		creepEntrance.SetStartingCoordinates(new Point(19, 1), new UnityEngine.Vector2(20, 1));
		creepEntrance.AddOtherCoordinates(new Point(19, 0));
		creepEntrance.AddOtherCoordinates(new Point(19, 2));
		creepEntrance.FindPath(map, homePosition);
		creepEntranceList.Add(creepEntrance);
		
		map.setBuildable(8, 8, false);
		map.setBuildable(9, 8, false);
		map.setBuildable(10, 8, false);
		map.setBuildable(11, 8, false);
		
		map.setBuildable(8, 9, false);
		map.setBuildable(11, 9, false);
		
		map.setBuildable(8, 10, false);
		map.setBuildable(11, 10, false);

		map.setBuildable(8, 11, false);
		map.setBuildable(9, 11, false);
		map.setBuildable(10, 11, false);
		map.setBuildable(11, 11, false);
	}
	
	protected override void BuildBoardMap(int mapWidth, int mapHeight)
	{
		base.BuildBoardMap(mapWidth, mapHeight);
		
		map.setBlocked(0, 3, true);
		map.setBlocked(19, 3, true);
		
		map.setBuildable(8, 8, false);
		map.setBuildable(9, 8, false);
		map.setBuildable(10, 8, false);
		map.setBuildable(11, 8, false);

		map.setBuildable(8, 9, false);
		map.setBuildable(11, 9, false);

		map.setBuildable(8, 10, false);
		map.setBuildable(11, 10, false);
		
		map.setBuildable(8, 11, false);
		map.setBuildable(9, 11, false);
		map.setBuildable(10, 11, false);
		map.setBuildable(11, 11, false);
	}
}
