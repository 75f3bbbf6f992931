using System;
using System.Globalization;

/// <summary>
/// A single high-score entry. Its text form is "score,name,time,ticks"; a comma inside a name is
/// read back as part of the name.
/// </summary>
public class HiscoreScore
{
    private int score;
    private string name;
    /// <summary>
    /// -1 means no time was recorded.
    /// </summary>
    private float time = -1f;
    private long _dateTime;
    
    public HiscoreScore()
    {
    }

    public HiscoreScore(int score, string name, float time, long dateTime)
        : this()
    {
        SetScore(score);
        SetName(name);
        SetTime(time);
        SetDateTime(dateTime);
    }

    public int GetScore()
    {
        return score;
    }

    public void SetScore(int score)
    {
        this.score = score;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string name)
    {
        this.name = name;

        // An empty name becomes a single space. A null name throws here.
        if(name.Length == 0)
        {
            this.name = " ";
        }
    }

    public float GetTime()
    {
        return time;
    }

    public void SetTime(float time)
    {
        this.time = time;
    }

    /// <summary>
    /// The value is held as DateTime ticks. The -1 default that FromString uses gives
    /// DateTime.MinValue.
    /// </summary>
    public DateTime GetDateTime()
    {
        return _dateTime < 0 ? DateTime.MinValue : new DateTime(_dateTime);
    }

    public void SetDateTime(long dateTime)
    {
        _dateTime = dateTime;
    }

    public override string ToString()
    {
        return score + "," + name + "," + time.ToString(CultureInfo.InvariantCulture) + "," + _dateTime;
    }

    /// <summary>
    /// Fields missing from the end of the string fall back to " ", -1 and -1. A score field that
    /// cannot be parsed throws. The time is read in the invariant culture that ToString writes.
    /// </summary>
    public static HiscoreScore FromString(string s)
    {
        char[] delim = { ',' };
        string[] parts = s.Split(delim);
        if (parts.Length > 4)
        {
            parts = new string[] { parts[0], String.Join(",", parts, 1, parts.Length - 3), parts[parts.Length - 2], parts[parts.Length - 1] };
        }
        
        int score = Int32.Parse(parts[0]);
        string name = null;
        float t = -1f;
        long dateTime = -1L;

        if (parts.Length > 1)
        {
            name = parts[1];
        }
        else
        {
            name = " ";
        }

        if (parts.Length > 2)
        {
            t = Single.Parse(parts[2], CultureInfo.InvariantCulture);
        }
        else
        {
            t = -1f;
        }

        if (parts.Length > 3)
        {
            dateTime = Int64.Parse(parts[3]);
        }
        else
        {
            dateTime = -1L;
        }

        return new HiscoreScore(score, name, t, dateTime);
    }
}
