/*
 * Chooses the enemies and their weapons for a stage, then feeds them one battle at a time into
 * GameData and GameSystem. chooseStageEnemies fills stageEnemyArray with TOTAL_BATTLES entries,
 * drawing regular enemies from the stage's weighted encounter table and putting the boss in the
 * last slot. selectNextEnemy and initBattle then read that array by battle index, so
 * chooseStageEnemies must run first.
 */
using System;
using UnityEngine;

public class EnemySelectLogic {
	//staticメンバ
	private static EnemySelectLogic logic;

	private EnemyData[] stageEnemyArray;

	//------------
	//constructor
	public EnemySelectLogic() {
	}
	
	//-------
	//method
	public static EnemySelectLogic getInstance() {
		if(logic == null)
			logic = new EnemySelectLogic();
		return logic;
	}
	
	public EnemyData selectEnemyData(StageData stageData) {
		string enemyEncounterId = stageData.enemy_encounter;
		
		UnityEngine.Debug.Log("enemyEncounterId: " + enemyEncounterId);
		
		EnemyEncounterList encList = EL_Singleton<EnemyEncounterList>.GetInstance();
		EnemyEncounter selectedEncounter = encList.selectEnemyEncounter(enemyEncounterId);
		
		if(selectedEncounter == null) {
			UnityEngine.Debug.Log("No enemyEncounterId: " + enemyEncounterId);
			return null;
		}
		
		int totalRatio = selectedEncounter.getTotalRatio();
		int totalDefined = selectedEncounter.getTotalDefined();
		
		if(totalDefined == 0) {
			UnityEngine.Debug.Log("No enemyEncounter is defined!!");
			return null;
		}
		else if(totalDefined == 1) {
			EnemyEncounter mockEncounter = encList.selectEnemyEncounter(enemyEncounterId);
			UnityEngine.Debug.Log("Selected EnemyId: " + mockEncounter.enemyIdArray[0]);
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(mockEncounter.enemyIdArray[0]);
		}
		
		// Weighted draw: each entry owns the band from the running sum before it up to the sum
		// including it. With ratioArray {3, 1} and totalRatio 4, rnd 0 to 2 picks the first enemy
		// and rnd 3 picks the second.
		int rnd = UnityEngine.Random.Range(0, totalRatio);
		string selectedEnemyId = string.Empty;
		
		int prevEncVal = 0;
		for(int i = 0; i < totalDefined; i++) {
			int crntEncVal = selectedEncounter.ratioArray[i] + prevEncVal;
			if(rnd >= prevEncVal && rnd < crntEncVal) {
				selectedEnemyId = selectedEncounter.enemyIdArray[i];	
				break;
			}
			else {
				prevEncVal = crntEncVal;
			}
		}
		
		UnityEngine.Debug.Log("selectedEnemyId: " + selectedEnemyId);
		// If rnd fell outside every band, for instance when totalRatio exceeds the sum of the
		// ratios, no id is chosen and null is returned.
		if(selectedEnemyId != string.Empty) {
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(selectedEnemyId);
		}
		else {
			return null;			
		}
	}

	public EnemyData selectStageBoss(StageData stageData) {
		// Priority is big boss, then mid boss, then the normal boss. An id that is null, empty or
		// "0" counts as unset.
		if(stageData.bossBig_id != null && stageData.bossBig_id != string.Empty && stageData.bossBig_id != "0") {
			UnityEngine.Debug.Log("Big Boss selected! " + stageData.bossBig_id);
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(stageData.bossBig_id);
		}
		else if(stageData.bossMid_id != null && stageData.bossMid_id != string.Empty && stageData.bossMid_id != "0") {
			UnityEngine.Debug.Log("Mid Boss selected! " + stageData.bossMid_id);
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(stageData.bossMid_id);
		}
		else {
			UnityEngine.Debug.Log("normal Boss selected! " + stageData.boss_id);
			return EL_Singleton<EnemyDataList>.GetInstance().selectData(stageData.boss_id);
		}
	}
	
