/*
 * Runs a popup shop with four buttons that sell coins, boosters or drops, reusing one layout for
 * all three kinds. setShopType picks the mode, fills the title and item labels from GameString
 * keys and shows only the matching image. A button press turns the button into a pack size, turns
 * the pack size into an ItemShop item id, sends the purchase request and then closes the popup.
 * The label the purchase updates and the choice of number format live in static fields set by
 * setChangingTexts, so the static buy methods can run without an instance but use whatever was
 * last set. Open and Close show and remove a black backdrop behind the window.
 */
using UnityEngine;
using System;

public class Menu_ItemBuyMenu : Menu {
	public const string BACK_BUTTON = "BackButton";
	public const string SHOPITEM1_BUTTON = "ShopItem1";
	public const string SHOPITEM2_BUTTON = "ShopItem2";
	public const string SHOPITEM3_BUTTON = "ShopItem3";
	public const string SHOPITEM4_BUTTON = "ShopItem4";
	
	public const int SHOPTYPE_COIN = 0;
	public const int SHOPTYPE_BOOSTER = 1;
	public const int SHOPTYPE_DROP = 2;

	private const float BLACKBG_WINDOW_ZPOS = -1200.0f;
	
	public int shopType;
	
	public SpriteText shopTitle;
	public SpriteText shopItem1Text;
	public SpriteText shopItem2Text;
	public SpriteText shopItem3Text;
	public SpriteText shopItem4Text;
	public SpriteText shopItem2ExtraText;
	public SpriteText shopItem3ExtraText;
	public SpriteText shopItem4ExtraText;
	
	/// <summary>
	/// Static, so these are shared by every instance and by the static buy methods; they are
	/// written only by setChangingTexts and stay null until it is called.
	/// </summary>
	private static bool changeOnlyNumber;
	private static SpriteText coinText;
	private static SpriteText boostText;
	private static SpriteText dropText;
	
	public GameObject coinImageObject;
	public GameObject boosterImageObject;
	public GameObject dropImageObject;

	//=====================================================================
	//* 

	private float mGcTimer;
	private Menu mSubMenu;
	
	//=====================================================================
	//*
	public Menu_ItemBuyMenu() {}

	//---------------
	//*

	public override void Open(GameObject iResumeObject, bool iIsAnimation) {
		base.Open(iResumeObject, iIsAnimation);

		mSubMenu = null;

		this.AssignLocalizedStrings();
		
		// Puts the backdrop at z -1200 behind the window; Close removes it with destroyBlackBg.
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}//o
	
	public void setShopType(int type) {
		shopType = type;
		
		// Only 1 and 2 select the booster and drop layouts; any other value, including unknown
		// ones, falls back to the coin layout.
		if (shopType == SHOPTYPE_BOOSTER) {
			initBoosterShop();
		}
		else if (shopType == SHOPTYPE_DROP) {
			initDropShop();
		}
		else {
			initCoinShop();
		}
	}
	
	/// <summary>
	/// The parameters share their names with the static fields, so the class name is needed to
	/// write the statics rather than the parameters.
	/// </summary>
	public void setChangingTexts(SpriteText coinText, SpriteText boostText, SpriteText dropText, bool changeOnlyNumber) {
		Menu_ItemBuyMenu.coinText = coinText;
		Menu_ItemBuyMenu.boostText = boostText;
		Menu_ItemBuyMenu.dropText = dropText;
		Menu_ItemBuyMenu.changeOnlyNumber = changeOnlyNumber;
	}

	public override void Close(bool iIsAnimation) {
		// Closes any open sub-menu before this window so it does not stay on screen after its
		// parent is gone.
		if(mSubMenu != null) {
			mSubMenu.Close(true);
			mSubMenu = null;	
		}

		base.Close(iIsAnimation);
		
		destroyBlackBg();
	}//o

	//---------------
	//*
	private void AssignLocalizedStrings() {
	}
	
	
	//=====================================================================
	//* Local

