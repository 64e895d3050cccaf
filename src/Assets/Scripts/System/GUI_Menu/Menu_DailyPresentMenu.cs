/*
 * Daily present popup: on open it reads the stored present count, picks a drop or booster reward
 * from it, and shows the matching text and image over a black background. Pressing ButtonReceive
 * grants that reward, stores count+1, clears the daily present flag, refreshes the shop coin text,
 * closes the popup and saves.
 */
using UnityEngine;
using System;
public class Menu_DailyPresentMenu : Menu
{
	/// <summary>
	/// A present whose count divides evenly by this gives a drop instead of a booster.
	/// </summary>
	const int DROP_PRESENT_DROP_NUM = 5;
	public SpriteText GetDesc1Text,GetDesc2Text;
	public Menu_ShopMenu ShopMenu;
	public GameObject boosterImage,dropImage;
	int presentGivenNum;
	
	private const float BLACKBG_WINDOW_ZPOS = -1200;
	
	
	private	float	mGcTimer	=	0.0f;
	private Menu	mSubMenu	=	null;
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		mSubMenu = null;
		presentGivenNum = GameData.GetDailyPresentNum();

		
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		SoundPool.PlaySE("GET");

		
		// Counts 0, 5 and 10 leave remainder 0 and show the drop image, while counts 1 to 4 show
		// the booster image.
		if(presentGivenNum%DROP_PRESENT_DROP_NUM == 0){
			boosterImage.SetActiveRecursively(false);
			dropImage.SetActiveRecursively(true);
		}else{	
			
			boosterImage.SetActiveRecursively(true);
			dropImage.SetActiveRecursively(false);
		}
	}
	
	public override void Close(bool iIsAnimation)
	{
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		base.Close(iIsAnimation);
		// Removes the black background that Open added.
		destroyBlackBg();
	}
	
	private void AssignLocalizedStrings()
	{
		if(presentGivenNum%DROP_PRESENT_DROP_NUM == 0){
			// The Desc0Drop text is used only when the count is 0 and bootType is 1.
			if(presentGivenNum==0 && GameData.bootType == 1){
				GetDesc1Text.Text = GameString.GetString("DailyPresentDesc0Drop");		
			}else{
				GetDesc1Text.Text = GameString.GetString("DailyPresentDesc1Drop");		
			}				
			GetDesc2Text.Text = GameString.GetString("DailyPresentDesc2Drop");
		}else{
			GetDesc1Text.Text = GameString.GetString("DailyPresentDesc1");		
			GetDesc2Text.Text = GameString.GetString("DailyPresentDesc2");
		}
	}
	
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		bool lReturn	=	false;
		int presentGivenNum;
		switch(iButton.name)
		{
		case "BackButton":
			break;
		case "ButtonReceive":		
			SoundPool.PlaySE("SELECT");
			// Re-read into a local that hides the field, so the reward follows the count stored at
			// the moment of the press.
			presentGivenNum = GameData.GetDailyPresentNum();
			//add item
			if(presentGivenNum%DROP_PRESENT_DROP_NUM == 0){
				GameData.AddDrop(1);	
				if(presentGivenNum == 0){
					UnityEngine.Debug.Log("FIRST");
					Native.TrackPageView("FIRST");
				}else{
					UnityEngine.Debug.Log("CONTINUOUS");
					Native.TrackPageView("CONTINUOUS");
				}
			}else{
				GameData.AddBoost(1);	
				Native.TrackPageView("DAILY");
			}
			
			//set daily presnt given num
			GameData.SetDailyPresentNum(presentGivenNum+1);
			
			// The count was advanced just above, so the next open picks its reward from count+1.
			GameData.SetDailyPresentFlag(false);
			//update coin text
			ShopMenu.UpdateCoinsText();
			
			//close window
			GUIManager.CloseSecondaryPopUpMenu("DailyPresentWindow", null, true);
			
			lReturn	=	true;
			
			GameData.Save(false);
			break;
		}
		
		return lReturn;
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
	
	protected override void Update()
	{
		base.Update();
		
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
		if (mSubMenu == iMenu)
		{
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
    }
	
}
