/*
 * Runs one tower-defence board on a tile grid: it holds the towers, live creeps, creep entrances
 * and home tile, and draws them in stacked layers. Each tower occupies a 2x2 tile block starting
 * at its position, and blocking those tiles changes the routes. AddTower tentatively blocks the
 * tiles and accepts the tower only if every entrance and every live creep can still reach home.
 * Update removes dead creeps and sold towers, re-routes creeps when tiles are freed, advances
 * creeps and towers, and reports the step through a BoardStepResult. Save stores only the map
 * size; Load rebuilds the map from the towers and recomputes all paths.
 */
using System;
using System.Collections.Generic;

public abstract class Board : FContainer, Serializable
{
	public static FSpriteAnimation CURSOR_ANIMATION;

	protected BoardMap map;

	protected Tower cursorTower;
	
	protected List<Tower> towerList = new List<Tower>();
	/// <summary>
	/// One counter per entry in Towers.NAMES, indexed by Towers.IndexOf, which gives how many
	/// towers of each type are on the board.
	/// </summary>
	protected List<int> towerCountList = new List<int>();
	
	protected List<Creep> creepList = new List<Creep>();
	
	protected Point homePosition = new Point();
	
	protected List<CreepEntrance> creepEntranceList = new List<CreepEntrance>();

	protected int playerPowerBonus;
	protected int playerScoreBonus;
	
	protected FSprite backgroundSprite;
	protected FSpriteAnimator cursorAnimator;
	protected FSprite cursorSprite;
	protected FSprite cpuSprite;
	
	protected FContainer backgroundLayer;
	protected FContainer baseLayer;
	protected FContainer creepLayer;
	protected FContainer turretLayer;
	protected FContainer firingEffectLayer;
	protected FContainer cursorLayer;
	
	/// <summary>
	/// These three lists run in parallel, one entry per creep, and are kept as fields so
	/// UpdateCreepPaths can reuse them instead of allocating on each call.
	/// </summary>
	protected List<Creep> creepsNeedingNewPathsList = new List<Creep>();
	protected List<PathFinderPath> newCreepPathList = new List<PathFinderPath>();
	protected List<int> newCreepPathIndexList = new List<int>();
	protected int _serialUID;

	public Board()
	{
		map = new BoardMap(20, 20);
		for(int i = 0; i < Towers.NAMES.Length; i++)
		{
			towerCountList.Add(0);
		}
	
		// The layers are added in this order so that each one is drawn above the one before it,
		// with the cursor on top.
		backgroundLayer = new FContainer();
		AddChild(backgroundLayer);
		
		baseLayer = new FContainer();
		AddChild(baseLayer);
		
		creepLayer = new FContainer();
		AddChild(creepLayer);
		
		turretLayer = new FContainer();
		AddChild(turretLayer);
		
		firingEffectLayer = new FContainer();
		AddChild(firingEffectLayer);
		
		cursorLayer = new FContainer();
		AddChild(cursorLayer);
		
		cursorAnimator  = new FSpriteAnimator(CURSOR_ANIMATION);
		cursorSprite = new FSprite(cursorAnimator.GetCurrentFrame());
		// The scale sizes one frame to BOARD_TOWER_SIZE (48 units, two tiles), so the cursor
		// covers the same 2x2 footprint as a tower.
		cursorSprite.scale = UIConstants.BOARD_TOWER_SIZE / cursorSprite.element.sourceSize.x;
		cursorSprite.isVisible = false;
		cursorAnimator.target = cursorSprite;

		cursorLayer.AddChild(cursorSprite);
	}
	
	static Board()
	{
		CURSOR_ANIMATION = new FSpriteAnimation();
		CURSOR_ANIMATION.AddFrame("cursor1", 0.1f);
		CURSOR_ANIMATION.AddFrame("cursor2", 0.1f);
		CURSOR_ANIMATION.AddFrame("cursor3", 0.1f);
		CURSOR_ANIMATION.AddFrame("cursor4", 0.1f);
	}
	
	public int GetWidth()
	{
		return map.getWidthInTiles();
	}
	
	public int GetHeight()
	{
		return map.getHeightInTiles();
	}
	
