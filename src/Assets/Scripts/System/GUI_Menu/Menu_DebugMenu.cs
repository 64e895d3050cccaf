/*
 * Offers a test screen whose buttons change game state directly: unlocking every part and stage,
 * resetting data, maxing attack, filling or emptying coins, boosters and drops, setting GameData
 * flags, marking stages played one by one, and posting test messages to Facebook or Twitter.
 * OnMenuButtonPressed compares the clicked button's name with the constants and runs at most one
 * branch. Part unlocks are written to PlayerPrefs under each part's prefix, while stage changes go
 * through GameData.saveStageStatus. The menu shares the same Open, Close, Update and sub-menu
 * handling as the alert popup.
 */
using UnityEngine;
using System.Collections;
using System;

public class Menu_DebugMenu : Menu
{
	public const string	BACK_BUTTON = "BackButton";
	public const string ALLRESET_BUTTON = "AllResetButton";
	public const string ALLAVAILABLE_BUTTON = "AllAvailableButton";
	public const string	SUPERPOWER_BUTTON = "SuperPowerButton";
	public const string DAMAGESELF_BUTTON = "DamageSelfButton";
	public const string ADDCOIN_BUTTON = "AddCoinButton";
	public const string NOCOIN_BUTTON = "NoCoinButton";
	public const string THREEBATTLES_BUTTON = "ThreeBattleButton";
	public const string DISABLETUTORIAL_BUTTON = "DisableTutorialButton";
	public const string FINISHSTATUSON_BUTTON = "FinishStatusOnButton";
	public const string FACEBOOK_BUTTON = "FacebookButton";
	public const string TWITTER_BUTTON = "TwitterButton";
	/// <summary>
	/// Index of the next stage the finish-status button marks as played; it starts at 0 and is not
	/// reset when the menu reopens.
	/// </summary>
	int stageId = 0;
	
	public GameObject FBTWBlackScreen;
	public Transform fbBackground;
	
