/*
 * Defines one creep spawn point: a starting tile, extra tiles that count as part of the entrance,
 * an off-board spawn position in tile units, and the current path from the starting tile to home.
 * Board calls FindPath whenever the map changes and calls ReleaseCreep to place new creeps. The
 * path is not saved, so Board.Load calls FindPath again.
 */
using System;
using System.Collections.Generic;

public class CreepEntrance : Serializable
{
	protected Point startingCoordinates;
	protected List<Point> tileList;
	protected UnityEngine.Vector2 startingPosition;
	
	protected PathFinderPath path;
	
	protected int _serialUID;

	public CreepEntrance()
	{
		tileList = new List<Point>();
	}
	
	public void SetStartingCoordinates(Point tileCoordinates, UnityEngine.Vector2 startingPosition)
	{
		// The starting tile also becomes the first entry in tileList, so Contains includes it.
		startingCoordinates = tileCoordinates;
		this.startingPosition = startingPosition;
		
		tileList.Add(tileCoordinates);
	}
	
	public void AddOtherCoordinates(Point p)
	{
		tileList.Add(p);
	}
	
	public bool FindPath(BoardMap map, Point homePosition)
	{
		PathFinder pathFinder = new AStarPathFinder(map, 1000, true);
		PathFinderPath path = pathFinder.findPath(null, startingCoordinates.x, startingCoordinates.y, homePosition.x, homePosition.y);
		// On failure the previous path is kept, so a refused tower leaves the entrance with a
		// usable route.
		if(path == null)
		{
			return false;
		}
		
		this.path = path;
		return true;
	}
	
	public PathFinderPath GetPath()
	{
		return path;
	}
	
	public void ReleaseCreep(Creep creep)
	{
		creep.SetPosition(startingPosition.x, startingPosition.y);
		// Every creep released here gets this same path object, which UpdateCreepPaths later
		// searches to let a creep resume partway along it.
		creep.SetPath(path);
	}
	
	public bool Contains(int x, int y)
	{
		for(int i = 0; i < tileList.Count; i++)
		{
			Point p = tileList[i];
			if(p.x == x && p.y == y)
			{
				return true;
			}
		}
		return false;
	}
	
// <Serializable>

	public int serialUID
	{
		get{return _serialUID;}
		set{_serialUID = value;}
	}

	public virtual void Save(Serializer serializer, string keyPrefix)
	{
		serializer.SaveSerializableItem(keyPrefix, "s", startingCoordinates);
		serializer.SaveSerializableList(keyPrefix, "tL", tileList);
		
		serializer.SaveVector2(keyPrefix, "sp", startingPosition);
	}
	public virtual void Load(Serializer serializer, string keyPrefix)
	{
		startingCoordinates = (Point)serializer.LoadSerializableItem(keyPrefix, "s");
		serializer.LoadSerializableList(keyPrefix, "tL", tileList);
		
		startingPosition = serializer.LoadVector2(keyPrefix, "sp");
	}
// </Serializable>

}