	public bool AddTower(Tower tower)
	{
		bool result = true;
		
		// The tiles are blocked before the path checks so the new paths route around the tower;
		// the else branch undoes this if the placement is rejected.
		map.setBlocked(tower.position.x, tower.position.y, true);
		map.setBlocked(tower.position.x + 1, tower.position.y, true);
		map.setBlocked(tower.position.x, tower.position.y + 1, true);
		map.setBlocked(tower.position.x + 1, tower.position.y + 1, true);
		
		for(int i = 0; i < creepEntranceList.Count; i++)
		{
			CreepEntrance entrance = creepEntranceList[i];
			// An entrance whose FindPath fails keeps its old path. Entrances recomputed before the
			// failure keep their new paths, which stay walkable because the rollback only unblocks
			// tiles.
			if(!entrance.FindPath(map, homePosition))
			{
				result = false;
				break;
			}
		}
		
		if(result && !UpdateCreepPaths())
		{
			result = false;
		}
		
		if(result)
		{
			tower.SetParent(this);
			tower.SetBaseLayer(baseLayer);
			tower.SetFiringEffectsLayer(firingEffectLayer);
			tower.SetTurretLayer(turretLayer);
			tower.Show();
			towerList.Add(tower);
			CountTowerAdded(tower);
		}
		else
		{
			map.setBlocked(tower.position.x, tower.position.y, false);
			map.setBlocked(tower.position.x + 1, tower.position.y, false);
			map.setBlocked(tower.position.x, tower.position.y + 1, false);
			map.setBlocked(tower.position.x + 1, tower.position.y + 1, false);
		}
		
		return result;
	}
	
	/// <summary>
	/// Uses two phases: it first finds a path for every creep not yet home, then assigns them only
	/// if all succeeded. A single failure therefore returns false and leaves every creep's path
	/// unchanged.
	/// </summary>
	protected bool UpdateCreepPaths()
	{
		creepsNeedingNewPathsList.Clear();
		newCreepPathList.Clear();
		newCreepPathIndexList.Clear();
		
		PathFinder pathFinder = null;
		
		for(int i = 0; i < creepList.Count; i++)
		{
			Creep creep = creepList[i];
			// Creeps spawn off the board, for example at x = -1 or x = 20, so the rounded tile is
			// clamped into the map: -1 becomes 0 and 20 becomes 19.
			int x = (int)System.Math.Round(creep.position.x);
			if(x < 0)
			{
				x = 0;
			}
			else if(x > map.getWidthInTiles() - 1)
			{
				x = map.getWidthInTiles() - 1;
			}
			int y = (int)System.Math.Round(creep.position.y);
			if(y < 0)
			{
				y = 0;
			}
			else if(y > map.getHeightInTiles() - 1)
			{
				y = map.getHeightInTiles() - 1;
			}
			if(x == homePosition.x && y == homePosition.y)
			{
				continue;
			}
			
			PathFinderPath path = null;
			int pathIndex = -1;
			
			CreepEntrance originatingEntrance = creep.GetOriginatingEntrance();
			if(originatingEntrance != null)
			{
				PathFinderPath candidatePath = originatingEntrance.GetPath();
				// The creep first tries to rejoin its entrance's path. The last step is skipped so
				// that j + 1 stays a valid step; a creep standing on step 3 resumes at index 4.
				for(int j = 0; j < candidatePath.getLength() - 1; j++)
				{
					Step step = candidatePath.getStep(j);
					if(step.getX() == x && step.getY() == y)
					{
						path = candidatePath;
						pathIndex = j + 1;
						break;
					}
				}
			}
			if(path == null)
			{
				if(pathFinder == null)
				{
					// The finder is created lazily and only once, because most creeps usually
					// reuse their entrance path.
					pathFinder = new AStarPathFinder(map, 1000, true);
				}
				
				path = pathFinder.findPath(null, x, y, homePosition.x, homePosition.y);
				// Index 1 skips step 0, which is the creep's own tile.
				pathIndex = 1;
			}
			if(path == null)
			{
				return false;
			}
			
			creepsNeedingNewPathsList.Add(creep);
			newCreepPathList.Add(path);
			newCreepPathIndexList.Add(pathIndex);
		}
		
		for(int i = 0; i < creepsNeedingNewPathsList.Count; i++)
		{
			creepsNeedingNewPathsList[i].SetPath(newCreepPathList[i], newCreepPathIndexList[i]);
		}
		
		return true;
	}
	
