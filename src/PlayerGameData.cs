/*
 * Holds one player's per-game state (score, power, lives, end flags, timing and bonuses) and
 * persists it through a Serializer under a caller-supplied key prefix. Reset seeds a new game from
 * a Level. Save writes each field under a short key, and Load reads those same keys back, so the
 * key strings in both methods must stay identical.
 */
using UnityEngine;

public class PlayerGameData : Serializable
{
    public int score;
    public int power;
    public int lives;
    public bool gameOver;
    public bool won;
    public float totalGameTime;
    public int timeBonus;
    public int timeMinutes;
    public int timeSeconds;
    public int powerBonus;
    public bool needHiscoreDialog;

    protected int _serialUID = 0;
    public int serialUID { get { return _serialUID; } set { _serialUID = value; } }

    public PlayerGameData()
    {

    }

    public void Reset(Level level)
    {
        score = 0;
        // Power starts at the level's starting cash, not at zero.
        power = level.GetStartingCash();
        lives = 10;
        gameOver = false;
        won = false;
        totalGameTime = 0.0f;
        timeBonus = 0;
        timeMinutes = 0;
        timeSeconds = 0;
        powerBonus = 0;
        needHiscoreDialog = false;
    }

    public void Save(Serializer serializer, string keyPrefix)
    {
        serializer.SaveInt(keyPrefix, "s", score);
        serializer.SaveInt(keyPrefix, "p", power);
        serializer.SaveInt(keyPrefix, "l", lives);
        serializer.SaveBoolean(keyPrefix, "go", gameOver);
        // Won is stored under "pw", and Load reads the same key, so renaming it in only one place
        // loses the value for existing saves.
        serializer.SaveBoolean(keyPrefix, "pw", won);
        serializer.SaveFloat(keyPrefix, "t", totalGameTime);
        serializer.SaveInt(keyPrefix, "tb", timeBonus);
        serializer.SaveInt(keyPrefix, "tm", timeMinutes);
        serializer.SaveInt(keyPrefix, "ts", timeSeconds);
        serializer.SaveInt(keyPrefix, "pb", powerBonus);
        serializer.SaveBoolean(keyPrefix, "nhd", needHiscoreDialog);
    }

    /// <summary>
    /// Overwrites all eleven game fields; serialUID is neither saved nor loaded here.
    /// </summary>
    public void Load(Serializer serializer, string keyPrefix)
    {
        score = serializer.LoadInt(keyPrefix, "s");
        power = serializer.LoadInt(keyPrefix, "p");
        lives = serializer.LoadInt(keyPrefix, "l");
        gameOver = serializer.LoadBoolean(keyPrefix, "go");
        won = serializer.LoadBoolean(keyPrefix, "pw");
        totalGameTime = serializer.LoadFloat(keyPrefix, "t");
        timeBonus = serializer.LoadInt(keyPrefix, "tb");
        timeMinutes = serializer.LoadInt(keyPrefix, "tm");
        timeSeconds = serializer.LoadInt(keyPrefix, "ts");
        powerBonus = serializer.LoadInt(keyPrefix, "pb");
        needHiscoreDialog = serializer.LoadBoolean(keyPrefix, "nhd");
    }

}
