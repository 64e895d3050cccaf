/*
 * Shows the in-battle continue prompt, where the player can spend a coin to resume, open the coin
 * shop, or give up. Opening fills the localized labels, puts a black background behind the window,
 * and shows the buy button only when the coin count is zero or less. Button presses open a
 * confirm, alert or shop popup. The static useCoin2Continue does the actual spend: it closes this
 * window, takes one coin and saves, resets the battle state, then opens the battle start window.
 */
using UnityEngine;

public class Menu_ContinueMenu : Menu
{
	public const string USE_BUTTON = "UseButton";
	public const string BUY_BUTTON = "BuyButton";
	public const string GIVEUP_BUTTON = "GiveUpButton";
	
	private const float BLACKBG_WINDOW_ZPOS = -150f;
	public SpriteText continueTitleText;
	public SpriteText continueDescText;
	public SpriteText hasCoinText;
	public SpriteText coinDescText;
	public SpriteText coinTitleText;
	public SpriteText useButtonText;
	public SpriteText buyButtonText;
	public SpriteText giveUpButtonText;
	public GameObject buyButtonObject;
	
	private float mGcTimer;
	private Menu mSubMenu;
	
	///////////////////////////////////////////////////////////////////////////////
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		
		// With 3 coins the buy button is hidden; with 0 it is shown.
		if(GameData.GetCoin()>0){
			buyButtonObject.SetActiveRecursively(false);
		}else{
			buyButtonObject.SetActiveRecursively(true);
		}
	}
	
	public override void Close( bool iIsAnimation )
	{
		// Closes a tracked sub menu before this window so it is not left open once this window and
		// its black background are gone.
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
		destroyBlackBg();
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	private void AssignLocalizedStrings()
	{
		this.continueTitleText.Text = GameString.GetString("ContinueTitle");
		this.continueDescText.Text = GameString.GetString("ContinueDesc");
		this.coinDescText.Text = GameString.GetString("CoinDescText");
		this.coinTitleText.Text = GameString.GetString("CoinTitle");
		this.useButtonText.Text = GameString.GetString("UseCoins");
		this.buyButtonText.Text = GameString.GetString("BoosterAndDropBuy");
		this.giveUpButtonText.Text = GameString.GetString("GiveUp");
		
		// Puts the current coin count into the localized template, so 3 coins fills its format
		// slot with "3".
		string hasCoins = string.Format(GameString.GetString("HasCoinText"), GameData.GetCoin());
		this.hasCoinText.Text = hasCoins; 
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHandled = false;
		
		if(iButton.name == GIVEUP_BUTTON){
			GUIManager.OpenSecondaryPopUpMenu("ContinueConfirmWindow", null, true);
			SoundPool.PlaySE("SELECT");
		}
		else if(iButton.name == USE_BUTTON)
		{
			SoundPool.PlaySE("SELECT");
			if(GameData.GetCoin()>0){
				Menu_AlertMenu.OpenDoContinue();
			}else{
				// hasCoinText goes to the alert along with the no-coin message.
				Menu_AlertMenu.OpenNoCoinAlert(hasCoinText, false);
			}
		}
		else if(iButton.name == BUY_BUTTON){
			SoundPool.PlaySE("SELECT");
			//see Menu_ItemBuyMenu!
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null, true);
			// Both calls look up the window after it has been opened. They set it to the coin shop
			// and hand it hasCoinText.
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_COIN);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(hasCoinText, null, null, false);
		}
		
		return isHandled;
	}
	
	public static void useCoin2Continue(){
		GUIManager.CloseMenu("ContinueWindow", null, true, false, true);
		// The coin is taken and saved before the battle state is reset and the game restarts.
		GameData.SetCoin(GameData.GetCoin() - 1);
		GameData.Save(false);
		StageStarLogic.getInstance().setContinueResult();
		EL_Singleton<MenuManager>.GetInstance().ResetWonButtons();
		EL_Singleton<GameData>.GetInstance().initFights();
		EL_Singleton<GameSystem>.GetInstance().InitGame();
		
		GUIManager.OpenMenu("BattleStartWindow2", null, true, false, true);
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	protected override void Update()
	{
		base.Update();
		
		// GC.Collect here!
		// GC揃え打ち回避
		if (Time.time - mGcTimer > 2.0f)
		{
			System.GC.Collect(0);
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
	
	protected override void OnClose(Menu iMenu)
	{
		// Clears the reference only when the menu that closed is the tracked sub menu. This keeps
		// Close from closing it a second time.
		if (mSubMenu == iMenu)
		{
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
	}
	
	///////////////////////////////////////////////////////////////////////////////
}