	public void Update(float seconds, BoardStepResult result)
	{
		// Decrementing i after RemoveAt keeps the loop from skipping the element that shifts into
		// slot i. Creeps that become dead during the updates below are only collected on the next
		// call.
		for(int i = 0; i < creepList.Count; i++)
		{
			Creep creep = creepList[i];
			if(BaseCreep.STATE_DEAD == creep.GetState())
			{
				creepList.RemoveAt(i);
				i--;
				result.creepsKilledList.Add(creep);
			}
		}
		
		bool shouldUpdateCreepPaths = false;
		for(int i = 0; i < towerList.Count; i++)
		{
			Tower tower = towerList[i];
			// A tower in STATE_SOLD is removed. Its tiles are freed and paths are recomputed, since
			// freed tiles can open shorter routes.
			if(BaseTower.STATE_SOLD == tower.GetState())
			{
				towerList.RemoveAt(i);
				i--;
				shouldUpdateCreepPaths = true;
				result.towersSoldList.Add(tower);
				CountTowerRemoved(tower);
				tower.Hide();
				
				map.setBlocked(tower.position.x, tower.position.y, false);
				map.setBlocked(tower.position.x + 1, tower.position.y, false);
				map.setBlocked(tower.position.x, tower.position.y + 1, false);
				map.setBlocked(tower.position.x + 1, tower.position.y + 1, false);
			}
		}
		if(shouldUpdateCreepPaths)
		{
			for(int i = 0; i < creepEntranceList.Count; i++)
			{
				CreepEntrance entrance = creepEntranceList[i];
				entrance.FindPath(map, homePosition);
			}
			
			// The results are ignored here because freeing tiles is not a placement that can be
			// refused.
			UpdateCreepPaths();
		}
		
		for(int i = 0; i < creepList.Count; i++)
		{
			Creep creep = creepList[i];
			creep.Update(seconds);
			// A creep that reaches home is removed and reported separately from killed creeps, and
			// Die is called on it so it leaves play.
			if(creep.IsAtDestination())
			{
				creepList.RemoveAt(i);
				i--;
				result.creepsReachedDestinationList.Add(creep);
				creep.Die();
			}
		}
		
		for(int i = 0; i < towerList.Count; i++)
		{
			Tower tower = towerList[i];
			tower.Update(seconds);
		}
		// The bonuses gathered since the last call are handed over and reset, so each amount is
		// reported exactly once.
		result.playerPowerBonus = playerPowerBonus;
		playerPowerBonus = 0;
		result.playerScoreBonus = playerScoreBonus;
		playerScoreBonus = 0;
	}

