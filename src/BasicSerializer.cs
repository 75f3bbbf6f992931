/*
 * Keeps each value type in its own parallel key and value lists inside a SerializedData, with a
 * dictionary from key to list position so saving an existing key overwrites in place and loading
 * is one lookup. Assigning data, or calling Reset, rebuilds those indexes and forgets every item
 * uid, so one serializer can serve a new save or load. Items are recreated on load by class name
 * through reflection, and each one is registered before its own Load runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every value in a SerializedData under the key "keyPrefix.name". A Serializable item is
/// written once, under the prefix "#uid" with its class name, and every reference to it stores only
/// the uid (0 for null), so an item met twice loads as one object and cycles end. Lists store their
/// count under the key and their elements under "key.index".
/// </summary>
public class BasicSerializer : Serializer
{
	/// <summary>
	/// Set only through the data property, so the four indexes always describe these lists.
	/// </summary>
	protected SerializedData _data;
	
	/// <summary>
	/// Maps a key to its position in the string key list, which is also its position in the value
	/// list; each type has its own index, so one key can hold an int and a float without clashing.
	/// </summary>
	protected Dictionary<string, int> stringIndex = new Dictionary<string, int>();
	protected Dictionary<string, int> intIndex = new Dictionary<string, int>();
	protected Dictionary<string, int> floatIndex = new Dictionary<string, int>();
	protected Dictionary<string, int> boolIndex = new Dictionary<string, int>();
	
	// Items given a uid in this save, and items made in this load, by uid.
	protected Dictionary<Serializable, int> savedItems = new Dictionary<Serializable, int>(ReferenceEqualityComparer.Instance);
	protected Dictionary<int, Serializable> loadedItems = new Dictionary<int, Serializable>();
	
	public BasicSerializer()
	{
		Reset();
	}
	
	public SerializedData data
	{
		get{return _data;}
		set
		{
			_data = value;
			// Built from the keys already in the given data, so loading needs nothing more than
			// this assignment.
			BuildIndex(_data.stringKeys, stringIndex);
			BuildIndex(_data.intKeys, intIndex);
			BuildIndex(_data.floatKeys, floatIndex);
			BuildIndex(_data.boolKeys, boolIndex);
			savedItems.Clear();
			loadedItems.Clear();
		}
	}
	
	public void Reset()
	{
		data = new SerializedData();
	}
	
	protected static void BuildIndex(List<string> keys, Dictionary<string, int> index)
	{
		index.Clear();
		for(int i = 0; i < keys.Count; i++)
		{
			// If a key list holds a key twice, the later position wins.
			index[keys[i]] = i;
		}
	}
	
	protected static string Key(string keyPrefix, string name)
	{
		// For example Key("#3", "apf") gives "#3.apf".
		return keyPrefix + "." + name;
	}
	
	protected static void Put<T>(List<string> keys, List<T> values, Dictionary<string, int> index, string key, T value)
	{
		int i;
		if(index.TryGetValue(key, out i))
		{
			values[i] = value;
		}
		else
		{
			index[key] = keys.Count;
			keys.Add(key);
			// Key and value are appended together so the two lists stay aligned.
			values.Add(value);
		}
	}
	
	protected static T Get<T>(List<T> values, Dictionary<string, int> index, string key, T defaultValue)
	{
		int i;
		if(index.TryGetValue(key, out i))
		{
			return values[i];
		}
		// A missing key gives the default; values never cross types, so an int saved with SaveInt
		// is not found by LoadFloat.
		return defaultValue;
	}
	
	public void SaveSerializableItem(string keyPrefix, string name, Serializable item)
	{
		if(item == null)
		{
			// 0 is kept for null because real uids start at 1.
			SaveInt(keyPrefix, name, 0);
			return;
		}
		
		int uid;
		if(savedItems.TryGetValue(item, out uid))
		{
			SaveInt(keyPrefix, name, uid);
			return;
		}
		
		// The uid is given before the item saves itself, so a reference back to it ends there.
		_data.itemClassNames.Add(item.GetType().FullName);
		// The uid is the class name count after the add, so the first item gets 1 and uid - 1
		// finds its class name again on load.
		uid = _data.itemClassNames.Count;
		savedItems[item] = uid;
		item.serialUID = uid;
		SaveInt(keyPrefix, name, uid);
		
		// The item's own keys go under "#uid", for example "#1.apf".
		item.Save(this, "#" + uid);
	}
	
	public Serializable LoadSerializableItem(string keyPrefix, string name)
	{
		// A missing key also reads as 0 and gives null.
		int uid = LoadInt(keyPrefix, name, 0);
		if(uid == 0)
		{
			return null;
		}
		
		Serializable item;
		if(loadedItems.TryGetValue(uid, out item))
		{
			return item;
		}
		
		// A new instance of the saved class, registered before it loads so references back to it
		// find this same object.
		Type type = typeof(BasicSerializer).Assembly.GetType(_data.itemClassNames[uid - 1]);
		// The class is looked up by full name in this serializer's assembly and needs a public
		// parameterless constructor for Activator.
		item = (Serializable)Activator.CreateInstance(type);
		item.serialUID = uid;
		loadedItems[uid] = item;
		
		item.Load(this, "#" + uid);
		return item;
	}
	
	public void SaveString(string keyPrefix, string name, string s)
	{
		Put(_data.stringKeys, _data.stringValues, stringIndex, Key(keyPrefix, name), s);
	}
	
	public string LoadString(string keyPrefix, string name)
	{
		// A missing string reads as null; the other parameterless loads give false, 0 and 0f.
		return LoadString(keyPrefix, name, null);
	}
	
	public string LoadString(string keyPrefix, string name, string defaultValue)
	{
		return Get(_data.stringValues, stringIndex, Key(keyPrefix, name), defaultValue);
	}
	
	public bool LoadBoolean(string keyPrefix, string name)
	{
		return LoadBoolean(keyPrefix, name, false);
	}
	
	public void SaveBoolean(string keyPrefix, string name, bool b)
	{
		Put(_data.boolKeys, _data.boolValues, boolIndex, Key(keyPrefix, name), b);
	}
	
	public bool LoadBoolean(string keyPrefix, string name, bool defaultValue)
	{
		return Get(_data.boolValues, boolIndex, Key(keyPrefix, name), defaultValue);
	}
	
	public void SaveInt(string keyPrefix, string name, int i)
	{
		Put(_data.intKeys, _data.intValues, intIndex, Key(keyPrefix, name), i);
	}
	
	public int LoadInt(string keyPrefix, string name)
	{
		return LoadInt(keyPrefix, name, 0);
	}
	
	public int LoadInt(string keyPrefix, string name, int defaultValue)
	{
		return Get(_data.intValues, intIndex, Key(keyPrefix, name), defaultValue);
	}
	
	public void SaveFloat(string keyPrefix, string name, float f)
	{
		Put(_data.floatKeys, _data.floatValues, floatIndex, Key(keyPrefix, name), f);
	}
	
	public float LoadFloat(string keyPrefix, string name)
	{
		return LoadFloat(keyPrefix, name, 0f);
	}
	
	public float LoadFloat(string keyPrefix, string name, float defaultValue)
	{
		return Get(_data.floatValues, floatIndex, Key(keyPrefix, name), defaultValue);
	}
	
	public void SaveVector2(string keyPrefix, string name, Vector2 v)
	{
		// With prefix "a" and name "v" the floats land at "a.v.x" and "a.v.y".
		SaveFloat(Key(keyPrefix, name), "x", v.x);
		SaveFloat(Key(keyPrefix, name), "y", v.y);
	}
	
	public Vector2 LoadVector2(string keyPrefix, string name)
	{
		return new Vector2(LoadFloat(Key(keyPrefix, name), "x"), LoadFloat(Key(keyPrefix, name), "y"));
	}
	
	/// <summary>
	/// The count goes under the key and each element under "key.index".
	/// </summary>
	protected void SaveList<T>(string keyPrefix, string name, IList<T> list, Action<string, string, T> save)
	{
		SaveInt(keyPrefix, name, list.Count);
		for(int i = 0; i < list.Count; i++)
		{
			// With prefix "a" and name "n", the count is at "a.n" and the elements at "a.n.0",
			// "a.n.1" and so on.
			save(Key(keyPrefix, name), i.ToString(), list[i]);
		}
	}
	
	/// <summary>
	/// The list given is emptied, then filled.
	/// </summary>
	protected void LoadList<T>(string keyPrefix, string name, IList<T> list, Func<string, string, T> load)
	{
		list.Clear();
		// A missing count reads as 0, leaving the list empty.
		int count = LoadInt(keyPrefix, name);
		for(int i = 0; i < count; i++)
		{
			list.Add(load(Key(keyPrefix, name), i.ToString()));
		}
	}
	
	public void SaveStringList(string keyPrefix, string name, List<string> list)
	{
		SaveList(keyPrefix, name, list, SaveString);
	}
	
	public void LoadStringList(string keyPrefix, string name, List<string> list)
	{
		// The explicit type argument picks the LoadString overload that takes two strings,
		// matching Func<string, string, string>.
		LoadList<string>(keyPrefix, name, list, LoadString);
	}
	
	public void SaveIntList(string keyPrefix, string name, List<int> list)
	{
		SaveList(keyPrefix, name, list, SaveInt);
	}
	
	public void LoadIntList(string keyPrefix, string name, List<int> list)
	{
		LoadList<int>(keyPrefix, name, list, LoadInt);
	}
	
	public void SaveFloatList(string keyPrefix, string name, List<float> list)
	{
		SaveList(keyPrefix, name, list, SaveFloat);
	}
	
	public void LoadFloatList(string keyPrefix, string name, List<float> list)
	{
		LoadList<float>(keyPrefix, name, list, LoadFloat);
	}
	
	public void SaveSerializableList(string keyPrefix, string name, IList list)
	{
		SaveInt(keyPrefix, name, list.Count);
		for(int i = 0; i < list.Count; i++)
		{
			// Each element stores only a uid, so an item in two lists, or twice in one, is written
			// once.
			SaveSerializableItem(Key(keyPrefix, name), i.ToString(), (Serializable)list[i]);
		}
	}
	
	public void LoadSerializableList(string keyPrefix, string name, IList list)
	{
		list.Clear();
		int count = LoadInt(keyPrefix, name);
		for(int i = 0; i < count; i++)
		{
			// An element saved as null comes back as a null entry, keeping the count and order.
			list.Add(LoadSerializableItem(Key(keyPrefix, name), i.ToString()));
		}
	}
}
