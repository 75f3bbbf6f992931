/*
 * Static tower catalogue that works by position: NAMES and TEMPLATES list the same eight towers in
 * the same order, and an index into them picks sprite element names from two switch tables. A name
 * or a tower maps to its index through an exact, case-sensitive string comparison.
 */
using UnityEngine;

public class Towers {
	/// <summary>
	/// This index order is the key for TEMPLATES and both switch methods, so all of them must be
	/// reordered together.
	/// </summary>
	public static string[] NAMES = new string[] { AntivirusTower.NAME, HeuristicsTower.NAME, FirewallTower.NAME, AdaptiveTower.NAME, MD5HashTower.NAME, RechargerTower.NAME, EMPTower.NAME, BlackIceTower.NAME };
	public static Tower[] TEMPLATES = new Tower[] { new AntivirusTower(), new HeuristicsTower(), new FirewallTower(), new AdaptiveTower(), new MD5HashTower(), new RechargerTower(), new EMPTower(), new BlackIceTower() };
	/// <summary>
	/// Same as NAMES without its last entry, BlackIceTower, which also has no icon or placing
	/// sprite.
	/// </summary>
	public static string[] NAMES_BUYABLE = new string[] { AntivirusTower.NAME, HeuristicsTower.NAME, FirewallTower.NAME, AdaptiveTower.NAME, MD5HashTower.NAME, RechargerTower.NAME, EMPTower.NAME };

    /// <summary>
    /// Searches NAMES in order and returns null for an unknown name; a null tower throws on
    /// GetName.
    /// </summary>
    public static string GetIconElementName(Tower tower)
    {
        for (int i = 0; i < NAMES.Length; i++)
        {
            if (NAMES[i].Equals(tower.GetName()))
            {
                return GetIconElementName(i);
            }
        }
        return null;
    }

    /// <summary>
    /// Gun numbers do not follow the index, so index 2 gives turret_gun4_level0 and index 4 gives
    /// turret_gun3_level0; index 7 or any value outside 0..7, including -1 from IndexOf, gives
    /// null.
    /// </summary>
    public static string GetIconElementName(int index)
    {
        string elementName = null;
        switch (index)
        {
            case 0:
                elementName = "turret_gun1_level0";
                break;
            case 1:
                elementName = "turret_gun2_icon";
                break;
            case 2:
                elementName = "turret_gun4_level0";
                break;
            case 3:
                elementName = "turret_gun6_level0";
                break;
            case 4:
                elementName = "turret_gun3_level0";
                break;
            case 5:
                elementName = "turret_gun5_icon";
                break;
            case 6:
                elementName = "turret_gun8_level0";
                break;
            case 7:
                elementName = null;
                break;
        }
        return elementName;
    }

    /// <summary>
    /// Uses the same index-to-gun mapping as the icons, so index 2 gives gun4_placing.
    /// </summary>
    public static string GetPlacingElementName(int index)
    {
        string elementName = null;
        switch (index)
        {
            case 0:
                elementName = "gun1_placing";
                break;
            case 1:
                elementName = "gun2_placing";
                break;
            case 2:
                elementName = "gun4_placing";
                break;
            case 3:
                elementName = "gun6_placing";
                break;
            case 4:
                elementName = "gun3_placing";
                break;
            case 5:
                elementName = "gun5_placing";
                break;
            case 6:
                elementName = "gun8_placing";
                break;
            case 7:
                elementName = null;
                break;
        }
        return elementName;
    }

    /// <summary>
    /// Returns the first matching position or -1; a null name never matches.
    /// </summary>
    public static int IndexOf(string towerName)
    {
        int index = -1;
        for (int i = 0; i < NAMES.Length; i++)
        {
            if (NAMES[i].Equals(towerName))
            {
                index = i;
                break;
            }
        }
        return index;
    }
}
