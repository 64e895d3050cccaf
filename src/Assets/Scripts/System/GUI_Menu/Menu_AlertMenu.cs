/*
 * Shows one shared confirmation popup for eight situations, chosen by a static type code: going
 * back to the main menu, running out of coins, boosters or drops, starting a stage, continuing,
 * and using a booster or a drop. Each static Open* method stores the type code and any SpriteText
 * counter the caller wants kept up to date, then asks GUIManager to open the popup. When the
 * instance's Open runs, AssignLocalizedStrings picks the matching localize* method to fill the
 * texts, and OnMenuButtonPressed routes each click to the matching *ButtonAction. Because this
 * state is static, the Open* call must come before the popup is shown, and each later Open* call
 * overwrites what an earlier one stored. Every OK, Cancel or Close branch closes the popup and
 * removes the black background.
 */
using UnityEngine;
using System;
public class Menu_AlertMenu : Menu
{
	/// <summary>
	/// Name under which GUIManager opens and closes this popup; every Open* and action method
	/// passes it.
	/// </summary>
	private const string ALERT_WINDOW = "AlertWindow";
	public const string OK_BUTTON = "OKButton";
	public const string CANCEL_BUTTON = "CancelButton";
	public const string CLOSE_BUTTON = "CloseButton";
	/// <summary>
	/// Type codes stored in alertType. AssignLocalizedStrings and OnMenuButtonPressed both branch
	/// on them, so a new type needs a localize method and an action method added to both chains.
	/// </summary>
	public const int ALERTWINDOWTYPE_BACK2MAIN = 0;
	public const int ALERTWINDOWTYPE_NOCOIN = 1;
	public const int ALERTWINDOWTYPE_NODROP = 2;
	public const int ALERTWINDOWTYPE_NOBOOSTER = 3;
	public const int ALERTWINDOWTYPE_STARTSTAGE = 4;
	public const int ALERTWINDOWTYPE_DOCONTINUE = 5;
	public const int ALERTWINDOWTYPE_USEBOOSTER = 6;
	public const int ALERTWINDOWTYPE_USEDROP = 7;
	
	/// <summary>
	/// Z position passed to displayBlackBg on Open, which sets how deep the dimming background is
	/// placed for this window.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -1200;
	/// <summary>
	/// Static so the static Open* methods can set it before the popup instance is shown; it holds
	/// only the most recently requested type.
	/// </summary>
	static int alertType;
	public SpriteText titleText;
	public SpriteText descText,desc2Text;
	public SpriteText OKButtonText;
	public SpriteText CancelButtonText;
	/// <summary>
	/// Caller-supplied counters kept between the Open* call and the button press, then handed to
	/// the item buy window or the pause menu so those can refresh the shown count.
	/// </summary>
	static SpriteText coinNumText;
	static SpriteText boosterNumText;
	static SpriteText dropNumText;
	/// <summary>
	/// Set only by OpenNoCoinAlert and forwarded unchanged to setChangingTexts when the coin shop
	/// opens.
	/// </summary>
	static bool changeOnlyNumber;
	public GameObject coinImageObject;
	public GameObject dropUsedImage;
	
