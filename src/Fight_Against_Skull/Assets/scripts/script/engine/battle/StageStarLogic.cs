/*
 * Keeps one shared record of a stage run (remaining HP ratio per fight, plus win, loss and
 * continue counts) and turns it into a 1–3 star rating. Callers reset it with init, report each
 * fight and continue, then call getStar, which uses a looser rule when the current stage's
 * position is 0.
 */
using System.Collections.Generic;

public class StageStarLogic {
	//constant
	public const int STAR3_REQUIRED_NUM = 1;
	public const float STAR3_REQUIRED_HP = 0.5f;
		
	//staticメンバ
	private static StageStarLogic logic;
	
	//private number
	private List<float> remHpPerFight;
	private int continuNumStage;
	private int wonNumStage;
	private int lostNumStage;
	
	//------------
	//constructor
	public StageStarLogic() {
	}

	//------------------
	//public staticメソッド
	public static StageStarLogic getInstance() {
		// Creating the instance does not call init, so the HP list stays null until init runs.
		if(logic == null)
			logic = new StageStarLogic();
		return logic;
	}
	
	//---------------
	//public メソッド
	public void init() {
		remHpPerFight = new List<float>();
		continuNumStage = 0;
		wonNumStage = 0;
		lostNumStage = 0;
	}
	
	public void setFightWonResult() {
		// The float cast avoids integer division; for example, 30 of 60 HP gives 0.5.
		float remHpPercent = (float)EL_Singleton<GameSystem>.GetInstance().myPlayer.GetHp() / EL_Singleton<GameSystem>.GetInstance().myPlayer.GetMaxHp();
		remHpPerFight.Add(remHpPercent);
		wonNumStage++;
	}
	
	public void setFightLostResult() {
		// A loss counts as 0 HP and lowers the average.
		remHpPerFight.Add(0);
		lostNumStage++;
	}
	
	public void setContinueResult() {
		continuNumStage++;
	}
	
	public int getStar() {
		if(EL_Singleton<StageDataList>.GetInstance().getStagePos(GameData.currentStageData.stage_id) == 0) {
			return stage1StarCalculation();
		}
		
		int perfectWon = 0;
		float hpSum = 0f;
		
		// Three stars need one recorded fight for every expected battle.
		int allTheBattle = GameData.TOTAL_BATTLES * EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum();
		int bttleNum = remHpPerFight.Count;
		foreach(float result in remHpPerFight) {
			// Only a fight that ends at full HP counts as perfect.
			if(result == 1) {
				perfectWon++;
			}
			hpSum += result;
		}
		// With no recorded fights this is NaN, so the three-star check fails.
		float avgHpPer = hpSum / bttleNum;
		
		if(allTheBattle == bttleNum && perfectWon >= STAR3_REQUIRED_NUM && 
		   avgHpPer >= STAR3_REQUIRED_HP && continuNumStage == 0) {
			return 3;
		}
		else if(continuNumStage == 0) {
			return 2;
		}
		else {
			return 1;
		}
	}

	private int stage1StarCalculation() {
		int perfectWon = 0;
		float hpSum = 0f;
		
		int allTheBattle = EL_Singleton<GameData>.GetInstance().getBattleWinCheckNum();
		int bttleNum = remHpPerFight.Count;
		foreach(float result in remHpPerFight) {
			if(result == 1) {
				perfectWon++;
			}
			hpSum += result;
		}
		float avgHpPer = hpSum / bttleNum;
		
		// Unlike getStar, this rule needs no perfect win.
		if(allTheBattle == bttleNum && 
		   avgHpPer >= STAR3_REQUIRED_HP && continuNumStage == 0) {
			return 3;
		}
		else if(continuNumStage == 0) {
			return 2;
		}
		else {
			return 1;
		}
	}
}
