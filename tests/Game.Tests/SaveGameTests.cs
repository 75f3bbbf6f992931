using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveGameTests
{
	// Saves the items as one list, writes the data to JSON and back, and loads it into a fresh
	// serializer and into the given list.
	private static void RoundTrip(List<Serializable> items, List<Serializable> into)
	{
		BasicSerializer serializer = new BasicSerializer();
		serializer.SaveSerializableList("t", "l", items);
		string json = JsonUtility.ToJson(serializer.data);
		
		BasicSerializer loader = new BasicSerializer();
		loader.data = JsonUtility.FromJson<SerializedData>(json);
		loader.LoadSerializableList("t", "l", into);
	}
	
	// What a saved game holds: the player's data, the waves started, the towers and the creeps.
	private static string Describe(CyberspaceDefenderBehaviour game)
	{
		PlayerGameData p = game.playerGameData;
		Board board = game.currentLevel.GetBoard();
		string text = game.currentLevel.GetName() + " " + p.score + " " + p.power + " " + p.lives + " " + p.totalGameTime +
			" " + game.currentLevel.GetLevelProgressTracker().GetNextCreepWaveIndex() + "\n";
		foreach (Tower t in board.GetTowerList())
		{
			text += t.GetName() + " " + t.position.x + "," + t.position.y + " " + t.level + " " + t.GetState() +
				" " + board.GetCreepList().IndexOf(t.selectedTarget) + "\n";
		}
		foreach (Creep c in board.GetCreepList())
		{
			text += c.GetName() + " " + c.position.x + "," + c.position.y + " " + c.GetCurrentLife() + " " + c.GetMaxSpeed() + "\n";
		}
		return text;
	}
	
	[Fact]
	public void GameInProgressIsSavedAndRestoredInANewRun()
	{
		Player.Boot();
		// PLAY on NORMAL (two entrances): an Antivirus, upgraded, and a Firewall that has just
		// slowed a creep of the first wave.
		Player.Run("tap 120 -264\nwait 1\ntap -198 -264\ntap -24 -12\ntap -66 -264\ntap -72 -108\n" +
			"tap -24 36\ntap 120 -264\ntap -180 -264\nwait 33.5");
		Assert.True(CyberspaceDefenderBehaviour.INSTANCE.SaveCurrentGame());
		string saved = Describe(CyberspaceDefenderBehaviour.INSTANCE);
		
		Player.Restart();
		Player.Run("tap -128 140");
		Assert.Equal(Levels.EASY_LEVEL_NAME, Preferences.GetSelectedLevelName());
		Assert.True(CyberspaceDefenderBehaviour.INSTANCE.RestoreSaveGame());
		Assert.Equal(Levels.NORMAL_LEVEL_NAME, Preferences.GetSelectedLevelName());
		Assert.Equal(saved, Describe(CyberspaceDefenderBehaviour.INSTANCE));
		
		// The creeps walk on round the towers and the game ends on the restored level.
		Player.Wait(60);
		Assert.Contains("label \"NORMAL (PAR TIME", Player.ScreenText());
	}
	
	[Fact]
	public void SharedItemsComeBackAsOneObjectAndCyclesEnd()
	{
		Player.Boot();
		Creep creep = new VirusCreep(null, 3, 1f, 1f);
		// The effect saves its creep and the creep saves its effect.
		creep.AddCreepEffect(new SlowingCreepEffect(0.5f));
		Tower tower = Towers.TEMPLATES[0].Duplicate();
		tower.selectedTarget = creep;
		
		List<Serializable> restored = new List<Serializable>();
		RoundTrip(new List<Serializable> { tower, creep, creep }, restored);
		
		Creep restoredCreep = (Creep)restored[1];
		Assert.Same(restoredCreep, restored[2]);
		Assert.Same(restoredCreep, ((Tower)restored[0]).selectedTarget);
		Assert.Equal(creep.GetMaxSpeed(), restoredCreep.GetMaxSpeed());
		
		// The restored effect points back at the restored creep: saving it again meets two items.
		BasicSerializer again = new BasicSerializer();
		again.SaveSerializableItem("t", "c", restoredCreep);
		Assert.Equal(2, again.data.itemClassNames.Count);
	}
	
	[Fact]
	public void ItemsComeBackAsTheirOwnClassesIntoEmptiedLists()
	{
		Player.Boot();
		List<Serializable> items = new List<Serializable> {
			new FirewallTower(), new WormCreep(null, 2, 1f, 1f), new ArmourPiercingCreepEffect(0.25f),
			new Point(3, 4), new LastStandCreepWaveSequence(), new PlayerGameData(), null };
		List<Serializable> restored = new List<Serializable> { new Point(), new Point() };
		RoundTrip(items, restored);
		
		Assert.Equal(items.Count, restored.Count);
		for (int i = 0; i < items.Count - 1; i++)
		{
			Assert.IsType(items[i].GetType(), restored[i]);
			Assert.NotSame(items[i], restored[i]);
		}
		Assert.Null(restored[6]);
		Assert.Equal(4, ((Point)restored[3]).y);
		Assert.Equal(0.25f * 8f, ((CreepEffect)restored[2]).GetArmour(8f));
		
		BasicSerializer serializer = new BasicSerializer();
		serializer.SaveIntList("t", "n", new List<int> { 2, 1 });
		List<int> counts = new List<int> { 0, 0, 0 };
		serializer.LoadIntList("t", "n", counts);
		Assert.Equal(new List<int> { 2, 1 }, counts);
	}
}