	private void initCoinShop() {
		shopTitle.Text = GameString.GetString("ItemShopCoinTitle");
		shopItem1Text.Text = GameString.GetString("ItemShopCoin_Item1");
		shopItem2Text.Text = GameString.GetString("ItemShopCoin_Item2");
		shopItem3Text.Text = GameString.GetString("ItemShopCoin_Item3");
		shopItem4Text.Text = GameString.GetString("ItemShopCoin_Item4");
		// The extra labels belong to slots 2 to 4 but read the keys numbered Item1Extra to
		// Item3Extra, so each key number is one below its slot.
		shopItem2ExtraText.Text = GameString.GetString("ItemShopCoin_Item1Extra");
		shopItem3ExtraText.Text = GameString.GetString("ItemShopCoin_Item2Extra");
		shopItem4ExtraText.Text = GameString.GetString("ItemShopCoin_Item3Extra");
		
		// Exactly one of the three image groups is left active, matching the chosen shop kind.
		coinImageObject.SetActiveRecursively(true);
		boosterImageObject.SetActiveRecursively(false);
		dropImageObject.SetActiveRecursively(false);
	}

	private void initBoosterShop() {
		shopTitle.Text = GameString.GetString("ItemShopBoosterTitle");
		shopItem1Text.Text = GameString.GetString("ItemShopBooster_Item1");
		shopItem2Text.Text = GameString.GetString("ItemShopBooster_Item2");
		shopItem3Text.Text = GameString.GetString("ItemShopBooster_Item3");
		shopItem4Text.Text = GameString.GetString("ItemShopBooster_Item4");
		shopItem2ExtraText.Text = GameString.GetString("ItemShopBooster_Item1Extra");
		shopItem3ExtraText.Text = GameString.GetString("ItemShopBooster_Item2Extra");
		shopItem4ExtraText.Text = GameString.GetString("ItemShopBooster_Item3Extra");
		
		coinImageObject.SetActiveRecursively(false);
		boosterImageObject.SetActiveRecursively(true);
		dropImageObject.SetActiveRecursively(false);
	}
	
	private void initDropShop() {
		shopTitle.Text = GameString.GetString("ItemShopDropTitle");
		shopItem1Text.Text = GameString.GetString("ItemShopDrop_Item1");
		shopItem2Text.Text = GameString.GetString("ItemShopDrop_Item2");
		shopItem3Text.Text = GameString.GetString("ItemShopDrop_Item3");
		shopItem4Text.Text = GameString.GetString("ItemShopDrop_Item4");
		shopItem2ExtraText.Text = GameString.GetString("ItemShopDrop_Item1Extra");
		shopItem3ExtraText.Text = GameString.GetString("ItemShopDrop_Item2Extra");
		shopItem4ExtraText.Text = GameString.GetString("ItemShopDrop_Item3Extra");
		
		coinImageObject.SetActiveRecursively(false);
		boosterImageObject.SetActiveRecursively(false);
		dropImageObject.SetActiveRecursively(true);
	}

	//=====================================================================
	//* Implement

