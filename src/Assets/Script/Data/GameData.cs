/*
 * Keeps the game's progress and settings in memory and stores them in Unity PlayerPrefs under
 * fixed string keys, acting as a singleton that the rest of the game reads from. Coin, boost and
 * drop counters live in static fields, are clamped whenever they change, and reach PlayerPrefs
 * only through Save; Load reads them back with defaults. Stage and part statuses are stored one
 * key per item, seeded on first run and then loaded into the StageData and AbstractPartsData
 * objects. A match of three fights is tracked in fightStatus and scored by GetBattleResult. Start
 * runs init, which loads counters and the player, equips the first part of each list, then clears
 * the boost and drop flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Static fields are shared by every caller; instance fields such as the data lists and fight state
/// are only reachable through GetInstance().
/// </summary>
public class GameData : EL_Singleton<GameData> 
{
	/// <summary>
	/// The data lists are not assigned in this class, yet initStageStatus, loadStageStatus,
	/// loadPartsStatus and getDataPartsArray read them, so they must be set before those calls.
	/// </summary>
	public StageDataList stageDataList;
	public HeadPartsDataList headPartsDataList;
	public BodyPartsDataList bodyPartsDataList;
	public ArmPartsDataList armPartsDataList;
	public LegPartsDataList legPartsDataList;
	public WeaponDataList weaponDataList;
	
	/// <summary>
	/// Null until LoadPlayerData runs; SavePlayerData dereferences it without a check.
	/// </summary>
	public static PlayerData currentPlayerData;

	public static EnemyData currentEnemyData;
	public static StageData currentStageData;
    /// <summary>
    /// One entry per fight of the current match; a fresh array holds 0, which counts as neither won
    /// nor lost.
    /// </summary>
    public int[] fightStatus;
	public static int TOTAL_BATTLES = 3;
    public const int FIGHT_NUM = 3;
    public const int FIGHT_WON = 1;
    public const int FIGHT_LOST = 2;
    public const int FIGHT_DRAW = 3;
    /// <summary>
    /// Index into fightStatus used as-is by setFightResult, so it must stay between 0 and FIGHT_NUM
    /// - 1.
    /// </summary>
    public int crntFight;
	public int crntBattle;
    /// <summary>
    /// Allocated in Initialize; initDroppedList and setDroppedItem assume it already exists.
    /// </summary>
    public List<string> droppedPartsIdList;
	public bool isDamageSelf;
	public bool is3Battles;
	public bool isSuperPower;

	public const int MAJOR_VERSION = 0;
	public const int MINOR_VERSION = 1;

	/// <summary>
	/// Valid slot indexes for New and Delete are 0 to SLOT_MAX - 1.
	/// </summary>
	public const int SLOT_MAX = 4;
	public const int STAGE_MAX = 300;
	/// <summary>
	/// Upper bounds applied by the Set methods through Mathf.Clamp, with 0 as the lower bound.
	/// </summary>
	public const int COIN_MAX = 999;
	public const int BOOST_MAX = 999;
	public const int DROP_MAX = 999;
	public const int RETRY_MAX = 99999;

	private const string KEY_MAJOR_VERSION	= "MajorVersion";
	private const string KEY_MINOR_VERSION	= "MinorVersion";

	private const string SLOT_ENABLED			= "Enabled";
	private const string SLOT_STAGE				= "Stage";
	private const string SLOT_COIN				= "Coin";
	private const string SLOT_BOOST				= "Boost";
	private const string SLOT_DROP				= "Drop";
	private const string SLOT_RETRY_COUNT		= "Retry";
	private const string SLOT_WEAPON_ID			= "Weapon";
	private const string SLOT_SUB_WEAPON_ID_FORMAT 	= "SubWeapon_{0:000}";
	private const string SLOT_WEAPON_FORMAT		= "Weapon_{0:000}_";
	private const string SLOT_SUB_WEAPON_FORMAT	= "SubWeapon_{0:000}_";
	private const string SLOT_SKILL_FORMAT		= "Skill_{0:000}_";

	/// <summary>
	/// Stage keys are this prefix plus the stage id, so each stage has its own status and star
	/// entry.
	/// </summary>
	private const string STAGE_STATUS_FORMAT	= "StageStatus_";
	private const string STAGE_STAR_FORMAT		= "StageStar_";

	/// <summary>
	/// Player keys are built as prefix + player id + "_" + field name, so player "0" stores HP
	/// under "PlayerStatus_0_Hp".
	/// </summary>
	private const string PLAYER_STATUS_FORMAT	= "PlayerStatus_";
	private const string PLAYER_STATUS_HP		= "Hp";
	private const string PLAYER_STATUS_ATK		= "Atk";
	private const string PLAYER_STATUS_DEF		= "Def";
	private const string PLAYER_STATUS_BARRIER	= "Barrier";
	private const string PLAYER_STATUS_HEADPARTS = "Head";
	private const string PLAYER_STATUS_BODYPARTS = "Body";
	private const string PLAYER_STATUS_ARMPARTS	= "Arm";
	private const string PLAYER_STATUS_LEGPARTS	= "Leg";
	private const string PLAYER_STATUS_WEAPON	= "Weapon";

	private const string KEY_UNLOCKED		= "Unlocked";
	private const string KEY_PURCHASED		= "Purchased";
	private const string KEY_LEVEL			= "Level";

	/// <summary>
	/// Ordered tutorial stages saved under the TutorialStatus key; a missing key reads as
	/// TUTORIALSTATUS_NOTFINISHED.
	/// </summary>
	public const int TUTORIALSTATUS_NOTFINISHED = 0;
	public const int TUTORIALSTATUS_UITUTORIAL1 = 1;
	public const int TUTORIALSTATUS_BATTLETUTORIAL = 2;
	public const int TUTORIALSTATUS_UITUTORIAL2 = 3;
	public const int TUTORIALSTATUS_FINISHED = 4;
	public const int TUTORIAL_FINISH = TUTORIALSTATUS_FINISHED;

	/// <summary>
	/// Values of bootType, set by LoadDailyPresentStatus from whether a server or device time was
	/// available.
	/// </summary>
	public const int BOOTTYPE_NOCONNECT		= 0;
	public const int BOOTTYPE_FIRST			= 1;
	public const int BOOTTYPE_CONTINUOUS	= 2;

	private const string SYSTEM_USE_BGM			= "UseBGM";
	private const string SYSTEM_USE_SE			= "UseSE";
	private const string SYSTEM_USE_VIBE		= "UseVIBE";

	private const string BOOT_SERVER_TIME		= "BootServerTime";
	private const string DAILY_PRESENT_SLOT		= "DailyPresent";
	private const string DAILY_PRESENT_FIRST	= "DailyPresentFirst";

	private const string ENDING_ACHIEVED		= "EndingAchieved";

	private const string REVIEW_REQUESTED		= "ReviewRequested";

	private const string TUTORIAL_FORMAT		= "TutorialStatus";

	private const string PARTSLIST_CURRENTPAGE	= "PartsListCurrentPage";
	private const string WEAPONLIST_CURRENTPAGE	= "WeaponListCurrentPage";
	private const string STAGELIST_CURRENTPAGE	= "StageListCurrentPage";

	private const string COINUP_DATETIME		= "CoinUpDate";

	private const string OPENING_PLAYED			= "OpeningPlayed";

	private const string DAILY_PRESENTS_GIVEN	= "DailyPresentsGivien";

	/// <summary>新着ゲーム
	/// 定義 -1:デバッグ 0:新着なし 1:新着あり
	/// </summary>
    public static int hasNewMoreGames = -1;
    /// <summary>
    /// Initialize overwrites hasNewMoreGames with the value from Native, so the -1 default only
    /// holds before that runs.
    /// </summary>
    public const int NEWMOREGAMES_DEBUG = -1;
    public const int NEWMOREGAMES_NONE = 0;
    public const int NEWMOREGAMES_NEW = 1;
	
	/// <summary>
	/// Both sound flags start on and are replaced by the stored values when Load runs.
	/// </summary>
	private static bool sUseBGM = true;
	private static bool sUseSE = true;


	#region スロット情報

	/// <summary>
	/// The key is the slot number followed by "Enabled" (slot 2 reads "2Enabled"), and a missing
	/// key means disabled.
	/// </summary>
	public static bool IsEnabled(int iSlot)
	{
		return GetSlotBool(iSlot, SLOT_ENABLED, false);
	}
	#endregion

	#region ゲーム情報

	/// <summary>
	/// These values are kept in memory only; Set and Add do not write PlayerPrefs, so changes are
	/// lost unless Save is called.
	/// </summary>
	private static int sCoin;
	private static int sBoost;
	private static int sDrop;
	private static bool isBoostUsed;
	private static bool isDropUsed;

	public static void SetCoin(int iCoin) 
	{
		// Example: with 3 coins, AddCoin(-10) clamps -7 up to 0, and with 995 coins, AddCoin(10)
		// clamps 1005 down to 999.
		sCoin = Mathf.Clamp(iCoin, 0, COIN_MAX);
	}

	public static	int GetCoin() 
	{
		return sCoin;
	}

	public static void AddCoin(int iCoin) 
	{
		SetCoin(GetCoin() + iCoin);
	}

	public static int LoadCoin()
	{
		// No default is passed, so a missing key yields 0 here, while Load falls back to 5 coins.
		sCoin = PlayerPrefs.GetInt(SLOT_COIN);
		return sCoin;
	}

	public static void SetBoost(int iBoost)
	{
		sBoost = Mathf.Clamp(iBoost, 0, BOOST_MAX);
	}

	public static int GetBoost()
	{
		return sBoost;
	}

	public static void AddBoost(int iBoost)
	{
		SetBoost(GetBoost() + iBoost);
	}

	public static bool getIsBoostUsed()
	{
		return isBoostUsed;
	}
	public static void setIsBoostUsed(bool isBoostUsed)
	{
		GameData.isBoostUsed = isBoostUsed;
	}
	
	public static void SetDrop(int iDrop)
	{
		sDrop = Mathf.Clamp(iDrop, 0, DROP_MAX);
	}

	public static int GetDrop()
	{
		return sDrop;
	}

	public static void AddDrop(int iDrop)
	{
		SetDrop(GetDrop() + iDrop);
	}

	public static bool getIsDropUsed()
	{
		return isDropUsed;
	}
	public static void setIsDropUsed(bool isDropUsed)
	{
		GameData.isDropUsed = isDropUsed;
	}

	public static void SetRetry(int iRetry)
	{
		// The retry count is only kept in memory; neither Save nor Load touches it.
		sRetry = Mathf.Clamp(iRetry, 0, RETRY_MAX);
	}

	public static int GetRetry()
	{
		return sRetry;
	}

	public static void AddRetry(int iRetry)
	{
		SetRetry(GetRetry() + iRetry);
	}

	public static void SetCoinUpDate(string datetime)
	{
		// Stored verbatim without parsing; GetCoinUpDate returns an empty string when nothing was
		// saved.
		PlayerPrefs.SetString(COINUP_DATETIME, datetime);
	}
	
	public static string GetCoinUpDate()
	{
		return PlayerPrefs.GetString(COINUP_DATETIME, string.Empty);
	}

	public static void SetDailyPresentNum(int num)
	{
		PlayerPrefs.SetInt(DAILY_PRESENTS_GIVEN, num);
	}

	public static int GetDailyPresentNum()
	{
		return PlayerPrefs.GetInt(DAILY_PRESENTS_GIVEN, 0);
	}

	public static bool GetUseSE()
	{
		return sUseSE;
	}

	public static void SetUseSE(bool use)
	{
		sUseSE = use;
		// Written to PlayerPrefs without calling PlayerPrefs.Save, so the value reaches disk at
		// the next explicit Save or when Unity flushes on quit.
		PlayerPrefs.SetInt(SYSTEM_USE_SE, sUseSE ? 1 : 0);
	}

	public static bool GetUseBGM()
	{
		return sUseBGM;
	}

	public static void SetUseBGM(bool use)
	{
		sUseBGM = use;
		PlayerPrefs.SetInt(SYSTEM_USE_BGM, sUseBGM ? 1 : 0);
	}

	public static bool GetUseVIBE()
	{
		return sUseVIBE;
	}

	public static void SetUseVIBE(bool use)
	{
		sUseVIBE = use;
		PlayerPrefs.SetInt(SYSTEM_USE_VIBE, sUseVIBE ? 1 : 0);
	}

	public static bool IsAdsRemoved()
	{
		// Native is asked on every call and its answer replaces the cached flag, so a value set
		// through setIsAdRemoved lasts only until the next call here.
		bool ret = Native.IsAdsRemoved();
		if(ret == true){
			sIsAdsRemoved = true;
		}else{
			sIsAdsRemoved = false;
		}
		return sIsAdsRemoved;
	}
	public static void setIsAdRemoved(bool flag)
	{
		sIsAdsRemoved = flag;
	}
	
	public static bool GetDailyPresentEnable()
	{
		// Thin wrappers over the daily present slot flag; setting it saves PlayerPrefs
		// immediately.
		return GetDailyPresentFlag();
	}
	public static void SetDailyPresentEnable(bool flag)
	{
		SetDailyPresentFlag(flag);
	}

	public static void SetViewingPartsListPage(int page)
	{
		// The page is stored straight in PlayerPrefs with a default of 0; the static viewing*Page
		// fields are not involved.
		PlayerPrefs.SetInt(PARTSLIST_CURRENTPAGE, page);
	}

	public static int GetViewingPartsListPage()
	{
		return PlayerPrefs.GetInt(PARTSLIST_CURRENTPAGE, 0);
	}

	public static void SetViewingWeaponListPage(int page)
	{
		PlayerPrefs.SetInt(WEAPONLIST_CURRENTPAGE, page);
	}

	public static int GetViewingWeaponListPage()
	{
		return PlayerPrefs.GetInt(WEAPONLIST_CURRENTPAGE, 0);
	}

	public static void SetViewingStageListPage(int page)
	{
		PlayerPrefs.SetInt(STAGELIST_CURRENTPAGE, page);
	}

	public static int GetViewingStageListPage()
	{
		return PlayerPrefs.GetInt(STAGELIST_CURRENTPAGE, 0);
	}

	/// <summary>
	/// Seeds only stages that have no stored status (GetInt returns the -1 default), so existing
	/// progress is kept: the first stage in the array starts open, every other stage closed, and
	/// stars start at 0.
	/// </summary>
	public void initStageStatus()
	{
		for(int i=0; i<stageDataList.stageArray.Length; i++){
			StageData stageData = stageDataList.stageArray[i];
			string statusSlotKey = STAGE_STATUS_FORMAT + stageData.stage_id;
			string starSlotKey = STAGE_STAR_FORMAT + stageData.stage_id;
			if(PlayerPrefs.GetInt(statusSlotKey, -1) < 0){
				if(i == 0){
					PlayerPrefs.SetInt(statusSlotKey, StageData.IS_OPEN); //ステージ１は常に挑戦OK
				}else{
					PlayerPrefs.SetInt(statusSlotKey, StageData.IS_CLOSE);
				}
				PlayerPrefs.SetInt(starSlotKey, 0);
			}
		}
		// Written in one batch after the loop so new keys reach disk before loadStageStatus reads
		// them.
		PlayerPrefs.Save();
	}
	public void saveStageStatus(StageData stageData)
	{
		string statusSlotKey = STAGE_STATUS_FORMAT + stageData.stage_id;
		// Both status and star count are saved together so the pair stays consistent for
		// loadStageStatus.
		PlayerPrefs.SetInt(statusSlotKey, stageData.getPlayStatus());
		string starSlotKey = STAGE_STAR_FORMAT + stageData.stage_id;
		PlayerPrefs.SetInt(starSlotKey, stageData.getStarNum());
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Reads without defaults, so a stage never seeded by initStageStatus gets status 0 and 0
	/// stars; call initStageStatus first.
	/// </summary>
	public void loadStageStatus()
	{
		for(int i=0; i<stageDataList.stageArray.Length; i++){
			StageData stageData = stageDataList.stageArray[i];
			string statusSlotKey = STAGE_STATUS_FORMAT + stageData.stage_id;
			int status = PlayerPrefs.GetInt(statusSlotKey);
			stageData.setPlayStatus(status);
			string starSlotKey = STAGE_STAR_FORMAT + stageData.stage_id;
			int starNum = PlayerPrefs.GetInt(starSlotKey);
			stageData.setStarNum(starNum);
		}
	}
	/// <summary>
	/// currentStageData is static, so the selected stage is shared with the static members and
	/// every caller.
	/// </summary>
	public StageData GetStage()
	{
		return currentStageData;
	}
	public void SetStage(StageData stageData)
	{
		currentStageData = stageData;
	}
	/// <summary>
	/// partsType follows the PARTSLIST_* values; for a part with no stored value, index 0 is
	/// equipped and the rest locked and written back, otherwise the stored status is applied to the
	/// object.
	/// </summary>
	public void loadPartsStatus(int partsType)
	{
		AbstractPartsData[] dataArray = getDataPartsArray(partsType);
		for(int i=0; i<dataArray.Length; i++){
			AbstractPartsData partsData = dataArray[i];
			string slotKey = partsData.getPrefix();
			if(PlayerPrefs.GetInt(slotKey, -1) < 0){
				if(i == 0){
					partsData.setCollectStatus(AbstractPartsData.IS_EQUIPPED);
				}else{
					partsData.setCollectStatus(AbstractPartsData.IS_LOCKED);
				}
				PlayerPrefs.SetInt(slotKey, partsData.getCollectStatus());
			}else{
				partsData.setCollectStatus(PlayerPrefs.GetInt(slotKey));
			}
		}
		PlayerPrefs.Save();
	}
	public void savePartsStatus(AbstractPartsData partsData)
	{
		string slotKey = partsData.getPrefix();
		PlayerPrefs.SetInt(slotKey, partsData.getCollectStatus());
		PlayerPrefs.Save();
	}
	
	private const int PARTSLIST_HEAD	= 0;
	private const int PARTSLIST_BODY	= 1;
	private const int PARTSLIST_ARM		= 2;
	private const int PARTSLIST_LEG		= 3;
	private const int PARTSLIST_WEAPON	= 4;
	/// <summary>
	/// Any type outside 0 to 4 falls through to the head list, so partsType 7 returns head parts.
	/// </summary>
	private AbstractPartsData[] getDataPartsArray(int partsType)
	{
		switch(partsType){
		case PARTSLIST_HEAD: return headPartsDataList.dataArray;
		case PARTSLIST_BODY: return bodyPartsDataList.dataArray;
		case PARTSLIST_ARM: return armPartsDataList.dataArray;
		case PARTSLIST_LEG: return legPartsDataList.dataArray;
		case PARTSLIST_WEAPON: return weaponDataList.dataArray;
		}
		return headPartsDataList.dataArray;
	}
	/// <summary>
	/// Returns 0 without touching partsData when nothing is stored; otherwise applies the stored
	/// status and returns it.
	/// </summary>
	public static int loadPartsStatusFromSaved(AbstractPartsData partsData)
	{
		if(PlayerPrefs.GetInt(partsData.getPrefix(), -1) < 0)
		{
			return 0;
		}

		int saveStatus = PlayerPrefs.GetInt(partsData.getPrefix());
		partsData.setCollectStatus(saveStatus);
		return saveStatus;
	}

	private static bool sIsEndingAchieved;
	public static bool GetEndingAchieved()
	{
		return sIsEndingAchieved;
	}

	public static void SavePlayerData()
	{
		// All player keys share this prefix, so SavePlayerData and LoadPlayerData must use the
		// same id to match.
		string slotKey = PLAYER_STATUS_FORMAT + currentPlayerData.id + "_";
		PlayerPrefs.SetInt(slotKey+PLAYER_STATUS_HP, currentPlayerData.hp);
		PlayerPrefs.SetInt(slotKey+PLAYER_STATUS_ATK, currentPlayerData.atk);
		PlayerPrefs.SetInt(slotKey+PLAYER_STATUS_DEF, currentPlayerData.def);
		PlayerPrefs.SetInt(slotKey+PLAYER_STATUS_BARRIER, currentPlayerData.barrier);
		PlayerPrefs.SetString(slotKey+PLAYER_STATUS_HEADPARTS, currentPlayerData.headparts_id);
		PlayerPrefs.SetString(slotKey+PLAYER_STATUS_BODYPARTS, currentPlayerData.bodyparts_id);
		PlayerPrefs.SetString(slotKey+PLAYER_STATUS_ARMPARTS, currentPlayerData.armparts_id);
		PlayerPrefs.SetString(slotKey+PLAYER_STATUS_LEGPARTS, currentPlayerData.legparts_id);
		PlayerPrefs.SetString(slotKey+PLAYER_STATUS_WEAPON, currentPlayerData.weaponparts_id);
		PlayerPrefs.Save();
	}
	public static void LoadPlayerData(string id)
	{
		string slotKey = PLAYER_STATUS_FORMAT + id + "_";
		// A fresh PlayerData replaces the previous one, and setEquipments runs only after all five
		// part ids are assigned.
		currentPlayerData = new PlayerData(id);
		// A missing key gives the starting equipment id written here.
		currentPlayerData.headparts_id = PlayerPrefs.GetString(slotKey+PLAYER_STATUS_HEADPARTS, "P_head0000"); //プレイヤーの初期装備
		currentPlayerData.bodyparts_id = PlayerPrefs.GetString(slotKey+PLAYER_STATUS_BODYPARTS, "P_body0000"); //プレイヤーの初期装備
		currentPlayerData.armparts_id = PlayerPrefs.GetString(slotKey+PLAYER_STATUS_ARMPARTS, "P_arm0000"); //プレイヤーの初期装備
		currentPlayerData.legparts_id = PlayerPrefs.GetString(slotKey+PLAYER_STATUS_LEGPARTS, "P_leg0000"); //プレイヤーの初期装備
		currentPlayerData.weaponparts_id = PlayerPrefs.GetString(slotKey+PLAYER_STATUS_WEAPON, "Long00"); //プレイヤーの初期装備
		currentPlayerData.setEquipments();
	}

    public void initFights()
    {
        // Replaces the previous results with zeros so a new match starts with no wins or losses.
        fightStatus = new int[FIGHT_NUM];
        crntFight = 0;
    }

    public void setFightResult(int status)
    {
        fightStatus[crntFight] = status;
    }

    /// <summary>
    /// No bound check; after FIGHT_NUM increments, setFightResult would index past the array.
    /// </summary>
    public void incrementFight()    {        crntFight++;    }

    //勝つために必要なバトルの個数取得
    public int getBattleWinCheckNum()
    {
        // Two of the three fights are needed to take the match.
        return 2;
    }

    /// <summary>
    /// Examples: [WON, WON, LOST] gives won 2, FIGHT_WON; [WON, LOST, 0] gives won 1 and lost 1,
    /// FIGHT_DRAW; [WON, 0, 0] gives won 1 and lost 0, which is unequal and below 2, so FIGHT_LOST.
    /// </summary>
    public int GetBattleResult()
    {
		int iBattleWinCheckNum = this.getBattleWinCheckNum();
        int won = 0;
        int lost = 0;
        // Reads the singleton's array rather than this instance's, which matters only if another
        // GameData object exists.
        int[] history = GameData.GetInstance().fightStatus;
        for (int i = 0; i < FIGHT_NUM; i++) 
        {
            int crnStatus = history[i];
            if (crnStatus == FIGHT_WON) won++;
            else if (crnStatus == FIGHT_LOST)    lost++;
        }
        Debug.Log("won: " + won + " lost: " + lost);
        if (won == lost) return FIGHT_DRAW;
		else if (won>=iBattleWinCheckNum) return FIGHT_WON;
        return FIGHT_LOST;
    }
    
    /// <summary>
    /// Counts only FIGHT_WON entries; unplayed fights stored as 0 add nothing.
    /// </summary>
    public int GetBattleWon()
    {
		int iBattleWinCheckNum = this.getBattleWinCheckNum();
        int won = 0;
        int[] history = GameData.GetInstance().fightStatus;
        for (int i = 0; i < FIGHT_NUM; i++) 
        {
            int crnStatus = history[i];
            if (crnStatus == FIGHT_WON) won++;
        }
        Debug.Log("won: " + won);
        return won;
    }

    /// <summary>
    /// Counts only FIGHT_LOST entries across all FIGHT_NUM fights.
    /// </summary>
    public int GetBattleLost()
    {
		int iBattleWinCheckNum = this.getBattleWinCheckNum();
        int lost = 0;
        int[] history = GameData.GetInstance().fightStatus;
        for (int i = 0; i < FIGHT_NUM; i++) 
        {
            int crnStatus = history[i];
            if (crnStatus == FIGHT_LOST)    lost++;
        }
        Debug.Log("lost: " + lost);
        return lost;
    }

    public EnemyData getCurrentEnemyData() {
        return currentEnemyData;
    }

    public void setCurrentEnemyData(EnemyData enemyData) {
        currentEnemyData = enemyData;
    }

    /// <summary>
    /// Clears the list in place, so references from getDroppedItemList stay valid and also become
    /// empty.
    /// </summary>
    public void initDroppedList() {
        droppedPartsIdList.Clear();
    }

    public void setDroppedItem(string parts_id) {
        droppedPartsIdList.Add(parts_id);
    }

    public List<string> getDroppedItemList() {
        return droppedPartsIdList;
    }

    private static int tutorialStatus; //注：staticじゃないとリセットがかかるので、注意！！
    public static int GetTutorialStatus()
    {
        // Reads PlayerPrefs on each call, so the cached static always matches storage after a
        // read.
        tutorialStatus = PlayerPrefs.GetInt(TUTORIAL_FORMAT, TUTORIALSTATUS_NOTFINISHED);
        return tutorialStatus;
    }

    public static void SetTutorialStatus(int status)
    {
        tutorialStatus = status;
        // Not followed by PlayerPrefs.Save, so the stage reaches disk at the next flush.
        PlayerPrefs.SetInt(TUTORIAL_FORMAT, tutorialStatus);
    }

	/// <summary>
	/// Saved at once; Initialize reads the flag back into sIsEndingAchieved on the next start.
	/// </summary>
	public static void SetEndingAchieved(bool flag)
	{
		sIsEndingAchieved = flag;
		PlayerPrefs.SetInt(ENDING_ACHIEVED, sIsEndingAchieved ? 1 : 0);
		PlayerPrefs.Save();
	}

	private static bool sIsReviewed;
	public static bool IsReviewed()
	{
		return sIsReviewed;
	}

	/// <summary>
	/// Saved at once and restored by Initialize, as with the ending flag.
	/// </summary>
	public static void SetReviewed(bool flag)
	{
		sIsReviewed = flag;
		PlayerPrefs.SetInt(REVIEW_REQUESTED, sIsReviewed ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Rejects slots outside 0 to SLOT_MAX - 1 and slots already enabled; otherwise it reloads
	/// counters and settings, makes the slot current and saves the counters, returning true.
	/// </summary>
	public static bool New(int iSlot)
	{
		if(iSlot < 0){
			return false;
		}
		if(iSlot >= SLOT_MAX){
			return false;
		}

		if(IsEnabled(iSlot)){
			return false;
		}

		Load();

		sCurrentSlot = iSlot;

		Save(false);
		return true;
	}

	/// <summary>
	/// Only the Enabled flag is cleared; other keys for the slot stay in PlayerPrefs.
	/// </summary>
	public static void Delete(int iSlot)
	{
		if(iSlot < 0){
			return;
		}
		if(iSlot >= SLOT_MAX){
			return;
		}
		SetSlotBool(iSlot, SLOT_ENABLED, false);

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the three counters under global keys and flushes; settings are saved by their own
	/// setters.
	/// </summary>
	public static void Save(bool iKeepSlot)
	{
		Debug.Log("Saving: " + sCoin + ", " + sBoost + ", " + sDrop);
		PlayerPrefs.SetInt(SLOT_COIN, sCoin);
		PlayerPrefs.SetInt(SLOT_BOOST, sBoost);
		PlayerPrefs.SetInt(SLOT_DROP, sDrop);

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Missing keys give 5 coins, 0 boosts and drops, BGM and SE on and vibration off; the return
	/// value is always false.
	/// </summary>
	public static bool Load()
	{
		sCoin = PlayerPrefs.GetInt(SLOT_COIN, 5);
		sBoost = PlayerPrefs.GetInt(SLOT_BOOST, 0);
		sDrop = PlayerPrefs.GetInt(SLOT_DROP, 0);
		sUseBGM = (PlayerPrefs.GetInt(SYSTEM_USE_BGM, 1) == 1);
		sUseSE = (PlayerPrefs.GetInt(SYSTEM_USE_SE, 1) == 1);
		sUseVIBE = (PlayerPrefs.GetInt(SYSTEM_USE_VIBE, 0) == 1);

		return false;
	}
	
	// EL_Singleton
	protected override void Initialize()
	{
		sCurrentSlot = 0;
		sCoin = 0;
		sRetry = 0;

		sIsAdsRemoved = Native.IsAdsRemoved();
		sIsEndingAchieved = (PlayerPrefs.GetInt(ENDING_ACHIEVED, 0) == 1);
		sIsReviewed = (PlayerPrefs.GetInt(REVIEW_REQUESTED, 0) == 1);

		fightStatus = new int[FIGHT_NUM];
		droppedPartsIdList = new List<string>();

        hasNewMoreGames = Native.hasNewBrarovikRoundTrip();
	}
	
	// MonoBehaviour
	void Start () {
		// Start is called by Unity before the object's first frame, so loading happens
		// automatically once the object is active.
		init();
	}

	/// <summary>
	/// Load must run before anything reads coins or settings, and LoadPlayerData("0") always loads
	/// the single player record with id "0".
	/// </summary>
	public void init()
	{
		GameData.Load();
		GameData.LoadPlayerData("0");
		// These read the singleton lists directly, not the fields of this object, and each list
		// needs at least one element.
		initialPartsInit(EL_Singleton<HeadPartsDataList>.GetInstance().dataArray[0]);
		initialPartsInit(EL_Singleton<BodyPartsDataList>.GetInstance().dataArray[0]);
		initialPartsInit(EL_Singleton<ArmPartsDataList>.GetInstance().dataArray[0]);
		initialPartsInit(EL_Singleton<LegPartsDataList>.GetInstance().dataArray[0]);
		initialPartsInit(EL_Singleton<WeaponDataList>.GetInstance().dataArray[0]);
		initBoostAndDrops();
	}
	
	private void initialPartsInit(AbstractPartsData partsData)
	{
		// Only a part with no stored value is equipped, so a later choice by the player is never
		// overwritten.
		if(PlayerPrefs.GetInt(partsData.getPrefix(), -1) < 0){
			partsData.setCollectStatus(AbstractPartsData.IS_EQUIPPED);
			GameData.GetInstance().savePartsStatus(partsData);
		}
	}
	/// <summary>
	/// Clears the per-battle usage flags; they are not persisted.
	/// </summary>
	public static void initBoostAndDrops()
	{
		isBoostUsed = false;
		isDropUsed = false;
	}
	
	/// <summary>
	/// Returns true only on the first call ever, because it marks OPENING_PLAYED right away; later
	/// calls return false until resetAll deletes the key.
	/// </summary>
	public static bool isVeryFirstBoot()
	{
		if(!(PlayerPrefs.GetInt(OPENING_PLAYED, -1) < 0)){
			return false;
		}
		PlayerPrefs.SetInt(OPENING_PLAYED, 1);
		PlayerPrefs.Save();
		return true;
	}

	public static void LoadDailyPresentStatus()
	{
		// Restores the saved slot flag first, defaulting to available, before the boot time can
		// override it.
		sIsDailyPresentSlot = (PlayerPrefs.GetInt(DAILY_PRESENT_SLOT, 1) == 1);

		System.DateTime serverTime = Native.GetApplicationBootTime();
		// DateTime.MinValue is how Native reports that no server time was obtained.
		if(serverTime == System.DateTime.MinValue){
			//サーバー時間の取得に失敗
			if(Native.IsNativeTimeReceived()){ //サーバー時間の取得に失敗しても端末の時刻が取得できていたら、初回起動からのみ趣旨入れる
				sIsDairyPresentEnable = true;
				bootType = BOOTTYPE_FIRST;
			}else{
				sIsDairyPresentEnable = false;
				bootType = BOOTTYPE_NOCONNECT;
			}
		}else{
			string lastdayStr = PlayerPrefs.GetString(BOOT_SERVER_TIME, string.Empty);
			// No stored boot time means first connected boot: store the time, enable the present
			// and mark the slot available.
			if(lastdayStr.Equals(string.Empty)){
				sIsDairyPresentEnable = true;
				// Written with the invariant culture so the Parse call below reads the same format
				// on any device locale.
				PlayerPrefs.SetString(BOOT_SERVER_TIME, serverTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
				PlayerPrefs.SetInt(DAILY_PRESENT_SLOT, 1);
				sIsDailyPresentSlot = true;
				bootType = BOOTTYPE_FIRST;
			}else{
				System.DateTime lastBootTime = System.DateTime.Parse(lastdayStr, System.Globalization.CultureInfo.InvariantCulture);
				System.TimeSpan timeBetween = serverTime - lastBootTime;

				//日付が変わっていたらOK
				if(serverTime.Day > lastBootTime.Day || serverTime.Month > lastBootTime.Month || serverTime.Year > lastBootTime.Year){
					sIsDairyPresentEnable = true;
					PlayerPrefs.SetString(BOOT_SERVER_TIME, serverTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
					PlayerPrefs.SetInt(DAILY_PRESENT_SLOT, 1);
					sIsDailyPresentSlot = true;
				}
				// Every boot with a stored time counts as continuous, whether or not the present
				// was enabled.
				bootType = BOOTTYPE_CONTINUOUS;
			}
		}
		// One flush covers all branches, including the case where nothing changed.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// sIsDailyPresentSlot is the persisted availability flag; sIsDairyPresentEnable records
	/// whether the current boot allows a present.
	/// </summary>
	private static bool sIsDailyPresentSlot;
	private static bool sIsDairyPresentEnable;
	public static bool GetDailyPresentFlag()
	{
		return sIsDailyPresentSlot;
	}
    public static void SetDailyPresentFlag(bool flag)
	{
		sIsDailyPresentSlot = flag;
		PlayerPrefs.SetInt(DAILY_PRESENT_SLOT, sIsDailyPresentSlot ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void resetAll()
	{
		// Deletes every PlayerPrefs key, including settings and progress, but leaves the static
		// fields in memory as they are.
		PlayerPrefs.DeleteAll();
	}


	#endregion

	#region スロット情報の実処理

	private static int sCurrentSlot;
	private static int sRetry;
	public static int viewingPartsListPage;
	public static int viewingWeaponListPage;
	public static int viewingStageListPage;
	private static bool sUseVIBE;

	public static int bootType;

	private static bool sIsAdsRemoved;
	private static string sServerTime;

	/// <summary>
	/// Slot keys are the slot number concatenated with the key string, so slot 0 and "Enabled" give
	/// "0Enabled".
	/// </summary>
	private static void SetSlotInt(int iSlot, string iKey, int iValue)
	{
		PlayerPrefs.SetInt(iSlot + iKey, iValue);
	}

	private static void SetSlotBool(int iSlot, string iKey, bool iValue)
	{
		// Booleans are stored as 1 or 0; GetSlotBool treats any nonzero value as true.
		SetSlotInt(iSlot, iKey, iValue ? 1 : 0);
	}

	private static void SetSlotFloat(int iSlot, string iKey, float iValue)
	{
		PlayerPrefs.SetFloat(iSlot + iKey, iValue);
	}

	private static void SetSlotString(int iSlot, string iKey, string iValue)
	{
		PlayerPrefs.SetString(iSlot + iKey, iValue);
	}

	private static int GetSlotInt(int iSlot, string iKey, int iDefault)
	{
		return PlayerPrefs.GetInt(iSlot + iKey, iDefault);
	}

	private static bool GetSlotBool(int iSlot, string iKey, bool iDefault)
	{
		return GetSlotInt(iSlot, iKey, iDefault ? 1 : 0) != 0;
	}

	private static float GetSlotFloat(int iSlot, string iKey, float iDefault)
	{
		return PlayerPrefs.GetFloat(iSlot + iKey, iDefault);
	}
	
	private static string GetSlotString(int iSlot, string iKey, string iDefault)
	{
		return PlayerPrefs.GetString(iSlot + iKey, iDefault);
	}

	/// <summary>
	/// These overloads without a slot use sCurrentSlot, which New sets and Initialize resets to 0.
	/// </summary>
	private static void SetSlotInt(string iKey, int iValue)
	{
		SetSlotInt(sCurrentSlot, iKey, iValue);
	}

	private static void SetSlotBool(string iKey, bool iValue)
	{
		SetSlotBool(sCurrentSlot, iKey, iValue);
	}

	private static void SetSlotFloat(string iKey, float iValue)
	{
		SetSlotFloat(sCurrentSlot, iKey, iValue);
	}

	private static void SetSlotString(string iKey, string iValue)
	{
		SetSlotString(sCurrentSlot, iKey, iValue);
	}

	private static int GetSlotInt(string iKey, int iDefault)
	{
		return GetSlotInt(sCurrentSlot, iKey, iDefault);
	}

	private static bool GetSlotBool(string iKey, bool iDefault)
	{
		return GetSlotBool(sCurrentSlot, iKey, iDefault);
	}

	private static float GetSlotFloat(string iKey, float iDefault)
	{
		return GetSlotFloat(sCurrentSlot, iKey, iDefault);
	}

	private static string GetSlotString(string iKey, string iDefault)
	{
		return GetSlotString(sCurrentSlot, iKey, iDefault);
	}



	#endregion ファイル処理
}
