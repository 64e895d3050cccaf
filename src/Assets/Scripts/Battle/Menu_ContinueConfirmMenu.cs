/*
 * Asks the player to confirm giving up from the continue screen. The Yes button closes this
 * secondary popup and the ContinueWindow menu, opens MainMenu and switches to the menu BGM. No or
 * Close plays the cancel sound and closes only this popup. A black background at depth -1200 is
 * shown on Open and destroyed after the base Close.
 */
using UnityEngine;

public class Menu_ContinueConfirmMenu : Menu
{
	/// <summary>
	/// Button names are compared against the pressed button's GameObject name, so they must match
	/// the scene objects.
	/// </summary>
	public const string OK_BUTTON = "GiveUpYesButton";
	public const string CANCEL_BUTTON = "GiveUpNoButton";
	public const string CLOSE_BUTTON = "CloseButton";
	
	private const float BLACKBG_WINDOW_ZPOS = -1200f;
	public SpriteText continueTitleText;
	public SpriteText continueConfirmText;
	public SpriteText giveUpComfirmText;
	public SpriteText yesButtonText;
	public SpriteText noButtonText;
	
	private float mGcTimer;
	private Menu mSubMenu;
	
	///////////////////////////////////////////////////////////////////////////////
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}
	
	public override void Close( bool iIsAnimation )
	{
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close(iIsAnimation);
		// The background is destroyed after base.Close, the reverse of Open, where it is drawn
		// after base.Open.
		destroyBlackBg();
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	private void AssignLocalizedStrings()
	{
		this.continueTitleText.Text = GameString.GetString("ContinueTitle");
		this.continueConfirmText.Text = GameString.GetString("GiveUpConfirm");
		this.giveUpComfirmText.Text = GameString.GetString("GiveUpReally");
		this.yesButtonText.Text = GameString.GetString("YesButton");
		this.noButtonText.Text = GameString.GetString("NoButton");
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHandled = false;
		
		if(iButton.name == OK_BUTTON){
			// This popup is closed first, then the continue window it sits over, before MainMenu
			// is opened.
			GUIManager.CloseSecondaryPopUpMenu("ContinueConfirmWindow", null, true);
			GUIManager.CloseMenu("ContinueWindow", null, true, false, true);
			GUIManager.OpenMenu("MainMenu", null, true, false);

			SoundPool.PlaySE("SELECT");
			SoundPool.PlayBGM("MENU");
		}
		
		else if(iButton.name == CANCEL_BUTTON || iButton.name == CLOSE_BUTTON)
		{
			SoundPool.PlaySE("CANCEL");
			Close(true);
		}
		
		return isHandled;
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
		if (mSubMenu == iMenu)
		{
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
	}
	
	///////////////////////////////////////////////////////////////////////////////
}
