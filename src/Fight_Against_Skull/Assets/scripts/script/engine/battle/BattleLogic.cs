/*
 * Runs the flow between fights and battles of a stage as a lazily created singleton. FightWon and
 * FightLost record each fight in GameData. Once the fight counter reaches the check number,
 * CheckBattleResult pauses the game and routes to the next battle, the drop result window, the
 * stage results or the continue prompt. A drop is decided by reading DropItemLogic's plan and
 * recording a still-locked part in the dropped-item list. detectPartsDataFromPartsId supplies the
 * parts lookups, with saved collect status applied, that the other battle classes use.
 */
using System;

public class BattleLogic {
	//staticメンバ
	private static BattleLogic battleLogic;
	
	//--------------------
	//property
	public static bool GO_REVIEW = false;
	
	//------------
	//constructor
	public BattleLogic() {
	}
	
	//------------------
	//public staticメソッド
	public static BattleLogic getInstance() {
		if(battleLogic == null)
			battleLogic = new BattleLogic();
		return battleLogic;
	}
	
	//---------------
	//public メソッド
	public void init() {
	}
	
	/**
	 * OP戦闘の勝利
	 *
	 */
	public void FightWon() {
		UnityEngine.Debug.Log("Fight Won");
		EL_Singleton<GameData>.GetInstance().setFightResult(GameData.FIGHT_WON);
		EL_Singleton<GameData>.GetInstance().incrementFight();
		
		StageStarLogic.getInstance().setFightWonResult();
		// The battle outcome is only evaluated once the fight counter reaches
		// getBattleWinCheckNum; before that, no routing happens here.
		if(EL_Singleton<GameData>.GetInstance().crntFight >= EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum())
			CheckBattleResult();
	}
	
	/**
	 * OP戦闘の敗北
	 *
	 */
	public void FightLost() {
		UnityEngine.Debug.Log("Fight Lost");
		EL_Singleton<GameData>.GetInstance().setFightResult(GameData.FIGHT_LOST);
		EL_Singleton<GameData>.GetInstance().incrementFight();

		StageStarLogic.getInstance().setFightLostResult();
		if(EL_Singleton<GameData>.GetInstance().crntFight >= EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum())
			CheckBattleResult();
	}

	//----------------
	//private メソッド
	private void CheckBattleResult() {
		if(!EL_Singleton<GameSystem>.GetInstance().IsOnPause())
			EL_Singleton<GameSystem>.GetInstance().SetPause(true);
		UnityEngine.Debug.Log("current battle num: " + EL_Singleton<GameData>.GetInstance().crntBattle);
		int result = EL_Singleton<GameData>.GetInstance().GetBattleResult();
		
		if(result == GameData.FIGHT_WON) {
			EL_Singleton<GameSystem>.GetInstance().SetPause(true);
			// crntBattle is zero-based, so this holds for every battle except the last one of the
			// stage.
			if(EL_Singleton<GameData>.GetInstance().crntBattle + 1 < GameData.TOTAL_BATTLES) {
				UnityEngine.Debug.Log("battle finished!!");
				if(GameData.getIsBoostUsed()) {
					GameData.setIsBoostUsed(false);
				}
				displayResult();
			}
			else {
				UnityEngine.Debug.Log("stage finished!!");
				doStageResults();
			}
		}
		else if(result == GameData.FIGHT_LOST) {
			EL_Singleton<GameSystem>.GetInstance().SetPause(true);
			SoundPool.StopBGM();
			UnityEngine.Debug.Log("lost the battle!");
			EL_Singleton<MenuManager>.GetInstance().Continue();
		}
		else
			EL_Singleton<GameSystem>.GetInstance().SetPause(false);
	}
	