	protected override bool OnMenuButtonPressed(EZGUI_Button iButton) {
		bool status = false;
		
		// Buttons are told apart by their GameObject name; a name matching none of the constants
		// does nothing.
		if(iButton.name == BACK_BUTTON) {
			SoundPool.PlaySE("CANCEL");
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		}
		else if (iButton.name == SHOPITEM1_BUTTON) {
			SoundPool.PlaySE("SELECT");
			// The purchase is requested before the popup is closed, while shopType still holds
			// this window's mode.
			onShopItem1Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		}
		else if (iButton.name == SHOPITEM2_BUTTON) {
			SoundPool.PlaySE("SELECT");
			onShopItem2Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		}
		else if (iButton.name == SHOPITEM3_BUTTON) {
			SoundPool.PlaySE("SELECT");
			onShopItem3Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		}
		else if (iButton.name == SHOPITEM4_BUTTON) {
			SoundPool.PlaySE("SELECT");
			onShopItem4Pressed();
			GUIManager.CloseSecondaryPopUpMenu("ItemBuyWindow", null, true);
		}
		
		return status;
	}
	/// <summary>
	/// Slots 1 to 4 map to pack sizes 3, 10, 20, 60 for coins and boosters and to 1, 3, 6, 16 for
	/// drops; any shopType other than coin or booster takes the drop branch.
	/// </summary>
	private void onShopItem1Pressed() {
		if (shopType == SHOPTYPE_COIN) {
			buyCoin(3);
		}
		else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(3);
		}
		else {
			buyDrop(1);
		}
	}
	private void onShopItem2Pressed() {
		if (shopType == SHOPTYPE_COIN) {
			buyCoin(10);
		}
		else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(10);
		}
		else {
			buyDrop(3);
		}
	}
	private void onShopItem3Pressed() {
		if (shopType == SHOPTYPE_COIN) {
			buyCoin(20);
		}
		else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(20);
		}
		else {
			buyDrop(6);
		}
	}
	private void onShopItem4Pressed() {
		if (shopType == SHOPTYPE_COIN) {
			buyCoin(60);
		}
		else if (shopType == SHOPTYPE_BOOSTER) {
			buyBooster(60);
		}
		else {
			buyDrop(16);
		}
	}
	
	/// <summary>
	/// Turns a coin pack size back into an ItemShop item id, so 3, 10, 20, 60 become ids 1 to 4.
	/// Any other size leaves itemId at -1 and sends no request.
	/// </summary>
	public static void buyCoin(int num) {
		int itemId = -1;
		switch (num) { 
			case 3: 
				itemId = 1;
				break;
			case 10: 
				itemId = 2;
				break;
			case 20:
				itemId = 3;
				break;
			case 60:
				itemId = 4;
				break;
		}
		
		if (itemId >= 0) {
			// changeOnlyNumber chooses which GameString format is handed to requestPurchase along
			// with the label to update.
			if (changeOnlyNumber) {
				ItemShop.requestPurchase(coinText, itemId, GameString.GetString("ZeroFillNum"));
			}
			else {
				ItemShop.requestPurchase(coinText, itemId, GameString.GetString("BoosterAndDropNum"));
			}
		}
	}

	/// <summary>
	/// Booster sizes map to ids 5 to 8; for example, slot 3 in the booster shop calls
	/// buyBooster(20), which sends id 7 with boostText.
	/// </summary>
	public static void buyBooster(int num) {
		int itemId = -1;
		switch (num) { 
			case 3: 
				itemId = 5;
				break;
			case 10: 
				itemId = 6;
				break;
			case 20:
				itemId = 7;
				break;
			case 60:
				itemId = 8;
				break;
		}
		
		if (itemId >= 0) {
			if (changeOnlyNumber) {
				ItemShop.requestPurchase(boostText, itemId, GameString.GetString("ZeroFillNum"));
			}
			else {
				ItemShop.requestPurchase(boostText, itemId, GameString.GetString("BoosterAndDropNum"));
			}
		}
	}
	/// <summary>
	/// Drop sizes 1, 3, 6, 16 map to ids 9 to 12; for example, slot 2 in the drop shop calls
	/// buyDrop(3), which sends id 10 with dropText.
	/// </summary>
	public static void buyDrop(int num) {
		int itemId = -1;
		switch (num) { 
			case 1: 
				itemId = 9;
				break;
			case 3: 
				itemId = 10;
				break;
			case 6:
				itemId = 11;
				break;
			case 16:
				itemId = 12;
				break;
		}

		if (itemId >= 0) {
			if (changeOnlyNumber) {
				ItemShop.requestPurchase(dropText, itemId, GameString.GetString("ZeroFillNum"));
			}
			else {
				ItemShop.requestPurchase(dropText, itemId, GameString.GetString("BoosterAndDropNum"));
			}
		}
	}

	//=====================================================================
	//*

	private void OnUpgrade(Menu iMenu) {
	}

	//=====================================================================
	//* Update

	protected override void Update() {
		base.Update();

		//Gc Collect
		if(Time.time - mGcTimer > 2) {
			// Runs a generation-0 collection whenever more than 2 seconds of game time have passed
			// since the last one. mGcTimer starts at 0, so the first collection happens once
			// Time.time passes 2.
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}

		if(!IsControl()) return;
	}

	public bool IsHavingSubMenu() {
		bool isHaving = false;

		return isHaving;
	}

	protected override void OnClose(Menu iMenu) {
		// Forgets the sub-menu when it closes by itself, so Close does not try to close it a
		// second time.
		if(mSubMenu == iMenu) mSubMenu = null;

		base.OnClose(iMenu);
	}
}
