using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Entries are kept in order from highest to lowest score, and the list never holds more than
/// maxLength entries after AddScore.
/// </summary>
public class HiscoreTable
{
    // List of entries
    private List<HiscoreScore> scoreList;

    // Maximum number of entries allowed
    private int maxLength;

    private string title;

    // Construct default hi score table with no entries and a limit of 10 entries
    public HiscoreTable()
    {
        scoreList = new List<HiscoreScore>();

        maxLength = 10;
    }

    // Gets and sets
    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string title)
    {
        this.title = title;
    }

    /**
    * Register a new score in the high score table.  
    * Will be inserted at the proper place based on whether it is higher or lower than existing entries  
    * @param score
    * @param name
    */
    public void AddScore(int score, string name, float time, long dateTime)
    {
        AddScore(new HiscoreScore(score, name, time, dateTime));
    }

    /**
    * Places a hi-score entry in the correct place within the high score list based on score.  
    * Truncates the list if it is too long after insertion.
    * @param hiScore
    */
    public void AddScore(HiscoreScore hiscoreScore)
    {
        bool added = false;

        for (int index = 0; index < scoreList.Count; index++)
        {
            HiscoreScore s = scoreList[index];
            // Uses >=, so a new score that ties an existing one goes above it.
            if (hiscoreScore.GetScore() >= s.GetScore())
            {
                // Found the insert position; add it
                scoreList.Insert(index, hiscoreScore);
                added = true;
                break;
            }
        }

        if (!added)
        {
            // It is too low to be any higher than any entry within the table, so just add it to the bottom
            scoreList.Add(hiscoreScore);
        }

        // If after inserting, the score list is too long, remove entries so that it is not longer than maxLength
        if (scoreList.Count > maxLength)
        {
            int numberToRemove = scoreList.Count - maxLength;
            for (int removed = 0; removed < numberToRemove; removed++)
            {
                scoreList.RemoveAt(scoreList.Count - 1);
            }
        }
    }

    /// <summary>
    /// Returns the live list. Changes made to it skip the ordering and length rules.
    /// </summary>
    public List<HiscoreScore> GetScoreList()
    {
        return scoreList;
    }

    /**
    * Finds the place at which the score would be ranked, or -1 if it ranks below every entry.  
    * e.g the highest score will be 1, the lowest maxLength
    * @param score
    * @return
    */
    public int GetRank(int score)
    {
        // Uses the same >= rule as AddScore. A score that equals the lowest entry still ranks, at
        // the last place.
        for (int index = 0; index < scoreList.Count; index++)
        {
            if (score >= scoreList[index].GetScore())
            {
                // Found the right spot
                return (index + 1);
            }
        }
        return -1;
    }

    /// <summary>
    /// The list is taken as given. It is neither sorted nor trimmed.
    /// </summary>
    public void SetScoreList(List<HiscoreScore> scoreList)
    {
        this.scoreList = scoreList;
    }

    // Gets the maximum length of the scorelist
    public int GetMaxLength()
    {
        return maxLength;
    }

    // Sets the maximum length of the scorelist
    public void SetMaxLength(int maxLength)
    {
        this.maxLength = maxLength;
    }

    /// <summary>
    /// An empty table makes this throw.
    /// </summary>
    public int GetLowestScore()
    {
        HiscoreScore lowestScore = scoreList[scoreList.Count - 1];
        return lowestScore.GetScore();
    }

    /**
    * Returns information about the hi-score table as a String
    */
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        for (int index = 0; index < scoreList.Count; index++)
        {
            if (index > 0)
            {
                sb.Append(";");
            }
            sb.Append(scoreList[index].ToString());
        }
        return sb.ToString();
    }

    /// <summary>
    /// Each entry goes through AddScore, so the result is sorted and cut to 10 entries even if the
    /// stored text is not. An empty segment makes Int32.Parse throw.
    /// </summary>
    public static HiscoreTable FromString(string s)
    {
        HiscoreTable hiscoreTable = null;

        char[] delim = { ';' };
        string[] parts = s.Split(delim);

        hiscoreTable = new HiscoreTable();

        for (int index = 0; index < parts.Length; index++)
        {
            hiscoreTable.AddScore(HiscoreScore.FromString(parts[index]));
        }

        return hiscoreTable;
    }

    /// <summary>
    /// The default table holds ten entries named "AAA", scores 1000 to 10000.
    /// </summary>
    public static HiscoreTable GetEmptyHiscoreTable()
    {
        HiscoreTable hiscoreTable = new HiscoreTable();

        for (int index = 1; index <= 10; index++)
        {
            hiscoreTable.AddScore(index * 1000, "AAA", -1f, -1L);
        }

        return hiscoreTable;
    }
}
