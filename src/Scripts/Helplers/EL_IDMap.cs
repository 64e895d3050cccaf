/*
 * Builds a dictionary from an array keyed by each value's own ID, and logs and skips entries whose
 * ID equals the invalid ID or repeats an earlier ID, so the first entry for an ID wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EL_IDMap<T_ID, T_VALUE> : Dictionary<T_ID, T_VALUE> where T_ID : IComparable where T_VALUE : EL_IDMapValue<T_ID>
{
	private readonly T_ID	mInvalidID;

	public EL_IDMap( T_VALUE[] iArray, T_ID iInvalidID )
	{
		mInvalidID = iInvalidID;
		for( int i = 0; i < iArray.Length; ++i )
		{
			T_ID	id = iArray[ i ].GetID();
			if( id.CompareTo( mInvalidID ) == 0 )
			{
				Debug.LogError( string.Format( "EL_IDMap<{0}> : invalid id [{1}] = {2}", typeof( T_VALUE ), i, id ) );
				continue;
			}
			if( ContainsKey( id ) )
			{
				Debug.LogError( string.Format( "EL_IDMap<{0}> : overlap id [{1}] = {2}", typeof( T_VALUE ), i, id ) );
				continue;
			}
			Add( id, iArray[ i ] );
		}
	}

	public T_VALUE	Get( T_ID iID )
	{
		T_VALUE	tmp;
		// A missing ID returns default(T_VALUE) instead of throwing.
		return ( TryGetValue( iID, out tmp ) ) ? tmp : default( T_VALUE );
	}
}
