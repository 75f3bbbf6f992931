/*
 * Holds the current level and player data as one unit and writes or reads both through a
 * Serializer. It stores them under the keys "l" and "pgd" below the given prefix, so Load must
 * receive the same prefix that Save used.
 */
using UnityEngine;

public class SaveGame : Serializable
{
    public Level level;
    public PlayerGameData playerGameData;

    protected int _serialUID;

    public SaveGame()
    {

    }

    public int serialUID
    {
        get
        {
            return _serialUID;
        }

        set
        {
            _serialUID = value;
        }
    }

    public void Save(Serializer serializer, string keyPrefix)
    {
        serializer.SaveSerializableItem(keyPrefix, "l", level);
        serializer.SaveSerializableItem(keyPrefix, "pgd", playerGameData);
    }

    public void Load(Serializer serializer, string keyPrefix)
    {
        level = (Level)serializer.LoadSerializableItem(keyPrefix, "l");
        playerGameData = (PlayerGameData)serializer.LoadSerializableItem(keyPrefix, "pgd");
    }
}