	private void displayResult() {
		// getDropItems both decides and records the drop, so the result window opened here finds
		// it as the last dropped item.
		if(getDropItems()) {
			GUIManager.OpenMenu("BattleResultWindow", null, true, false, true);
		}
		else {
			UnityEngine.Debug.Log("no drops!");
			
			// With no new drop, a player who already owns all five parts of this enemy gets the
			// item-used menu. Otherwise the next battle starts at once.
			if(checkPlayerHasAllEnemyItems()) {
				UnityEngine.Debug.Log("has all items");
				Menu_ItemUsedMenu.OpenHasAllEnemyItems(0);
			}
			else {
				UnityEngine.Debug.Log("has some items");
				initForNextBattle();
				GUIManager.OpenMenu("BattleStartWindow2", null, true, false, true);
			}
		}
	}
	
	private bool getDropItems() {
		AbstractPartsData partsData = DropItemLogic.getInstance().getDropParts(EL_Singleton<GameData>.GetInstance().crntBattle);
		// When a drop item was used, this battle's candidate from all possibilities replaces the
		// planned drop. A candidate exists for every battle that had any unowned part, not only
		// the battles picked to drop.
		if(GameData.getIsDropUsed()) {
			partsData = DropItemLogic.getInstance().getDropPartsFromAllPossibilities(EL_Singleton<GameData>.GetInstance().crntBattle);
		}

		if(partsData != null) {
		    AbstractPartsData partsDataFromParts = detectPartsDataFromPartsId(partsData.id);
			// A part is recorded only while it is still locked and not already in the dropped
			// list, so an id already in the list is never added again.
			if(partsDataFromParts.getCollectStatus() == AbstractPartsData.IS_LOCKED && !EL_Singleton<GameData>.GetInstance().getDroppedItemList().Contains(partsData.id)) {
				EL_Singleton<GameData>.GetInstance().setDroppedItem(partsData.id);
				return true;
			}
		}
		return false;
	}

	public void initForNextBattle() {
		EL_Singleton<MenuManager> .GetInstance().ResetWonButtons();
		// The counter must advance before the enemy is selected, because selectNextEnemy indexes
		// the stage's enemy array with it.
		EL_Singleton<GameData>.GetInstance().crntBattle++;
		EnemySelectLogic.getInstance().selectNextEnemy(EL_Singleton<GameData>.GetInstance().crntBattle);
		EnemySelectLogic.getInstance().initBattle();
	}

	private void doStageResults() {
		// The next stage is unlocked before drops are checked, so it is open whichever window
		// follows.
		enableNextStage();
		EL_Singleton<MenuManager> .GetInstance().ResetWonButtons();
		
		if(getDropItems()) {
			GUIManager.OpenMenu("BattleResultWindow", null, true, false, true);
		}
		else {
			// Reading the current stage's position lets the check below tell whether another stage
			// follows.
			int crntStagePos = (int)EL_Singleton<StageDataList>.GetInstance().getIdArrayPosHash()[GameData.currentStageData.stage_id];

			//if stage has remaining and has all items then proceed to next
			if(checkPlayerHasAllEnemyItems() && crntStagePos + 1 < EL_Singleton<StageDataList>.GetInstance().stageArray.Length && EL_Singleton<GameData>.GetInstance().crntFight < 3) {
				Menu_ItemUsedMenu.OpenHasAllEnemyItems(1);
			}
			else {
				GUIManager.OpenMenu("StageClearWindow", null, true, false, true);
			}
		}
	}
	
	public static void savePartsStatus2NewlyOpened(AbstractPartsData partsData) {
		// Only LOCKED parts move to NEWLYOPEN and are saved; parts in any other state are left as
		// they are.
		if(partsData.getCollectStatus() == AbstractPartsData.IS_LOCKED) {
			partsData.setCollectStatus(AbstractPartsData.IS_NEWLYOPEN);
			EL_Singleton<GameData>.GetInstance().savePartsStatus(partsData);
		}		
	}
	
