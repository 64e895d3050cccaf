/*
 * Plans which parts can drop in a stage before its battles are fought. chooseStageDropItems first
 * picks, for each battle, one random part of that battle's enemy that the player has not unlocked
 * and that no earlier battle already holds, keyed by battle index in stageDropPartsHashtable. It
 * then draws a random number of those battles into droppingPartsList. BattleLogic later reads
 * getDropParts for the normal drop and getDropPartsFromAllPossibilities when a drop item was used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
public class DropItemLogic {
	//staticメンバ
	private const float ITEMDROP_PERSENTAGE = 100f;
	private static int ITEMDROP_MAX = 2;
	private const int HEADPARTS = 0;
	private const int BODYPARTS = 1;
	private const int ARMPARTS = 2;
	private const int LEGPARTS = 3;
	private const int WEAPON = 4;
	private const float HEADPARTS_PERCENTAGE = 100f;
	private const float BODYPARTS_PERCENTAGE = 100f;
	private const float ARMPARTS_PERCENTAGE = 100f;
	private const float LEGPARTS_PERCENTAGE = 100f;
	private const float WEAPON_PERCENTAGE = 100f;
	
	//staticメンバ
	private static DropItemLogic dropItemLogic;
	
	//------------
	//constructor
	public DropItemLogic() {
	}
	
	//-------
	//method
	public static DropItemLogic getInstance() {
		if(dropItemLogic == null)
			dropItemLogic = new DropItemLogic();
		return dropItemLogic;
	}
	
	private StageData stageData;
	private Hashtable droppingPartsList;
	private float totalPercent;
	public void chooseStageDropItems(EnemyData[] stageEnemyArray, StageData stageData) {
		this.stageData = stageData;
		droppingPartsList = new Hashtable();
		// Both tables are rebuilt on every call, so plans from an earlier stage never carry over.
		stageDropPartsHashtable = new Hashtable();
		List<AbstractPartsData> battleAvailableItemList = new List<AbstractPartsData>();
		for(int i = 0; i < stageEnemyArray.Length; i++) {
			battleAvailableItemList.Clear();
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].head);
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].body);
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].arm);
			addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].leg);
			// Weapons join the candidate pool only after the tutorial is finished.
			if(GameData.GetTutorialStatus() == GameData.TUTORIAL_FINISH) {
				addPartToAvailableList(battleAvailableItemList, stageEnemyArray[i].weapon);				
			}
			if(battleAvailableItemList.Count > 0) {
				checkRandomlySelectedPartsAvailability(i, stageDropPartsHashtable, battleAvailableItemList);
			}
		}
		
		List<int> keyList = getKeyListFromHashtable(stageDropPartsHashtable);
		
		int totalDrops = getTotalDropps();
		for(int i = 0; i < totalDrops; i++) {
			// Draws are made with replacement, and a repeated battle key is skipped, so fewer than
			// totalDrops parts may be planned. With no candidate battles, keyList is empty,
			// Random.Range(0, 0) returns 0 and the lookup yields null, so nothing is added.
			int rnd = UnityEngine.Random.Range(0, keyList.Count);
			int key = keyList.Count > 0 ? keyList[rnd] : rnd;
			AbstractPartsData partsData = (AbstractPartsData)stageDropPartsHashtable[key];
			if(partsData != null && droppingPartsList[key] == null) {
				droppingPartsList.Add(key, partsData);
			}
		}
	}
	
	private int getTotalDropps() {
		int stagePos = EL_Singleton<StageDataList>.GetInstance().getStagePos(stageData.stage_id);
		int droppsNum = 0;
		// Integer Random.Range excludes its maximum: stages before position 5 plan 2 or 3 drops,
		// and later stages plan 1 to ITEMDROP_MAX, that is 1 or 2.
		if(stagePos < 5) {
			//before RainReturn chapter
			droppsNum = UnityEngine.Random.Range(2, 4);
		}
		else {
			//after RainReturn chapter
			droppsNum = UnityEngine.Random.Range(1, ITEMDROP_MAX + 1);
		}
		UnityEngine.Debug.Log("getTotalDropps: " + droppsNum);
		return droppsNum;
	}
	
	private void checkRandomlySelectedPartsAvailability(int key, Hashtable stageDropPartsHashtable, List<AbstractPartsData> battleAvailableItemList) {
		ICollection<AbstractPartsData> plannedDropPartsList = getPartsListFromHashtable(stageDropPartsHashtable);
		UnityEngine.Debug.Log("plannedDropPartsList: " + plannedDropPartsList.Count);
		// The loop bound is the starting count, and each pass either adds a candidate and stops or
		// removes the rejected one, so every candidate is tried at most once in random order. For
		// example, with [A, B, C] where A is already planned, drawing A removes it and the next
		// draw is from [B, C].
		int loopend = battleAvailableItemList.Count;
		for(int i = 0; i < loopend; i++) {
			int rnd = UnityEngine.Random.Range(0, battleAvailableItemList.Count);
			AbstractPartsData checkingParts = battleAvailableItemList[rnd];
			UnityEngine.Debug.Log("checkRandomlySelectedPartsAvailability rnd: " + rnd + ", checkingParts: " + checkingParts.id);
			if(!alreadyHasOnDropList(plannedDropPartsList, checkingParts) && !alreadyPlayerHasIt(checkingParts)) {
				UnityEngine.Debug.Log("Adding: " + checkingParts.id + " to battle: " + key);
				// Each battle index is added at most once, because every call uses a different
				// key.
				stageDropPartsHashtable.Add(key, checkingParts);
				break;
			}
			else {
				battleAvailableItemList.RemoveAt(rnd);
			}
		}
		
	}
	
	private bool alreadyPlayerHasIt(AbstractPartsData checkingParts) {		
	    AbstractPartsData partsDataFromParts = BattleLogic.detectPartsDataFromPartsId(checkingParts.id);
		if(partsDataFromParts.getCollectStatus() == AbstractPartsData.IS_LOCKED) {
			UnityEngine.Debug.Log("user does not have: " + checkingParts.id);
			return false;
		}
		UnityEngine.Debug.Log("user has: " + checkingParts.id);
		return true;
		
	}
	
	/// <summary>
	/// Parts are compared by id, not by reference.
	/// </summary>
	private bool alreadyHasOnDropList(ICollection<AbstractPartsData> crntDropItemList, AbstractPartsData checkingParts) {
		if(crntDropItemList == null)
			return false;
		foreach(AbstractPartsData prevDefinedParts in crntDropItemList) {
			if(prevDefinedParts.id == checkingParts.id) {
				UnityEngine.Debug.Log(checkingParts.id + " is on the list");
				return true;
			}
		}
		UnityEngine.Debug.Log(checkingParts.id + " is NOT on the list");
		return false;
	}
	
	private void addPartToAvailableList(List<AbstractPartsData> battleAvailableItemList, AbstractPartsData checkingParts) {
		if(!checkPlayerHasParts(checkingParts)) {
			battleAvailableItemList.Add(checkingParts);
		}
	}
	
	private bool checkPlayerHasParts(AbstractPartsData checkingParts) {
		AbstractPartsData partsDataFromParts = BattleLogic.detectPartsDataFromPartsId(checkingParts.id);
		if(partsDataFromParts.getCollectStatus() != AbstractPartsData.IS_LOCKED) {
			return true;
		}
		return false;
	}
	
	private List<AbstractPartsData> getPartsListFromHashtable(Hashtable stageDropPartsHashtable) {
		List<AbstractPartsData> returnList = new List<AbstractPartsData>();
		foreach(AbstractPartsData partsData in stageDropPartsHashtable.Values) {
			returnList.Add(partsData);
		}
		return returnList;
	}
	
	/// <summary>
	/// The keys are the battle indices stored by checkRandomlySelectedPartsAvailability; the list
	/// gives the draw loop index-based access to them.
	/// </summary>
	private List<int> getKeyListFromHashtable(Hashtable stageDropPartsHashtable) {
		List<int> returnList = new List<int>();
		foreach(int key in stageDropPartsHashtable.Keys) {
			returnList.Add(key);
		}
		return returnList;
	}
	
	private Hashtable stageDropPartsHashtable = new Hashtable();
	public AbstractPartsData getDropParts(int battleNum) {
		// Returns null for battles with no planned drop, since a missing Hashtable key reads as
		// null.
		return (AbstractPartsData)droppingPartsList[battleNum];
	}
	public List<AbstractPartsData> getDroppingPartsList() {
		return getPartsListFromHashtable(droppingPartsList);
	}
	
	public AbstractPartsData getDropPartsFromAllPossibilities(int battleNum) {
		return (AbstractPartsData)stageDropPartsHashtable[battleNum];
	}

}
