/*
 * Wraps Unity PlayerPrefs as static accessors for settings, per-level high-score tables and a save
 * game. Mute and volume are cached in statics: Init loads them, and each setter updates the cache,
 * applies it to AudioListener and stores it. Every other setting is read from PlayerPrefs on each
 * call. Booleans are stored as ints, and a save game is written as JSON through a shared
 * Serializer, with a separate presence flag per slot.
 */
using System;
using UnityEngine;

public class Preferences
{
    /// <summary>
    /// True is stored as 0 and false as 1; any other stored int reads back as false.
    /// </summary>
    public const int BOOLEAN_TRUE = 0;
    public const int BOOLEAN_FALSE = 1;

    public const int SCREEN_ORIENTATION_AUTO = 0;
    public const int SCREEN_ORIENTATION_PORTRAIT = 1;
    public const int SCREEN_ORIENTATION_LANDSCAPE = 2;
    
    /// <summary>
    /// One serializer is shared by GetSaveGame and SetSaveGame, and each resets it first so data
    /// from the previous call does not carry over.
    /// </summary>
    private static Serializer _serializer = new BasicSerializer();
    
    private static bool _muteSound;
    private static float _volume;

    /// <summary>
    /// Until Init runs, IsMuteSound returns false and GetVolume returns 0, the field defaults.
    /// </summary>
    public static void Init()
    {
        _muteSound = GetPlayerPrefsBoolean("muteSound", false);

        _volume = PlayerPrefs.GetFloat("volume", 1.0f);

        SetAudioVolume();
    }

    public static bool IsMuteSound()
    {
        return _muteSound;
    }

    public static void SetMuteSound(bool muteSound)
    {
        _muteSound = muteSound;

        SetAudioVolume();

        SetPlayerPrefsBoolean("muteSound", muteSound);
    }

    public static float GetVolume()
    {
        return _volume;
    }

    public static void SetVolume(float volume)
    {
        _volume = volume;
        
        SetAudioVolume();
        
        // Written without PlayerPrefs.Save, so it is flushed by a later Save, such as Commit or
        // any boolean setter.
        PlayerPrefs.SetFloat("volume", volume);
    }

    public static string GetPreviousInitials()
    {
        // Initials are stored as given and uppercased only when read.
        return PlayerPrefs.GetString("previousInitials", "AAA").ToUpper();
    }

    public static void SetPreviousInitials(string previousInitials)
    {
        PlayerPrefs.SetString("previousInitials", previousInitials);
    }

    public static string GetSelectedLevelName()
    {
        return PlayerPrefs.GetString("selectedLevelName", Levels.NORMAL_LEVEL_NAME);
    }
    
    public static void SetSelectedLevelName(string selectedLevelName)
    {
        PlayerPrefs.SetString("selectedLevelName", selectedLevelName);
    }

    public static bool IsDragNDrop()
    {
        return GetPlayerPrefsBoolean("dragNDrop", true);
    }

    public static void SetDragNDrop(bool dragNDrop)
    {
        SetPlayerPrefsBoolean("dragNDrop", dragNDrop);
    }

    public static bool IsCursorOffset()
    {
        return GetPlayerPrefsBoolean("cursorOffset", true);
    }

    public static void SetCursorOffset(bool cursorOffset)
    {
        SetPlayerPrefsBoolean("cursorOffset", cursorOffset);
    }

    /// <summary>
    /// Reads from the key "&lt;levelName&gt;.hiscoreTable". A missing or empty value gives the
    /// default table of ten "AAA" entries scored 1000 to 10000. The title is not part of the stored
    /// text, so it is set again on every read.
    /// </summary>
    public static HiscoreTable GetHiscoreTable(string levelName)
    {
        HiscoreTable hiscoreTable = null;
		string tableData = PlayerPrefs.GetString(levelName + ".hiscoreTable", null);
		
		if(!String.IsNullOrEmpty(tableData))
		{
			hiscoreTable = HiscoreTable.FromString(tableData);
		}
		
		if(hiscoreTable == null)
		{
			hiscoreTable = HiscoreTable.GetEmptyHiscoreTable();
		}
        
		hiscoreTable.SetTitle("HIGHSCORES (" + levelName + ")");
		return hiscoreTable;
    }
	
