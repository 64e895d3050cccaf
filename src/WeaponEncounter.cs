/*
 * Weapon encounter table of nine weapon ids with weights in parallel arrays; an id that is null,
 * empty or "0" marks an unused slot, which getTotalDefined does not count and getTotalRatio does
 * not weigh.
 */
using System;

[Serializable]
public class WeaponEncounter
{
    public string id;
	public string[] weaponIdArray;
	public int[] ratioArray;
	public int num = 9;

	public WeaponEncounter () {
		this.weaponIdArray = new string[num];
		this.ratioArray   = new int[num];
	}

	public int getTotalDefined () {
		int count = 0;
		for (int i=0; i < weaponIdArray.Length; i++) {
			if (weaponIdArray[i] != "0" && weaponIdArray[i] != string.Empty && weaponIdArray[i] != null) {
				count++;
			}
		}
		return count;
	}

	public int getTotalRatio () {
		int count = 0;
		for (int i=0; i < weaponIdArray.Length; i++) {
			if (weaponIdArray[i] != "0" && weaponIdArray[i] != string.Empty && weaponIdArray[i] != null) {
				count += ratioArray[i];
			}
		}
		return count;
	}
}