	public WeaponData selectWeaponData(EnemyData enemyData) {
		string weaponEncounterId = enemyData.weapon_encounter;
		
		WeaponEncounterList encList = EL_Singleton<WeaponEncounterList>.GetInstance();
		WeaponEncounter selectedEncounter = encList.selectWeaponEncounter(weaponEncounterId);
		
		if(selectedEncounter == null) {
			UnityEngine.Debug.Log("No weaponEncounterId: " + weaponEncounterId);
			return null;
		}
		
		int totalRatio = selectedEncounter.getTotalRatio();
		int totalDefined = selectedEncounter.getTotalDefined();
		UnityEngine.Debug.Log("weaponEncounterId: " + weaponEncounterId);
		UnityEngine.Debug.Log("weapon total ratio: " + totalRatio + ", " + totalDefined);
		
		if(totalDefined == 0) {
			UnityEngine.Debug.Log("No weaponEncounter is defined!!");
			return null;
		}
		else if(totalDefined == 1) {
			WeaponEncounter mockEncounter = encList.selectWeaponEncounter(weaponEncounterId);
			UnityEngine.Debug.Log("only 1 defined. " + mockEncounter.id + ", " + mockEncounter.weaponIdArray[0]);
			return EL_Singleton<WeaponDataList>.GetInstance().selectData(mockEncounter.weaponIdArray[0]);
		}
		// Uses the same cumulative-band draw as selectEnemyData, here over the weapon ratios.
		int rnd = UnityEngine.Random.Range(0, totalRatio);
		string selectedWeaponId = string.Empty;
		
		int prevEncVal = 0;
		for(int i = 0; i < totalDefined; i++) {
			int crntEncVal = selectedEncounter.ratioArray[i] + prevEncVal;
			UnityEngine.Debug.Log("weaponEncounter: " + selectedEncounter.weaponIdArray[i] + ", prefEncVal: " + prevEncVal + ", crntEncVal: " + crntEncVal + ", rnd: " + rnd);
			if(rnd >= prevEncVal && rnd < crntEncVal) {
				selectedWeaponId = selectedEncounter.weaponIdArray[i];	
				break;
			}
			else {
				prevEncVal = crntEncVal;
			}
		}
		
		UnityEngine.Debug.Log("Selected weaponId: " + selectedWeaponId);
		if(selectedWeaponId != string.Empty) {
			return EL_Singleton<WeaponDataList>.GetInstance().selectData(selectedWeaponId);
		}
		else {
			return null;
		}
	}
	
	public void selectNextEnemy(int battleNum) {
		// Reads the array filled by chooseStageEnemies, where battleNum is the zero-based battle
		// index.
		EnemyData crntEnemy = stageEnemyArray[battleNum];
		UnityEngine.Debug.Log("selectNextEnemy: " + EL_Singleton<GameData>.GetInstance().crntBattle + ", " + crntEnemy.id);
		EL_Singleton<GameData>.GetInstance().setCurrentEnemyData(crntEnemy);
	}

	public void initBattle() {
		// Must follow selectNextEnemy, because the enemy attached here is the current enemy that
		// call stored.
		EL_Singleton<GameData>.GetInstance().initFights();
		EL_Singleton<GameSystem>.GetInstance().AttachEnemy(GameData.currentEnemyData);
		EL_Singleton<GameSystem>.GetInstance().InitGame();
	}

	
	public void chooseStageEnemies(StageData stageData) {
		stageEnemyArray = new EnemyData[GameData.TOTAL_BATTLES];
		
		for(int i = 0; i < GameData.TOTAL_BATTLES; i++) {
			EnemyData selectedEnemy = null;
			// Every slot but the last gets a regular encounter, and the last slot always gets the
			// stage boss.
			if(i < GameData.TOTAL_BATTLES - 1) {
				selectedEnemy = selectEnemyData(stageData);
			}
			else {
				selectedEnemy = selectStageBoss(stageData);
			}
			// Each enemy gets a weapon drawn from its own weapon encounter before it is stored.
			WeaponData selectedWeapon = selectWeaponData(selectedEnemy);
			selectedEnemy.setEquipments(selectedWeapon);
			stageEnemyArray[i] = selectedEnemy;
			UnityEngine.Debug.Log("chooseStageEnemies: " + i + ", " + selectedEnemy.id);
		}	
	}
	
	/// <summary>
	/// Returns the array filled by the last chooseStageEnemies call, or null before any call.
	/// </summary>
	public EnemyData[] getStageEnemyArray() {
		return stageEnemyArray;
	}
}