	public static void SetHiscoreTable(string levelName, HiscoreTable hiscoreTable)
	{
		PlayerPrefs.SetString(levelName + ".hiscoreTable", hiscoreTable.ToString());
	}
	
	/// <summary>
	/// Each slot has its own flag key, for example "sgPresent.0" for slot 0.
	/// </summary>
	public static bool IsSaveGamePresent(int index = 0)
	{
		return GetPlayerPrefsBoolean("sgPresent." + index, false);
	}
	
	public static void SetSaveGamePresent(bool isPresent, int index = 0)
	{
		SetPlayerPrefsBoolean("sgPresent." + index, isPresent);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Returns null when the slot's JSON is missing or empty. Load reads under the "sg" prefix, the
    /// same prefix that SetSaveGame writes with.
    /// </summary>
    public static SaveGame GetSaveGame(int index = 0)
    {
        _serializer.Reset();

        // The index picks a save slot, stored under the key "s.<index>"; every caller uses slot 0.
        String gameJson = PlayerPrefs.GetString("s." + index);
        if (!String.IsNullOrEmpty(gameJson))
        {
            _serializer.data = JsonUtility.FromJson<SerializedData>(gameJson);
        }
        else
        {
            Debug.Log("save game JSON is null!");
            return null;
        }

        SaveGame newSaveGame = new SaveGame();
        newSaveGame.Load(_serializer, "sg");

        return newSaveGame;
    }

    public static void SetSaveGame(SaveGame saveGame, int index = 0)
    {
        _serializer.Reset();

        // The prefix "sg" must match the one GetSaveGame passes to Load.
        saveGame.Save(_serializer, "sg");

        String gameJson = JsonUtility.ToJson(_serializer.data);

        PlayerPrefs.SetString("s." + index, gameJson);
        PlayerPrefs.Save();
    }
	
	public static bool IsCursorMovementFeedbackEnabled()
	{
		return GetPlayerPrefsBoolean("cursorMovementFeedbackEnabled", true);
	}
	
	public static void SetCursorMovementFeedbackEnabled(bool cursorMovementFeedbackEnabled)
	{
		SetPlayerPrefsBoolean("cursorMovementFeedbackEnabled", cursorMovementFeedbackEnabled);
	}

    /// <summary>
    /// Start treats any value other than the portrait or landscape constants as auto.
    /// </summary>
    public static int GetScreenOrientation()
    {
        return PlayerPrefs.GetInt("screenOrientation", SCREEN_ORIENTATION_AUTO);
    }

    public static void SetScreenOrientation(int screenOrientation)
    {
        PlayerPrefs.SetInt("screenOrientation", screenOrientation);
    }

    public static bool IsZoomView()
    {
        return GetPlayerPrefsBoolean("zoomView", true);
    }

    public static void SetZoomView(bool zoomView)
    {
        SetPlayerPrefsBoolean("zoomView", zoomView);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// The default is converted to its stored int form before the lookup, so a missing key returns
    /// defaultValue itself.
    /// </summary>
    protected static bool GetPlayerPrefsBoolean(string name, bool defaultValue)
	{
		int defaultInt = BOOLEAN_FALSE;
		
		if(defaultValue)
		{
			defaultInt = BOOLEAN_TRUE;
		}
		
		int value = PlayerPrefs.GetInt(name, defaultInt);
		
		if(value == BOOLEAN_TRUE)
		{
			return true;
		}
		
		return false;
	}
	
	protected static void SetPlayerPrefsBoolean(string name, bool value)
	{
		if(value)
		{
			PlayerPrefs.SetInt(name, BOOLEAN_TRUE);
		}
		else
		{
			PlayerPrefs.SetInt(name, BOOLEAN_FALSE);
		}
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Mute forces the volume to 0 but leaves _volume unchanged, so unmuting restores the previous
    /// level.
    /// </summary>
    public static void SetAudioVolume()
    {
        if (_muteSound)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = _volume;
        }
    }

    public static void Commit()
    {
        PlayerPrefs.Save();
    }
}
