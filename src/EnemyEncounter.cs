/*
 * Encounter table of nine enemy ids with weights held in parallel arrays, plus a hashtable from
 * enemy id to weight. An id that is null, empty or "0" marks an unused slot and is skipped by both
 * totals and by storeKeyValue.
 */
using System;

[Serializable]
public class EnemyEncounter
{
    public string id;
	public string[] enemyIdArray;
	public int[] ratioArray;
	public int num = 9;
	public System.Collections.Hashtable enemyIdRatioHashtable;

	public EnemyEncounter () {
		this.enemyIdArray = new string[num];
		this.ratioArray   = new int[num];
        enemyIdRatioHashtable = new System.Collections.Hashtable();
	}

	public int getTotalDefined () {
		int count = 0;
		for (int i=0; i < enemyIdArray.Length; i++) {
			if (enemyIdArray[i] != "0" && enemyIdArray[i] != string.Empty && enemyIdArray[i] != null) {
				count++;
			}
		}
		return count;
	}

	public int getTotalRatio () {
		int count = 0;
		// Example: ids {"a","0","b"} with ratios {5,9,3} give 8, because the unused slot's weight
		// is ignored.
		for (int i=0; i < enemyIdArray.Length; i++) {
			if (enemyIdArray[i] != "0" && enemyIdArray[i] != string.Empty && enemyIdArray[i] != null) {
				count += ratioArray[i];
			}
		}
		return count;
	}

    public void storeKeyValue(string enemyId, int val)
    {
        if (enemyId != null && enemyId != string.Empty && enemyId != "0")
        {
            // Hashtable.Add throws on an id that is already stored.
            enemyIdRatioHashtable.Add(enemyId, val);
        }

    }

    public int getEnemyRarelityRatio(string enemyId)
    {
        return (int)enemyIdRatioHashtable[enemyId];
    }

}
