/*
 * Looks up text by ID for the current string index. Initialize copies the serialized Strings array
 * into a static EL_IDMap keyed by each entry's ID, takes the index from Property.LanguageIndex,
 * and disables the component. Lookups then go through the static GetString.
 */
using UnityEngine;
using System;

public class GameString : EL_Singleton< GameString >
{
    [Serializable]
	public class LocalStrings : EL_IDMapValue< string >, IComparable< LocalStrings >
	{
		public string ID;
		/// <summary>
		/// Four slots, one per index, each starting as an empty string.
		/// </summary>
		public string[] Strings = new string[ 4 ];
		public LocalStrings()
		{
			ID = string.Empty;
			for( int i = 0; i < 4; i++ )
			{
				Strings[i] = string.Empty;
			}
		}
		public string GetID()
		{
			return ID;
		}
		public int CompareTo( LocalStrings other )
		{
			return ID.CompareTo( other.ID );
		}
	}
	
	public float[] characterSpacings;
	public float[] lineSpacings;
	
	public LocalStrings[] Strings;
	
	private static LocalStrings[] sStrings;
	private static EL_IDMap< string, LocalStrings > sStringMap;
	private static int sIndex;

	public static void SetIndex( int iIndex )
	{
		sIndex = iIndex;
	}
	
	public static int GetIndex()
	{
		return sIndex;
	}

	public static string GetString( string iID )
	{
		// An unknown ID and an index past the entry's slots both yield null rather than throwing.
		if( !sStringMap.ContainsKey( iID ) )
		{
			return null;
		}
		LocalStrings tLocalString = sStringMap[ iID ];
		if( sIndex >= tLocalString.Strings.Length )
		{
			return null;
		}
		// Escaped "\n" sequences become real line breaks before the surrounding whitespace is
		// trimmed.
		return tLocalString.Strings[ sIndex ].Replace( "\\n", "\n" ).Trim();
	}
	
	protected override void Initialize()
	{
		sStrings = Strings;
		sStringMap = new EL_IDMap< string, LocalStrings >( sStrings, string.Empty );
		
		sIndex = Property.LanguageIndex;
		
		enabled = false;
	}
}