	private	float	mGcTimer	=	0.0f;
	private Menu	mSubMenu	=	null;
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		mSubMenu = null;
		AssignLocalizedStrings();
	}
	
	public override void Close(bool iIsAnimation)
	{
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		base.Close(iIsAnimation);
	}
	
	private void AssignLocalizedStrings()
	{
	}
	
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		bool lReturn	=	false;
		
		if (iButton.name == BACK_BUTTON)
		{
			GUIManager.CloseMenu("DebugMenu",null,true,false);
			GUIManager.OpenMenu("MainMenu",null,true,true);
			
		}else if(iButton.name == ALLAVAILABLE_BUTTON){	
			Debug.Log("set availab all!");
			
			setAllAvailable();
			
		}else if(iButton.name == ALLRESET_BUTTON){
			Debug.Log("reset");
			
			// Saved data is reset first, then the GameData instance is initialised again.
			GameData.resetAll();
			GameData.GetInstance().init();
			
		}else if(iButton.name == SUPERPOWER_BUTTON){
			Debug.Log("super power");
			
			// Attack on every equipped part and on the player is set to 99999999, and the
			// isSuperPower flag is raised.
			GameData.currentPlayerData.weapon.atk = 99999999;
			GameData.currentPlayerData.head.atk = 99999999;
			GameData.currentPlayerData.body.atk = 99999999;
			GameData.currentPlayerData.arm.atk = 99999999;
			GameData.currentPlayerData.leg.atk = 99999999;
			GameData.currentPlayerData.atk = 99999999;
			GameData.GetInstance().isSuperPower = true;
			
		}else if(iButton.name == DAMAGESELF_BUTTON){
			Debug.Log("damage self");
			
			GameData.GetInstance().isDamageSelf = true;
			
		}else if(iButton.name == ADDCOIN_BUTTON){
			Debug.Log("Add coins");
			
			// These values are set without calling GameData.Save, whereas the no-coin branch below
			// saves after setting them to 0.
			GameData.SetCoin(999);
			GameData.SetBoost(999);
			GameData.SetDrop(999);
			
		}else if(iButton.name == NOCOIN_BUTTON){
			Debug.Log("No coins");
				
			GameData.SetCoin(0);	
			GameData.SetBoost(0);	
			GameData.SetDrop(0);	
	
			GameData.Save(false);
			
		}else if(iButton.name == THREEBATTLES_BUTTON){
			Debug.Log("Three buttons");
				
			GameData.GetInstance().is3Battles = true;
			
		}else if(iButton.name == DISABLETUTORIAL_BUTTON){
			Debug.Log("disable tutorial");
			
			GameData.SetTutorialStatus(GameData.TUTORIAL_FINISH);
			
		}else if(iButton.name == FINISHSTATUSON_BUTTON){
			Debug.Log("finish status on: "+stageId);
			
			// Marks the stage at stageId as played, saves it, then advances the index, capped at
			// the last stage; with 10 stages the index stops at 9, so later presses mark stage 9
			// again.
			StageData data = StageDataList.GetInstance().stageArray[stageId];			
			data.setPlayStatus(StageData.IS_PLAYED);
			GameData.GetInstance().saveStageStatus(data);
			stageId = Math.Min(stageId + 1, StageDataList.GetInstance().stageArray.Length - 1);
			
		}else if(iButton.name == FACEBOOK_BUTTON){
			Debug.Log("facebook");
			
			// A copy of the black overlay is placed at z -460 under fbBackground, and the screen
			// is switched to portrait before the post is sent.
			GameObject screenShot = Instantiate(FBTWBlackScreen) as GameObject;
			screenShot.transform.position = new Vector3 (0.0f,0.0f,-460.0f);
			screenShot.name = "fbtwblackbackground";
			screenShot.transform.parent = fbBackground;
			
			Screen.orientation = ScreenOrientation.Portrait;
			SocialManager.PostFeedFaceBook("BatoRobo!", "test post","P_head0001");
		
		}else if(iButton.name == TWITTER_BUTTON){
			Debug.Log("twitter");
			
			GameObject screenShot = Instantiate(FBTWBlackScreen) as GameObject;
			screenShot.transform.position = new Vector3 (0.0f,0.0f,-460.0f);
			screenShot.name = "fbtwblackbackground";
			screenShot.transform.parent = fbBackground;
			
			Screen.orientation = ScreenOrientation.Portrait;
			SocialManager.PostFeedTwitter("BatoRobo! test post");
			
		}
		return lReturn;
	}
	
	/// <summary>
	/// Coroutine that waits 3 seconds and then posts the Twitter test message.
	/// </summary>
	IEnumerator PostFeedTwitter()
	{
    	yield return new WaitForSeconds(3);
		SocialManager.PostFeedTwitter("BatoRobo! test post");
	}
	
	public void setAllAvailable(){
		// Every part in each of the five part lists is given collect status 1 and saved, then
		// every stage is set to open and saved.
		setAllPartsNewlyOpened(HeadPartsDataList.GetInstance().dataArray);
		setAllPartsNewlyOpened(BodyPartsDataList.GetInstance().dataArray);		
		setAllPartsNewlyOpened(ArmPartsDataList.GetInstance().dataArray);		
		setAllPartsNewlyOpened(LegPartsDataList.GetInstance().dataArray);
		setAllPartsNewlyOpened(WeaponDataList.GetInstance().dataArray);
		
		//stage
		StageData[] stageDataArray= StageDataList.GetInstance().stageArray;
		foreach(StageData data in stageDataArray){
			data.setPlayStatus(StageData.IS_OPEN);
			GameData.GetInstance().saveStageStatus(data);	
		}
	}
	public void setAllPartsNewlyOpened(AbstractPartsData[] dataPartsArray){
		foreach(AbstractPartsData data in dataPartsArray){		
			data.setCollectStatus(1);		
		}		
		saveAll(dataPartsArray);
	}
	public void saveAll(AbstractPartsData[] dataPartsArray){		
		foreach(AbstractPartsData data in dataPartsArray){	
			// Each part's collect status is stored under its prefix as key, and PlayerPrefs is
			// saved once after the loop.
			PlayerPrefs.SetInt(data.getPrefix(),data.getCollectStatus());			
		}
		PlayerPrefs.Save();
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
	
	protected override void Update()
	{
		base.Update();
		
		// Forces a generation 0 collection in the first frame more than 2 seconds after the last
		// one, then restarts the timer.
		if ((Time.time - mGcTimer) > 2.0f)
		{
			System.GC.Collect((int)0);
			mGcTimer	=	Time.time;
		}
		
		if (IsControl() == false)
		{
			return;
		}
		
	}
	
	public bool IsHavingSubMenu()
	{
		return false;
	}
	
	protected override void OnClose(Menu iMenu)
	{
		// Dropping the reference when the tracked sub menu closes keeps Close from closing it
		// again.
		if (mSubMenu == iMenu)
		{
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
    }
	
}