	/// <summary>
	/// Checks a single tile. The tile is refused if it is blocked, unbuildable, within one tile of
	/// home, part of any entrance, or the rounded position of any creep.
	/// </summary>
	public bool IsTileBuildable(int x, int y)
	{
		if(map.isBlocked(x,y) || !map.isBuildable(x,y))
		{
			return false;
		}
		if(x >= homePosition.x - 1 && x <= homePosition.x + 1 && y >= homePosition.y - 1 && y <= homePosition.y + 1)
		{
			return false;
		}
		for(int j = 0; j < creepEntranceList.Count; j++)
		{
			CreepEntrance creepEntrance = creepEntranceList[j];
			if(creepEntrance.Contains(x,y))
			{
				return false;
			}
		}
	
		for(int j = 0; j < creepList.Count; j++)
		{
			Creep creep = creepList[j];
			int cx = (int)System.Math.Round(creep.position.x);
			int cy = (int)System.Math.Round(creep.position.y);
			if(cx == x && cy == y)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsTowerBuildableAt(Point cursorPosition)
	{
		if(map.isBlocked(cursorPosition.x, cursorPosition.y)
			|| map.isBlocked(cursorPosition.x + 1, cursorPosition.y)
			|| map.isBlocked(cursorPosition.x, cursorPosition.y + 1) 
			|| map.isBlocked(cursorPosition.x + 1, cursorPosition.y + 1) 
			|| !map.isBuildable(cursorPosition.x, cursorPosition.y)
			|| !map.isBuildable(cursorPosition.x + 1, cursorPosition.y)
			|| !map.isBuildable(cursorPosition.x, cursorPosition.y + 1) 
			|| !map.isBuildable(cursorPosition.x + 1, cursorPosition.y + 1))
		{
			return false;
		}
		// This is a rectangle-overlap test between the footprint x..x+1, y..y+1 and the home area
		// home-1..home+1. With home (10,9), any cursor x from 8 to 11 overlaps; for example x = 8
		// gives 9 >= 9.
		if(cursorPosition.x + 1 >= homePosition.x - 1 && cursorPosition.x <= homePosition.x + 1 && cursorPosition.y + 1 >= homePosition.y - 1 && cursorPosition.y <= homePosition.y + 1)
		{
			return false;
		}
		for(int j = 0; j < creepEntranceList.Count; j++)
		{
			CreepEntrance creepEntrance = creepEntranceList[j];
			if(creepEntrance.Contains(cursorPosition.x, cursorPosition.y)
				|| creepEntrance.Contains(cursorPosition.x + 1, cursorPosition.y)
				|| creepEntrance.Contains(cursorPosition.x, cursorPosition.y + 1) 
				|| creepEntrance.Contains(cursorPosition.x + 1, cursorPosition.y + 1))
			{
				return false;
			}
		}
	
		for(int j = 0; j < creepList.Count; j++)
		{
			Creep creep = creepList[j];
			int cx = (int)System.Math.Round(creep.position.x);
			int cy = (int)System.Math.Round(creep.position.y);
			// A creep whose rounded tile lies in any of the four footprint tiles blocks placement.
			if(cx >= cursorPosition.x && cx <= cursorPosition.x + 1 && cy >= cursorPosition.y && cy <= cursorPosition.y + 1)
			{
				return false;
			}
		}
		return true;
	}

	public int GetCreepCount()
	{
		return creepList.Count;
	}

	/// <summary>
	/// The live list is returned rather than a copy, so changes made by callers act on the board
	/// directly.
	/// </summary>
	public List<Creep> GetCreepList()
	{
		return creepList;
	}
	
	public List<Tower> GetTowerList()
	{
		return towerList;
	}
		
	/// <summary>
	/// Releases one creep per entrance. The first entrance gets the given creep and every later
	/// entrance gets a duplicate, so a board with two entrances adds two creeps per call and one
	/// with none adds nothing.
	/// </summary>
	public void ReleaseCreep(Creep creep)
	{
		Creep nextCreep = creep;

		for(int i = 0; i < creepEntranceList.Count; i++)
		{
			CreepEntrance entrance = creepEntranceList[i];
			if(i != 0)
			{
				/*
				 * Duplicate the creep for each entrance point after
				 * the first one.
				 */
				nextCreep = creep.Duplicate();
			}
			
			nextCreep.parent = this;
			
			nextCreep.SetOriginatingEntrance(entrance);
			
			entrance.ReleaseCreep(nextCreep);
			
			creepList.Add(nextCreep);
			
			nextCreep.CreateContainer();
			creepLayer.AddChild(nextCreep.container);
		}
	}
	
	public void AddCreep(Creep creep)
	{
		// Unlike ReleaseCreep, this does not set the parent, entrance or path, and it adds the
		// existing creep.container without creating one.
		creepList.Insert(0, creep);
		creepLayer.AddChild(creep.container);
	}

	public void SetCpuSpriteElement(String elementName)
	{
		cpuSprite.SetElementByName(elementName);
	}
	
	/// <summary>
	/// Cash is accumulated into playerPowerBonus and reported under that name by Update.
	/// </summary>
	public void AddPlayerCashBonus(int cashBonus)
	{
		playerPowerBonus += cashBonus;
	}
	
	public void AddPlayerScoreBonus(int scoreBonus)
	{
		playerScoreBonus += scoreBonus;
	}
	
	protected void CountTowerAdded(Tower tower)
	{
		try
		{
			// If Towers.IndexOf throws KeyNotFoundException for an unknown name, the exception is
			// swallowed and no count changes.
			towerCountList[Towers.IndexOf(tower.GetName())]++;
		}
		catch(KeyNotFoundException)
		{
		}
	}
	
	protected void CountTowerRemoved(Tower tower)
	{
		try
		{
			towerCountList[Towers.IndexOf(tower.GetName())]--;
		}
		catch(KeyNotFoundException)
		{
		}
	}
	public int GetTowerCount(String towerName)
	{
		int result = 0;
		try
		{
			// An unknown tower name yields 0.
			result = towerCountList[Towers.IndexOf(towerName)];
		}
		catch(KeyNotFoundException)
		{
		}
		return result;
	}
	
	public FSprite GetBackgroundSprite()
	{
		return backgroundSprite;
	}
	
// <Serializable>

	public int serialUID
	{
		get{return _serialUID;}
		set{_serialUID = value;}
	}

	/// <summary>
	/// Only the map size is written, not the tile flags. Blocked tiles are rebuilt on Load from the
	/// towers and from the BuildBoardMap overrides, and creep paths are recomputed.
	/// </summary>
	public virtual void Save(Serializer serializer, string keyPrefix)
	{
		serializer.SaveSerializableList(keyPrefix, "tL", towerList);
		serializer.SaveIntList(keyPrefix, "tcL", towerCountList);
		serializer.SaveSerializableList(keyPrefix, "cL", creepList);
		serializer.SaveSerializableList(keyPrefix, "ceL", creepEntranceList);
		serializer.SaveSerializableItem(keyPrefix, "h", homePosition);
		
		serializer.SaveInt(keyPrefix, "mw", map.getWidthInTiles());
		serializer.SaveInt(keyPrefix, "mh", map.getHeightInTiles());
	}
	public virtual void Load(Serializer serializer, string keyPrefix)
	{
		// Towers must be loaded before BuildBoardMap because it blocks their tiles.
		serializer.LoadSerializableList(keyPrefix, "tL", towerList);
		for(int i = 0; i < towerList.Count; i++)
		{
			Tower tower = towerList[i];
			tower.SetParent(this);
			tower.SetBaseLayer(baseLayer);
			tower.SetFiringEffectsLayer(firingEffectLayer);
			tower.SetTurretLayer(turretLayer);
			tower.Show();
		}
		
		serializer.LoadIntList(keyPrefix, "tcL", towerCountList);
		
		int mapWidth = serializer.LoadInt(keyPrefix, "mw");
		int mapHeight = serializer.LoadInt(keyPrefix, "mh");
		
		BuildBoardMap(mapWidth, mapHeight);
		
		serializer.LoadSerializableList(keyPrefix, "cL", creepList);
		for(int i = 0; i < creepList.Count; i++)
		{
			Creep creep = creepList[i];
			creep.parent = this;
			creep.CreateContainer();
			creep.UpdateContainer(0);
			creepLayer.AddChild(creep.container);
		}

		serializer.LoadSerializableList(keyPrefix, "ceL", creepEntranceList);
		// homePosition is replaced with the loaded Point, so it must be set before the path
		// searches that follow.
		homePosition = (Point)serializer.LoadSerializableItem(keyPrefix, "h");
		
		// Paths are searched only after the map, entrances and home are all restored.
		for(int i = 0; i < creepEntranceList.Count; i++)
		{
			creepEntranceList[i].FindPath(map, homePosition);
		}
		UpdateCreepPaths();
	}
	
	/// <summary>
	/// Starts from a fresh map and blocks each tower's 2x2 tiles. Level boards override this to add
	/// their fixed obstacles after calling the base.
	/// </summary>
	protected virtual void BuildBoardMap(int mapWidth, int mapHeight)
	{
		map = new BoardMap(mapWidth, mapHeight);
		
		for(int i = 0; i < towerList.Count; i++)
		{		
			map.setBlocked(towerList[i].position.x, towerList[i].position.y, true);
			map.setBlocked(towerList[i].position.x + 1, towerList[i].position.y, true);
			map.setBlocked(towerList[i].position.x, towerList[i].position.y + 1, true);
			map.setBlocked(towerList[i].position.x + 1, towerList[i].position.y + 1, true);
		}
	}
	
// </Serializable>
}

/// <summary>
/// Carries one Update step out to the caller. Update appends to the lists but overwrites the two
/// bonuses, so Clear should be called between steps to keep the lists from growing across steps.
/// </summary>
public class BoardStepResult
{
	public List<Creep> creepsKilledList;
	public List<Creep> creepsReachedDestinationList;
	public List<Tower> towersSoldList;
	public int playerPowerBonus;
	public int playerScoreBonus;
	
	public BoardStepResult()
	{
		creepsKilledList = new List<Creep>();
		creepsReachedDestinationList = new List<Creep>();
		towersSoldList = new List<Tower>();
	}
	
	public void Clear()
	{
		creepsKilledList.Clear();
		creepsReachedDestinationList.Clear();
		towersSoldList.Clear();
		playerPowerBonus = 0;
		playerScoreBonus = 0;
	}
}
