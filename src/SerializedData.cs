using System.Collections.Generic;

/// <summary>
/// Plain data written and read by JsonUtility. Each typed value list runs parallel to its key list.
/// itemClassNames[uid - 1] is the class of the saved item with that serial UID.
/// </summary>
[System.Serializable]
public class SerializedData
{
	public List<string> stringKeys = new List<string>();
	public List<string> stringValues = new List<string>();
	
	public List<string> intKeys = new List<string>();
	public List<int> intValues = new List<int>();
	
	public List<string> floatKeys = new List<string>();
	public List<float> floatValues = new List<float>();
	
	public List<string> boolKeys = new List<string>();
	public List<bool> boolValues = new List<bool>();
	
	public List<string> itemClassNames = new List<string>();
}
