/*
 * Runs the shop screen. On open it fills the labels, shows the coin, booster and drop counts
 * through MenuManager, opens the daily present popup when GameData flags one, and tells Native the
 * shop is showing; Close reverses that last call. The coin, booster and drop tiles open the shared
 * item buy popup with the matching shop type and all three count labels. The ad tile starts the
 * ad-removal purchase through ItemShop.
 */
using System;
using UnityEngine;

public class Menu_ShopMenu : Menu {
	/// <summary>
	/// These names are compared with the pressed button's GameObject name.
	/// </summary>
	public const string BACK_BUTTON       = "BackButton";
	
	public const string ITEMSHOP_COIN	  = "CoinTouchScreen"; 
	public const string ITEMSHOP_BOOSTER = "BoosterTouchScreen"; 
	public const string ITEMSHOP_DROP	  = "DropTouchScreen"; 
	public const string ITEMSHOP_REMOVEAD = "AdTouchScreen";

	public SpriteText shopTitle;
	public SpriteText coinNumText;
	public SpriteText boosterNumText;
	public SpriteText dropNumText;
	
	public SpriteText coinDescText;
	public SpriteText coinGetText;
	public SpriteText coinTitleText;
	
	public SpriteText boosterDescText;
	public SpriteText boosterGetText;
	public SpriteText boosterTitleText;
	
	public SpriteText dropDescText;
	public SpriteText dropGetText;
	public SpriteText dropTitleText;
	
	public SpriteText adDescText;
	public SpriteText adGetText;
	public SpriteText adTitleText;
	
	/// <summary>
	/// Time.time of the last forced gen-0 collection in Update.
	/// </summary>
	private float mGcTimer = 0.0f;
	
	/// <summary>
	/// Child menu closed first by Close and forgotten by OnClose when it closes itself.
	/// </summary>
	private Menu mSubMenu = null;
	public Menu_ShopMenu() {
	}
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation) {
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		
		AssignLocalizedStrings();
		MenuManager.GetInstance().SetCoinNum(coinNumText);
		MenuManager.GetInstance().SetBoostNum(boosterNumText);
		MenuManager.GetInstance().SetDropNum(dropNumText);
		
		// display Daily Present
		if (GameData.GetDailyPresentFlag())
		{
			GUIManager.OpenSecondaryPopUpMenu("DailyPresentWindow", null, true );
		}
		
		// Paired with SetShopMenuButton(false) in Close.
		Native.SetShopMenuButton(true);
	}
	
	public override void Close( bool iIsAnimation ) {
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
		
		// Native is told the shop is gone only after base.Close has run.
		Native.SetShopMenuButton(false);
	}
	
	private void AssignLocalizedStrings() {
		shopTitle.Text = GameString.GetString("ShopTitle");
		coinDescText.Text = GameString.GetString("ShopCoinDesc");
		coinGetText.Text = GameString.GetString("ShopGet");
		coinTitleText.Text = GameString.GetString("ShopCoinTitle");
		boosterDescText.Text = GameString.GetString("ShopBoosterDesc");
		boosterGetText.Text = GameString.GetString("ShopGet");
		boosterTitleText.Text = GameString.GetString("ShopBoosterTitle");
		dropDescText.Text = GameString.GetString("ShopDropDesc");
		dropGetText.Text = GameString.GetString("ShopGet");
		dropTitleText.Text =GameString.GetString("ShopDropTitle");
		adDescText.Text = GameString.GetString("ShopAdDesc");
		adGetText.Text = GameString.GetString("ShopGet");
		adTitleText.Text = GameString.GetString("ShopAdTitle");
		
	}
	/// <summary>
	/// Re-reads all three counts into their labels, using the same calls as Open.
	/// </summary>
	public void UpdateCoinsText()
    {
		MenuManager.GetInstance().SetCoinNum(coinNumText);
		MenuManager.GetInstance().SetBoostNum(boosterNumText);
		MenuManager.GetInstance().SetDropNum(dropNumText);
    }
	/// <summary>
	/// Turns each literal backslash-n pair into a real line break.
	/// </summary>
	private string replaceReturn(string txt)
	{
		return txt.Replace("\\n", "\n");
	}
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton ) {
		bool lContinue = false;
		
		// Back closes the shop and then opens MainMenu.
		if (iButton.name == BACK_BUTTON) {
			SoundPool.PlaySE("CANCEL");
			GUIManager.CloseMenu("ShopMenu", null, true, false );
			GUIManager.OpenMenu("MainMenu", null, true, true);
		}
		else if(iButton.name ==  ITEMSHOP_COIN){
			SoundPool.PlaySE("SELECT");
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null,true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_COIN);
			// All three labels and true are passed, so the popup can update every count shown on
			// this screen.
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText,boosterNumText,dropNumText,true);
		}
		else if (iButton.name ==  ITEMSHOP_BOOSTER)
		{
			SoundPool.PlaySE("SELECT");
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null,true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_BOOSTER);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText,boosterNumText,dropNumText,true);
		}
		else if (iButton.name ==  ITEMSHOP_DROP)
		{
			SoundPool.PlaySE("SELECT");
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null,true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_DROP);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText,boosterNumText,dropNumText,true);
		}
		else if (iButton.name ==  ITEMSHOP_REMOVEAD)
		{
			SoundPool.PlaySE("SELECT");
			// Ad removal opens no popup here; the purchase request goes straight to ItemShop.
			ItemShop.requestPurchaseAdremove();
		}
		return lContinue;
	}
	
	private void OnUpgrade(Menu iMenu) {
	}
	
	protected override void Update() {
		base.Update();
		
		// Runs at most one gen-0 collection per two seconds of Time.time, before the control
		// check.
		if (Time.time - mGcTimer > 2.0f)
		{
			GC.Collect(0);
			mGcTimer = Time.time;
		}
		
		if (!IsControl())
		{
			return;
		}
	}
	
	public bool IsHavingSubMenu()
	{
		return false;
	}
	
	/// <summary>
	/// Clears the tracked sub-menu only when it is the one closing, then defers to the base class.
	/// </summary>
	protected override void OnClose( Menu iMenu ) {
		if (mSubMenu == iMenu) {
			mSubMenu = null;
		}
		
		base.OnClose (iMenu);
	}
}
