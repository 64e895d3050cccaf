/*
 * Receives press messages from mission buttons and starts the chosen stage. The pressed button is
 * kept in a static field because startStage is static and takes no arguments. Outside tutorial
 * status 4, a press starts the stage at once. At status 4, a press needs at least one coin and
 * opens a start alert, and startStage then spends that coin. startStage picks enemies and drops,
 * records and saves the stage as played, resets battle state, stores the list page, and switches
 * to the battle start window.
 */
using UnityEngine;

public class MissionButtonContainer : MonoBehaviour {

	private static MissionButton missionButton;

	//ミッションボタンを押した時の処理
	//MissionButtonContainerがSendMessageUpwardsで受け取る
	public void OnPressMissionButton(MissionButton missionButton) {
		// Presses that arrive while this container's animation is playing are dropped.
		if (GetComponent<Animation> ().isPlaying) {
			return;
		}
		
		if (GameData.GetTutorialStatus () != 4) {
			
			MissionButtonContainer.missionButton = missionButton;
			startStage ();
			
		} else {
			//チュートリアル時は例外処理
			SpriteText coinStatusText = GUIManager.GetMenu ("MissionSelectMenu").transform.Find ("CoinStatus/CoinBg/Text").GetComponent<SpriteText> ();
			
			//コインが用意できない場合
			if (GameData.GetCoin () < 1) {
				Menu_AlertMenu.OpenNoCoinAlert (coinStatusText, true);
			} else {
				MissionButtonContainer.missionButton = missionButton;	
				Menu_AlertMenu.OpenStartStageAlert (coinStatusText);
			}			
		}
	}
	
	//ステージ／ロビーウィンドウへの共通した遷移処理
	public static void startStage() {
		//コイン消費
		if (GameData.GetTutorialStatus () == 4) {
			GameData.SetCoin (GameData.GetCoin () - 1);	
			GameData.Save (false);
		}
		
		//総出現数
		if (!EL_Singleton<GameData>.GetInstance ().is3Battles) { // 3人目を倒した後はデフォルト3体で固定
			// After is3Battles is set, the stage's battlenum is ignored and TOTAL_BATTLES keeps
			// its current value.
			GameData.TOTAL_BATTLES = missionButton.getStageData ().battlenum;
		}
		EnemySelectLogic.getInstance ().chooseStageEnemies (missionButton.getStageData ());
		EnemyData[] enemies = EnemySelectLogic.getInstance ().getStageEnemyArray ();
		// Drops are chosen after the enemies, because drop selection takes the enemy array built
		// by chooseStageEnemies.
		DropItemLogic.getInstance ().chooseStageDropItems (enemies, missionButton.getStageData ());

		//ステージデータの記録
		EL_Singleton<GameData>.GetInstance ().SetStage (missionButton.getStageData ());		

		//ステージを new から played に
		if (missionButton.getStageData ().getPlayStatus () == StageData.IS_OPEN) {
			//Trackingログ /firstplayed/<stage_id>
			Native.TrackPageView ("/firstplayed/" + missionButton.getStageData ().stage_id);
		}
		// This comes after the IS_OPEN check, so the first-play page view is sent only on the
		// stage's first start.
		missionButton.getStageData ().setPlayStatus (StageData.IS_PLAYED);

		EL_Singleton<GameData>.GetInstance ().saveStageStatus (missionButton.getStageData ());		
		
		EL_Singleton<GameData>.GetInstance ().crntBattle = 0;
		// crntBattle is reset to 0 before the first enemy is selected for it.
		EnemySelectLogic.getInstance ().selectNextEnemy (EL_Singleton<GameData>.GetInstance ().crntBattle);
		EL_Singleton<GameData>.GetInstance ().initDroppedList ();
		EnemySelectLogic.getInstance ().initBattle ();
		
		GameData.initBoostAndDrops();

		EL_Singleton<MenuManager>.GetInstance().ResetDroppedItemNum();
		
		StageStarLogic.getInstance ().init ();
		saveStageListPageIndex();
		
		EL_Singleton<UITutorial>.GetInstance ().goBattleTutorial ();

		GUIManager.CloseMenu ("MissionSelectMenu", null, true, false);
		GUIManager.OpenMenu ("BattleStartWindow2", null, true, false, true);
	}
	
	private static void saveStageListPageIndex() {	
		StageData data = missionButton.getStageData ();
		int stagePos = EL_Singleton<StageDataList>.GetInstance ().getStagePos (data.stage_id);
		// Ten stages per page: position 23 gives page 2.
		int pageIndex = stagePos / 10;
		GameData.SetViewingStageListPage (pageIndex);
	}
}
