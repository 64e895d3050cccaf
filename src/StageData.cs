/*
 * Serializable stage record. It holds encounter, boss and reward ids, plus save state for the play
 * status and the best star count.
 */
using System;

[Serializable]
public class StageData 
{
	public string stage_id;
	public int difficulty;
	public int battlenum = 0;
	public int requiredcoin = 0;
	public string enemy_encounter;
	public string boss_id;
    public string bossMid_id;
    public string bossBig_id;
	public string specialparts;	
	public int rewardcoin = 0;
	public string reward_1;
	public string reward_2;
	public string reward_3;
	
	//セーブデータ
	public const int IS_CLOSE 	= 0;	//開通前
	public const int IS_OPEN 	= 1; 	//開通
	public const int IS_PLAYED	= 2;	//プレイ済み
	private int playStatus = 0;
	private int starNum 	 = 0;

	public StageData() {
	}

	public void setStarNum (int newStarNum) {
		// Keeps only the highest score. With 2 stored, setStarNum(1) leaves 2 and setStarNum(3)
		// stores 3.
		if(newStarNum > this.starNum) {
			this.starNum = newStarNum;
		}
	}
	
	public int getStarNum () {
		return starNum;
	}

	public int getPlayStatus () {
		return playStatus;
	}	
	
	public void setPlayStatus (int status) {
		playStatus = status;
	}

	public string getBossId() {
		// Checks boss_id and then bossMid_id, treating null, empty or "0" as unset. bossBig_id is
		// returned unchecked as the last choice.
		if(boss_id != null && boss_id != "0" && boss_id != string.Empty) return boss_id;
		if (bossMid_id != null && bossMid_id != "0" && bossMid_id != string.Empty) return bossMid_id;
		return bossBig_id;
    }
}
