using UnityEngine;

/// <summary>
/// Levels names the prebuilt levels. A name is shown on screen as it is and is also the key of the
/// selected level preference and of the level's highscore table.
/// </summary>
public class Levels {
	public static string EASY_LEVEL_NAME = "EASY";
	public static string NORMAL_LEVEL_NAME = "NORMAL";
	public static string HARD_LEVEL_NAME = "HARD";
	public static string TROJAN_SWARM_LEVEL_NAME = "TROJAN SWARM";
	public static string TRAPPED_LEVEL_NAME = "TRAPPED";
	public static string FORKED_PATH_LEVEL_NAME = "FORKED PATH";
	public static string BLACK_ICE_LEVEL_NAME = "BLACK ICE";
	public static string DRIP_FEED_LEVEL_NAME = "DRIP FEED";
	public static string LAST_STAND_LEVEL_NAME = "LAST STAND";
	
	/// <summary>
	/// Returns a new level on every call, or null for an unknown name.
	/// </summary>
	public static Level GetLevelByName(string name) {
		Level level = null;
		if (EASY_LEVEL_NAME.Equals(name)) {
			level = new EasyLevel();
		} else if (NORMAL_LEVEL_NAME.Equals(name)) {
			level = new BaseLevel();
		} else if (HARD_LEVEL_NAME.Equals(name)) {
			level = new HardLevel();
		} else if (TROJAN_SWARM_LEVEL_NAME.Equals(name)) {
			level = new TrojanSwarmLevel();
		} else if (TRAPPED_LEVEL_NAME.Equals(name)) {
			level = new TrappedLevel();
		} else if (FORKED_PATH_LEVEL_NAME.Equals(name)) {
			level = new ForkedPathLevel();
		} else if (BLACK_ICE_LEVEL_NAME.Equals(name)) {
			level = new BlackIceLevel();
		} else if (DRIP_FEED_LEVEL_NAME.Equals(name)) {
			level = new DripFeedLevel();
		} else if (LAST_STAND_LEVEL_NAME.Equals(name)) {
			level = new LastStandLevel();
		}
		return level;
	}
	
	/// <summary>
	/// Gets the 512x512 board background of the named level.
	/// </summary>
	public static FAtlasElement GetBackgroundByName(string name) {
		string elementName = null;
		if (EASY_LEVEL_NAME.Equals(name)) {
			elementName = "bg_easy";
		} else if (NORMAL_LEVEL_NAME.Equals(name)) {
			elementName = "bg_normal";
		} else if (HARD_LEVEL_NAME.Equals(name)) {
			elementName = "bg_hard";
		} else if (TROJAN_SWARM_LEVEL_NAME.Equals(name)) {
			elementName = "bg_trojan_swarm";
		} else if (TRAPPED_LEVEL_NAME.Equals(name)) {
			elementName = "bg_surrounded";
		} else if (FORKED_PATH_LEVEL_NAME.Equals(name)) {
			elementName = "bg_forked_path";
		} else if (BLACK_ICE_LEVEL_NAME.Equals(name)) {
			elementName = "bg_black_ice";
		} else if (DRIP_FEED_LEVEL_NAME.Equals(name)) {
			elementName = "bg_drip_feed";
		} else if (LAST_STAND_LEVEL_NAME.Equals(name)) {
			elementName = "bg_last_stand";
		}
		return Futile.atlasManager.GetElementWithName(elementName);
	}
	
	/// <summary>
	/// Gets the core tile that the named level's board sets as its home position.
	/// </summary>
	public static Point GetHomePositionByName(string name) {
		if (TRAPPED_LEVEL_NAME.Equals(name)) {
			return new Point(10, 10);
		} else if (FORKED_PATH_LEVEL_NAME.Equals(name)) {
			return new Point(10, 9);
		} else if (BLACK_ICE_LEVEL_NAME.Equals(name)) {
			return new Point(10, 18);
		} else if (DRIP_FEED_LEVEL_NAME.Equals(name)) {
			return new Point(10, 4);
		}
		// The one and two entrance boards keep the core in the bottom right corner.
		return new Point(18, 18);
	}
	
	/// <summary>
	/// Gets a short description of the named level that fits the control bar.
	/// </summary>
	public static string GetLevelDescriptionByName(string name) {
		string description = null;
		if (EASY_LEVEL_NAME.Equals(name)) {
			description = "ONE ENTRANCE.\nWEAK CREEPS, BIG BOUNTIES.";
		} else if (NORMAL_LEVEL_NAME.Equals(name)) {
			description = "TWO ENTRANCES.\n50 WAVES OF EVERY CREEP.";
		} else if (HARD_LEVEL_NAME.Equals(name)) {
			description = "TWO ENTRANCES.\nTOUGH CREEPS, 1 RECHARGER.";
		} else if (TROJAN_SWARM_LEVEL_NAME.Equals(name)) {
			description = "TWO ENTRANCES.\nBIG WAVES OF TROJANS ONLY.";
		} else if (TRAPPED_LEVEL_NAME.Equals(name)) {
			description = "FOUR ENTRANCES.\nTHE CORE IS SURROUNDED.";
		} else if (FORKED_PATH_LEVEL_NAME.Equals(name)) {
			description = "A WALL SPLITS THE\nPATH IN TWO.";
		} else if (BLACK_ICE_LEVEL_NAME.Equals(name)) {
			description = "A BLACK ICE TOWER\nGUARDS THE MIDDLE.";
		} else if (DRIP_FEED_LEVEL_NAME.Equals(name)) {
			description = "LONG WAVES OF ONE\nCREEP AT A TIME.";
		} else if (LAST_STAND_LEVEL_NAME.Equals(name)) {
			description = "ENDLESS WAVES.\nLAST AS LONG AS YOU CAN.";
		}
		return description;
	}
	
	/// <summary>
	/// Gets the heading of the named level's highscores: its name and par time, as the game over
	/// screen shows them.
	/// </summary>
	public static string GetLevelTitleByName(string name) {
		return name + " (PAR TIME " + GetLevelByName(name).GetParTimeString() + ")";
	}
}
