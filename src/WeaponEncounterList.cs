/*
 * Singleton that finds a weapon encounter by id through a linear scan of dataArray, returning the
 * first match or null when none matches.
 */
using System;
using System.Collections.Generic;

public class WeaponEncounterList : EL_Singleton<WeaponEncounterList>
{
    public WeaponEncounter[] dataArray;
	protected List<WeaponEncounter> dataList;
	public int length = 1;
	
	protected override void Initialize() {
		dataList = new List<WeaponEncounter>();
	}

	public WeaponEncounter selectWeaponEncounter(string encounterId)
	{
		for (int i = 0; i < dataArray.Length; i++) {
			if(dataArray[i].id == encounterId) {
				return dataArray[i];
			}
		}
		return null;
	}
}
