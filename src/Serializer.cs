/*
 * Contract for reading and writing values in a SerializedData, each addressed by a key prefix plus
 * a name; Serializable objects pass themselves and their fields through it from Save and Load.
 * Each value type has a save and a load method, and string, bool, int and float also have a load
 * that takes a default value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface Serializer {
	SerializedData	data {get;set;}

	void Reset();

	void SaveSerializableItem( string keyPrefix, string name, Serializable item );
	Serializable LoadSerializableItem( string keyPrefix, string name );

	void SaveString( string keyPrefix, string name, string s );
	string LoadString( string keyPrefix, string name );
	string LoadString( string keyPrefix, string name, string defaultValue );

	bool	LoadBoolean( string keyPrefix, string name );
	void	SaveBoolean( string keyPrefix, string name, bool b );
	bool	LoadBoolean( string keyPrefix, string name, bool defaultValue );

	void	SaveInt( string keyPrefix, string name, int i );
	int		LoadInt( string keyPrefix, string name );
	int		LoadInt( string keyPrefix, string name, int defaultValue );

	void	SaveFloat( string keyPrefix, string name, float f );
	float	LoadFloat( string keyPrefix, string name );
	float	LoadFloat( string keyPrefix, string name, float defaultValue );

	/// <summary>
	/// Unlike the scalar types, Vector2 has no load overload that takes a default value.
	/// </summary>
	void	SaveVector2( string keyPrefix, string name, Vector2 v );
	Vector2	LoadVector2( string keyPrefix, string name );

	void	SaveStringList( string keyPrefix, string name, List<string> list );
	/// <summary>
	/// List loads return void and fill a list that the caller supplies, so the caller owns and
	/// creates that list.
	/// </summary>
	void	LoadStringList( string keyPrefix, string name, List<string> list );
	
	void	SaveIntList( string keyPrefix, string name, List<int> list );
	void	LoadIntList( string keyPrefix, string name, List<int> list );
	
	void	SaveFloatList( string keyPrefix, string name, List<float> list );
	void	LoadFloatList( string keyPrefix, string name, List<float> list );
	
	/// <summary>
	/// Serializable lists use the non-generic IList, so a list of any element type can be passed.
	/// </summary>
	void	SaveSerializableList( string keyPrefix, string name, IList list );
	void	LoadSerializableList( string keyPrefix, string name, IList list );
}