	public static AbstractPartsData detectPartsDataFromPartsId(string partsId) {
		AbstractPartsData partsData = null;
		// Matching is by substring in the fixed order head, body, arm, leg, and the first match
		// wins. An id containing none of these is looked up as a weapon.
		if(partsId.IndexOf("head") >= 0)
			partsData = EL_Singleton<HeadPartsDataList>.GetInstance().getParts(partsId);
		else if(partsId.IndexOf("body") >= 0)
			partsData = EL_Singleton<BodyPartsDataList>.GetInstance().getParts(partsId);
		else if(partsId.IndexOf("arm") >= 0)
			partsData = EL_Singleton<ArmPartsDataList>.GetInstance().getParts(partsId);
		else if(partsId.IndexOf("leg") >= 0)
			partsData = EL_Singleton<LegPartsDataList>.GetInstance().getParts(partsId);
		else 
			partsData = EL_Singleton<WeaponDataList>.GetInstance().getParts(partsId);

		// Each call overwrites the collect status with the saved one, so callers see the saved
		// state rather than whatever the list held.
		int status = GameData.loadPartsStatusFromSaved(partsData);
		partsData.setCollectStatus(status);
		return partsData;
	}
	
	private void enableNextStage() {
		if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
			return;
		
		StageData stageData = EL_Singleton<GameData>.GetInstance().GetStage();
		int crntStagePos = (int)EL_Singleton<StageDataList>.GetInstance().getIdArrayPosHash()[stageData.stage_id];
		// On the final stage there is no next stage to open, so the singleton's object is
		// activated if inactive before AttachThank is called.
		if(crntStagePos + 1 == EL_Singleton<StageDataList>.GetInstance().stageArray.Length) {
			if(!EL_Singleton<ED>.GetInstance().gameObject.active) {
				EL_Singleton<ED>.GetInstance().gameObject.SetActiveRecursively(true);
			}
			EL_Singleton<ED>.GetInstance().AttachThank();
		}
		else {
			StageData nextStage = EL_Singleton<StageDataList>.GetInstance().stageArray[crntStagePos + 1];
			// Only a closed next stage is opened and saved, so replaying an earlier stage leaves
			// later progress as it is.
			if(nextStage.getPlayStatus() == StageData.IS_CLOSE) {
				if(crntStagePos == 9) {
					GO_REVIEW = true;
				}
				nextStage.setPlayStatus(StageData.IS_OPEN);
				EL_Singleton<GameData>.GetInstance().saveStageStatus(nextStage);
				saveNextStagePageIndex(nextStage);
			}
		}
	}
	
	private void saveNextStagePageIndex(StageData nextStage) {
		int stagePos = EL_Singleton<StageDataList>.GetInstance().getStagePos(nextStage.stage_id);
		// Integer division: with MISSIONNUM_PER_PAGE of 5, position 7 gives page 1.
		int pageIndex = stagePos / StageDataList.MISSIONNUM_PER_PAGE;
		
		GameData.SetViewingStageListPage(pageIndex);
	}
	
	public bool checkPlayerHasAllEnemyItems() {
		AbstractPartsData head = detectPartsDataFromPartsId(GameData.currentEnemyData.headparts_id);
		AbstractPartsData body = detectPartsDataFromPartsId(GameData.currentEnemyData.bodyparts_id);
		AbstractPartsData arm = detectPartsDataFromPartsId(GameData.currentEnemyData.armparts_id);
		AbstractPartsData leg = detectPartsDataFromPartsId(GameData.currentEnemyData.legparts_id);
		AbstractPartsData weapon = detectPartsDataFromPartsId(GameData.currentEnemyData.weapon.id);
		
		// True only when none of the current enemy's five parts is locked.
		if(head.getCollectStatus() != AbstractPartsData.IS_LOCKED &&
		   body.getCollectStatus() != AbstractPartsData.IS_LOCKED &&
		   arm.getCollectStatus() != AbstractPartsData.IS_LOCKED &&
		   leg.getCollectStatus() != AbstractPartsData.IS_LOCKED &&
		   weapon.getCollectStatus() != AbstractPartsData.IS_LOCKED) {
			return true;
		}
		 else {
			return false;
		}
	}
	
}