	/// <summary>
	/// Time.time of the last forced garbage collection, compared in Update.
	/// </summary>
	private	float	mGcTimer	=	0.0f;
	/// <summary>
	/// Reset on Open; Close closes it if it is set, and OnClose clears it once that menu closes.
	/// </summary>
	private Menu	mSubMenu	=	null;
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		// The base menu is opened first, then the texts are filled for the current alertType, then
		// the black background is shown behind the window.
		base.Open(iResumeObject, iIsAnimation);
		mSubMenu = null;
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		
	}
	public static void OpenBack2MAIN() {
		alertType = ALERTWINDOWTYPE_BACK2MAIN;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}
	
	public void back2MainButtonAction(EZGUI_Button button){
		// OK leaves the current game: it closes this popup and the pause menu, opens the main menu
		// and switches to the menu music. Cancel or Close only dismisses, and a button with any
		// other name does nothing.
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);					
			GUIManager.CloseMenu("PauseMenu",null,true,false);
			GUIManager.OpenMenu("MainMenu",null,true,true);					
			SoundPool.PlaySE("SELECT");					
			SoundPool.PlayBGM("MENU");
			destroyBlackBg();
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			SoundPool.PlaySE("CANCEL");							
			destroyBlackBg();
		}
	}
	
	void localizeBack2Main(){
		titleText.Text = GameString.GetString("AlertBack2MainTitle");
		descText.Text = GameString.GetString("AlertBack2MainDesc");
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		desc2Text.Text = string.Empty;
		coinImageObject.SetActiveRecursively(false);
	}
	

	/// <summary>
	/// The changeOnlyNumber parameter hides the static field of the same name, so the field is
	/// written through the class name.
	/// </summary>
	public static void OpenNoCoinAlert(SpriteText changingCoinText,bool changeOnlyNumber) {
		Menu_AlertMenu.changeOnlyNumber = changeOnlyNumber;
		coinNumText = changingCoinText;
		alertType = ALERTWINDOWTYPE_NOCOIN;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}
	
	public void noCoinButtonAction(EZGUI_Button button){
		
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);					
			// The shop window is fetched after it is opened, so setShopType and setChangingTexts
			// act on the opened window; coinNumText and changeOnlyNumber go into the coin slot so
			// the shop can update the caller's coin display.
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null, true);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_COIN);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(coinNumText,null,null,changeOnlyNumber);
			SoundPool.PlaySE("SELECT");
			destroyBlackBg();
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			SoundPool.PlaySE("CANCEL");
			destroyBlackBg();
		}
	}
	
	void localizeNoCoins(){
		titleText.Text = GameString.GetString("AlertNoCoinsTitle");
		descText.Text = GameString.GetString("AlertNoCoinsDesc");
		OKButtonText.Text = GameString.GetString("BoosterAndDropBuy");
		desc2Text.Text = string.Empty;
		coinImageObject.SetActiveRecursively(false);
	}
	
	
	

	public static void OpenNoBoosterAlert(SpriteText changingBoosterText) {
		boosterNumText = changingBoosterText;
		alertType = ALERTWINDOWTYPE_NOBOOSTER;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}

	public void noBoosterButtonAction(EZGUI_Button button){
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null, true);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_BOOSTER);
			// Only the booster slot is filled; the coin and drop slots are null and
			// changeOnlyNumber is false.
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(null,boosterNumText, null,false);
			destroyBlackBg();
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			destroyBlackBg();
		}
	}

	void localizeNoBoosters(){
		titleText.Text = GameString.GetString("AlertNoBoostersTitle");
		descText.Text = GameString.GetString("AlertNoBoostersDesc");
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		desc2Text.Text = string.Empty;
		coinImageObject.SetActiveRecursively(false);
	}
	
	
	
	
	
	public static void OpenNoDropAlert(SpriteText changingDropText) {
		dropNumText = changingDropText;
		alertType = ALERTWINDOWTYPE_NODROP;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}
	
	public void noDropButtonAction(EZGUI_Button button){
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);					
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null, true);					
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_DROP);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(null,null,dropNumText,false);
			SoundPool.PlaySE("SELECT");
			destroyBlackBg();
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			SoundPool.PlaySE("CANCEL");	
			destroyBlackBg();	
		}
	}
	
	void localizeNoDrops(){
		titleText.Text = GameString.GetString("AlertNoDropsTitle");
		descText.Text = GameString.GetString("AlertNoDropsDesc");
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		desc2Text.Text = string.Empty;
		coinImageObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// The given text is stored as dropNumText, the same field the drop alerts use.
	/// </summary>
	public static void OpenStartStageAlert(SpriteText changingDropText) {
		dropNumText = changingDropText;
		alertType = ALERTWINDOWTYPE_STARTSTAGE;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}
	
	public void startStageButtonAction(EZGUI_Button button){
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);			
			
			// The stage is started after the popup closes; the tracked level count is the stage's
			// position plus one, so the stage at position 0 is reported as 1.
			MissionButtonContainer.startStage();
			
			Native.TrackLevelCount((StageDataList.GetInstance().getStagePos(GameData.currentStageData.stage_id))+1);
			SoundPool.PlaySE("SELECT");
			destroyBlackBg();
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			SoundPool.PlaySE("CANCEL");		
			destroyBlackBg();	
		}
	}
	
	void localizeStartStage(){
		titleText.Text = GameString.GetString("AlertStartStageTitle");
		descText.Text = GameString.GetString("AlertStartStageDesc");
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		
		string coinUseResult = GameString.GetString("CoinUseResult");
		// The format string gets the current coin count as its first argument and that count minus
		// one as its second; with 5 coins they are 5 and 4.
		desc2Text.Text = string.Format(coinUseResult,GameData.GetCoin(),(GameData.GetCoin()-1));
		
		// Of the eight localize methods, only this one shows the coin image; each of the others
		// hides it.
		coinImageObject.SetActiveRecursively(true);
	}
	
	
	public static void OpenDoContinue() {
		alertType = ALERTWINDOWTYPE_DOCONTINUE;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}
	public void doContinueButtonAction(EZGUI_Button button){
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);			
			
			
			// The continue is paid for by Menu_ContinueMenu.useCoin2Continue, called after this
			// popup has closed.
			Menu_ContinueMenu.useCoin2Continue();
			
			SoundPool.PlaySE("SELECT");
			destroyBlackBg();
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			SoundPool.PlaySE("CANCEL");		
			destroyBlackBg();	
		}
	}
	
	void localizeDoContinue(){
		titleText.Text = GameString.GetString("AlertDoContinueTitle");
		descText.Text = GameString.GetString("AlertDoContinueDesc");
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		desc2Text.Text = string.Empty;
		coinImageObject.SetActiveRecursively(false);
	}
	
	
	public static void OpenUseBooster(SpriteText boosterNumText) {
		Menu_AlertMenu.boosterNumText = boosterNumText;
		alertType = ALERTWINDOWTYPE_USEBOOSTER;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}
	
	public void useBoosterButtonAction(EZGUI_Button button){
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);			
			// The stored counter is passed on so the pause menu can update the booster count it
			// shows.
			Menu_PauseMenu.useBooster(boosterNumText);
			SoundPool.PlaySE("SELECT");
			destroyBlackBg();
			Native.TrackPageView("/boosterused");
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			SoundPool.PlaySE("CANCEL");	
			destroyBlackBg();	
		}
	}
	
	void localizeUseBooster(){
		titleText.Text = GameString.GetString("AlertUseBoosterTitle");
		descText.Text = GameString.GetString("AlertUseBoosterDesc");
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		desc2Text.Text = string.Empty;
		coinImageObject.SetActiveRecursively(false);
	}
	
	
	public static void OpenUseDrop(SpriteText dropNumText) {
		Menu_AlertMenu.dropNumText = dropNumText;
		alertType = ALERTWINDOWTYPE_USEDROP;
		GUIManager.OpenSecondaryPopUpMenu(ALERT_WINDOW, null, true);	
	}
	
	public void useDropButtonAction(EZGUI_Button button){
		if(button.name == OK_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);			
			Menu_PauseMenu.useDrop(dropNumText);
			SoundPool.PlaySE("SELECT");
			destroyBlackBg();
			Native.TrackPageView("/dropused");
			
			// After a drop is used, dropUsedImage is activated and its Animation is set to loop
			// and played.
			dropUsedImage.SetActiveRecursively(true);
			dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			dropUsedImage.GetComponent<Animation>().Play();
			
		}else if(button.name == CANCEL_BUTTON || button.name == CLOSE_BUTTON){
			GUIManager.CloseSecondaryPopUpMenu(ALERT_WINDOW, null, true);
			SoundPool.PlaySE("CANCEL");		
			destroyBlackBg();
		}
	}
	
	void localizeUseDrop(){
		titleText.Text = GameString.GetString("AlertUseDropTitle");
		descText.Text = GameString.GetString("AlertUseDropDesc");
		OKButtonText.Text = GameString.GetString(OK_BUTTON);
		desc2Text.Text = string.Empty;
		coinImageObject.SetActiveRecursively(false);
	}
	
	
	
	public override void Close(bool iIsAnimation)
	{
		// Any tracked sub menu is closed before this menu's own close.
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		base.Close(iIsAnimation);
	}
	
	private void AssignLocalizedStrings()
	{
		// If alertType matches none of the codes, no localize method runs and the title,
		// description and OK texts stay as they were; the Cancel label is set in every case.
		if(alertType==ALERTWINDOWTYPE_BACK2MAIN){
			localizeBack2Main();
		}else if(alertType==ALERTWINDOWTYPE_NOCOIN){
			localizeNoCoins();
		}else if(alertType==ALERTWINDOWTYPE_NOBOOSTER){
			localizeNoBoosters();
		}else if(alertType==ALERTWINDOWTYPE_NODROP){
			localizeNoDrops();
		}else if(alertType==ALERTWINDOWTYPE_STARTSTAGE){
			localizeStartStage();
		}else if(alertType==ALERTWINDOWTYPE_DOCONTINUE){
			localizeDoContinue();
		}else if(alertType==ALERTWINDOWTYPE_USEBOOSTER){
			localizeUseBooster();
		}else if(alertType==ALERTWINDOWTYPE_USEDROP){
			localizeUseDrop();
		}
		CancelButtonText.Text = GameString.GetString(CANCEL_BUTTON);
	}
	
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		// Returns false in every case; the click is routed by alertType, not by the button.
		bool lReturn	=	false;
		if(alertType==ALERTWINDOWTYPE_BACK2MAIN){
			back2MainButtonAction(iButton);
		}else if(alertType==ALERTWINDOWTYPE_NOCOIN){
			noCoinButtonAction(iButton);
		}else if(alertType==ALERTWINDOWTYPE_NOBOOSTER){
			noBoosterButtonAction(iButton);
		}else if(alertType==ALERTWINDOWTYPE_NODROP){
			noDropButtonAction(iButton);
		}else if(alertType==ALERTWINDOWTYPE_STARTSTAGE){
			startStageButtonAction(iButton);
		}else if(alertType==ALERTWINDOWTYPE_DOCONTINUE){
			doContinueButtonAction(iButton);
		}else if(alertType==ALERTWINDOWTYPE_USEBOOSTER){
			useBoosterButtonAction(iButton);
		}else if(alertType==ALERTWINDOWTYPE_USEDROP){
			useDropButtonAction(iButton);
		}
		
		return lReturn;
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
	
	protected override void Update()
	{
		base.Update();
		
		// Forces a generation 0 collection in the first frame more than 2 seconds after the last
		// one, then restarts the timer; with mGcTimer at 0, the first collection happens once
		// Time.time passes 2.0.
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
		// Reports false whatever mSubMenu holds.
		return false;
	}
	
	protected override void OnClose(Menu iMenu)
	{
		// Dropping the reference when the tracked sub menu closes keeps Close from closing it a
		// second time.
		if (mSubMenu == iMenu)
		{
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
    }
	
}
