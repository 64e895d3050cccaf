/*
 * Singleton catalogue of weapons held in dataArray, with a hashtable from weapon id to array index
 * that Initialize builds once. getParts looks weapons up through that index, and each select
 * method turns one of the per-type id arrays into an array of weapons in the same order. dataArray
 * must be filled before Initialize runs, since the index is built from it and is not rebuilt once
 * it exists.
 */
using System.Collections.Generic;

public class WeaponDataList : EL_Singleton<WeaponDataList>, InterfacePartsList
{
	private System.Collections.Hashtable idArrayPosHash;
	public WeaponData[] dataArray;
	protected List<WeaponData> dataList;
	public int length = 1;
	public string[] swordArray;
	public string[] bigSwordArray;
	public string[] hammerArray;
	public string[] clubArray;
	public string[] twinswordArray;
	public string[] globeArray;

	protected override void Initialize()
	{
		dataList = new List<WeaponData>();
		initIdArrayPosHash();
	}

	public WeaponData selectData(string id)
	{
		// Linear search by id that returns null when the id is absent, unlike getParts.
		for (int i = 0; i < dataArray.Length; i++) {
			WeaponData data = dataArray[i];
			if (data.id == id)
				return data;
		}
		return null;
	}

	public void initIdArrayPosHash()
	{
		if (idArrayPosHash == null) {
			idArrayPosHash = new System.Collections.Hashtable();
			
			for (int i = 0; i < dataArray.Length; i++) {
				// Hashtable.Add throws if two weapons share an id.
				idArrayPosHash.Add(dataArray[i].id, i);
			}
		}
	}

	public System.Collections.Hashtable getIdArrayPosHash()
	{
		return idArrayPosHash;
	}

	public WeaponData getParts(string parts_id)
	{
		// Unboxing the lookup throws for an unknown or null id rather than returning null.
		int index = (int)idArrayPosHash[parts_id];
		return dataArray[index];
	}

	public WeaponData[] selectSwordList()
	{
		// Example: swordArray {"3","1"} yields the weapons with ids 3 and 1 in that order; the
		// other select methods work the same way.
		WeaponData[] weaponArray = new WeaponData[swordArray.Length];
		for (int i=0, j=weaponArray.Length; i<j; i++)
		{
			weaponArray[i] = getParts(swordArray[i]);
		}
		return weaponArray;
	}
	
	public WeaponData[] selectBigSwordList()
	{
		WeaponData[] weaponArray = new WeaponData[bigSwordArray.Length];
		for (int i=0, j=weaponArray.Length; i<j; i++)
		{
			weaponArray[i] = getParts(bigSwordArray[i]);
		}
		return weaponArray;
	}
	
	public WeaponData[] selectHammerList()
	{
		WeaponData[] weaponArray = new WeaponData[hammerArray.Length];
		for (int i=0, j=weaponArray.Length; i<j; i++)
		{
			weaponArray[i] = getParts(hammerArray[i]);
		}
		return weaponArray;
	}
	public WeaponData[] selectClubList()
	{
		WeaponData[] weaponArray = new WeaponData[clubArray.Length];
		for (int i=0, j=weaponArray.Length; i<j; i++)
		{
			weaponArray[i] = getParts(clubArray[i]);
		}
		return weaponArray;
	}
	public WeaponData[] selectTwinSwordList()
	{
		WeaponData[] weaponArray = new WeaponData[twinswordArray.Length];
		for (int i=0, j=weaponArray.Length; i<j; i++)
		{
			weaponArray[i] = getParts(twinswordArray[i]);
		}
		return weaponArray;
	}
	public WeaponData[] selectGlobeList()
	{
		WeaponData[] weaponArray = new WeaponData[globeArray.Length];
		for (int i=0, j=weaponArray.Length; i<j; i++)
		{
			weaponArray[i] = getParts(globeArray[i]);
		}
		return weaponArray;
	}
}
