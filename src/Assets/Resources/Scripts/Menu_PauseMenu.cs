/*
 * Drives the in-game pause window. On open it fills every label from GameString, turns the booster
 * and drop count templates into current counts, and shows a black backdrop that Close removes.
 * Button presses are routed by button name to resuming play, the give-up alert, the item buy
 * popup, the booster and drop use alerts, or the dropped-item list. The static useBooster and
 * useDrop spend one item, save, refresh the label they are given and set the used flag that the
 * Use buttons check, so they need no menu instance.
 */
using System;
using UnityEngine;

public class Menu_PauseMenu : Menu
{
    /// <summary>
    /// These names are compared with the pressed EZGUI_Button's GameObject name in
    /// OnMenuButtonPressed, so they must match the scene objects exactly.
    /// </summary>
    public const string BACK_BUTTON       = "BackButton";
    public const string TITLE_BUTTON      = "GiveUpButton";
    public const string DROPLIST_BUTTON   = "PartsListButton";
	public const string BOOSTBUY_BUTTON   = "BoostBuy";
	public const string BOOSTUSE_BUTTON   = "BoostUse";
	public const string DROPBUY_BUTTON    = "ItemDropBuy";
	public const string DROPUSE_BUTTON    = "ItemDropUse";

	/// <summary>
	/// Z position handed to displayBlackBg for the backdrop shown while the menu is open.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS            = -150.0f;
    public SpriteText titleText;
    public SpriteText giveupText;
    public SpriteText partsListText;
	public SpriteText boosterText;
	public SpriteText dropText;
	
	/// <summary>
	/// These two labels first receive the BoosterAndDropNum format template and are then
	/// overwritten with the formatted count. The buy popup and the use alerts are given them to
	/// refresh.
	/// </summary>
	public SpriteText boosterNumText;
	public SpriteText dropNumText;
	public SpriteText boosterExplainText;
	public SpriteText dropExplainText;
	public SpriteText boostUseText;
	public SpriteText boostBuyText;
	public SpriteText dropUseText;
	public SpriteText dropBuyText;
	
	
    /// <summary>
    /// Time.time of the last forced gen-0 collection in Update.
    /// </summary>
    private float mGcTimer = 0.0f;

    /// <summary>
    /// Child menu tracked so Close can close it first and OnClose can forget it when it closes on
    /// its own.
    /// </summary>
    private Menu mSubMenu = null;

    public Menu_PauseMenu()
    {
    }

    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);

        mSubMenu = null;
        
        AssignLocalizedStrings();
		
		// This must follow AssignLocalizedStrings, because SetBoosterText and SetDropText use the
		// label's current text as the format string and need the raw template there. With 3
		// boosters, the template becomes a label that shows 3.
		SetBoosterText(boosterNumText);
		SetDropText(dropNumText);
        
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
    }

    public override void Close( bool iIsAnimation )
    {
        // Any open sub-menu is closed before this menu's own close runs.
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }

        base.Close(iIsAnimation);

		// The backdrop is removed after base.Close.
		destroyBlackBg();
    }

    private void AssignLocalizedStrings()
    {
        titleText.Text = GameString.GetString("PauseTitle");
        giveupText.Text = GameString.GetString("GiveUp");
        partsListText.Text = GameString.GetString("PartsList");
		boosterText.Text = GameString.GetString("Booster");
		dropText.Text = GameString.GetString("Drop");
		boosterNumText.Text = GameString.GetString("BoosterAndDropNum");
		dropNumText.Text = GameString.GetString("BoosterAndDropNum");
		boosterExplainText.Text = GameString.GetString("BoosterExplain");
		dropExplainText.Text = GameString.GetString("DropExplain");
		boostUseText.Text = GameString.GetString("BoosterAndDropUse");
		boostBuyText.Text = GameString.GetString("BoosterAndDropBuy");
		dropUseText.Text = GameString.GetString("BoosterAndDropUse");
		dropBuyText.Text = GameString.GetString("BoosterAndDropBuy");
    }

    protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
    {
        // Always returned as false; no branch changes it.
        bool lContinue = false;

        if (iButton.name == BACK_BUTTON)
        {
            // Resumes play: this menu closes without animation, then GameSystem is told about the
            // pause press.
            GUIManager.CloseMenu("PauseMenu",null,false,false);
            GameSystem gameSystem = GameSystem.GetInstance();
            gameSystem.OnPressedPause();
			SoundPool.PlaySE("CANCEL");
        }
        else if (iButton.name == TITLE_BUTTON)
        {
			Menu_AlertMenu.OpenBack2MAIN();
			SoundPool.PlaySE("SELECT");
        }
		else if (iButton.name == BOOSTBUY_BUTTON)
		{
			SoundPool.PlaySE("SELECT");
			// The buy popup is configured after it opens. The shop type is booster and only the
			// booster label is passed for refresh, with the coin and drop slots null and the last
			// flag false.
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null,true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_BOOSTER);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(null,boosterNumText,null,false);
		}
		else if (iButton.name == BOOSTUSE_BUTTON)
		{
			SoundPool.PlaySE("SELECT");
			// There are three outcomes. A count above zero that is unused opens the use
			// confirmation. A count above zero that is already used shows the already-used notice.
			// A count of zero opens the no-booster alert.
			if(GameData.GetBoost() > 0) 
			{
				if(!GameData.getIsBoostUsed())
				{
					Menu_AlertMenu.OpenUseBooster(boosterNumText);
				}
				else 
				{
					Menu_ItemUsedMenu.OpenBoosterAlreadyUsed();
				}
			}
			else 
			{
				Menu_AlertMenu.OpenNoBoosterAlert(boosterNumText);
			}
		}
		else if (iButton.name == DROPBUY_BUTTON)
		{
			SoundPool.PlaySE("SELECT");
			// Same setup as the booster purchase, but with the drop shop type and only the drop
			// label.
			GUIManager.OpenSecondaryPopUpMenu("ItemBuyWindow", null,true );
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setShopType(Menu_ItemBuyMenu.SHOPTYPE_DROP);
			GUIManager.GetMenu("ItemBuyWindow").GetComponent<Menu_ItemBuyMenu>().setChangingTexts(null,null,dropNumText,false);
		}
		else if (iButton.name == DROPUSE_BUTTON)
		{
			SoundPool.PlaySE("SELECT");
			// Same three-way check as the booster branch, using the drop count and the drop-used
			// flag.
			if(GameData.GetDrop() > 0) 
			{
				if(!GameData.getIsDropUsed())
				{
					Menu_AlertMenu.OpenUseDrop(dropNumText);
				}
				else 
				{
					Menu_ItemUsedMenu.OpenDropAlreadyUsed();
				}
			}
			else 
			{
				Menu_AlertMenu.OpenNoDropAlert(dropNumText);
			}
		}
		else if (iButton.name == DROPLIST_BUTTON)
        {
			SoundPool.PlaySE("SELECT");

            GUIManager.OpenSecondaryPopUpMenu("DroppedItemListWindow", null, true );
        }

        return lContinue;
    }
	/// <summary>
	/// Spends one booster. The count is decremented and saved first. The label is then rebuilt from
	/// the fresh template with the new count, the used flag is set, and the used notice opens. The
	/// count is not checked here; the Use button only reaches the confirmation when it is above
	/// zero.
	/// </summary>
	public static void useBooster(SpriteText boosterNumText)
	{
		GameData.SetBoost(GameData.GetBoost() - 1);
		GameData.Save(false);
		boosterNumText.Text = string.Format(GameString.GetString("BoosterAndDropNum"),GameData.GetBoost());
		SetBoosterText(boosterNumText);
		GameData.setIsBoostUsed(true);
		Menu_ItemUsedMenu.OpenBoosterUsed();
	}
	
	/// <summary>
	/// Formats the label's current text with the booster count, so the label must still hold a
	/// format template for the count to appear.
	/// </summary>
	private static void SetBoosterText(SpriteText boosterNumText)
	{
		string tempText = string.Format(boosterNumText.Text,GameData.GetBoost());
		boosterNumText.Text = tempText;
	}
	/// <summary>
	/// Drop counterpart of useBooster, with the same order of decrement, save, label rebuild, flag
	/// and notice.
	/// </summary>
	public static void useDrop(SpriteText dropNumText)
	{
		GameData.SetDrop(GameData.GetDrop() - 1);
		GameData.Save(false);
		dropNumText.Text = string.Format(GameString.GetString("BoosterAndDropNum"),GameData.GetDrop());
		SetDropText(dropNumText);
		GameData.setIsDropUsed(true);
		Menu_ItemUsedMenu.OpenDropUsed();
	}
	private static void SetDropText(SpriteText dropNumText)
	{
		string tempText = string.Format(dropNumText.Text,GameData.GetDrop());
		dropNumText.Text = tempText;
	}
    private void OnUpgrade(Menu iMenu)
    {
    }

    protected override void Update()
    {
        base.Update();

        // Runs at most one gen-0 GC.Collect per two seconds of Time.time. It runs before the
        // control check, so it happens even when the menu lacks input control.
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
    /// Clears the tracked sub-menu only when it is the one closing, then lets the base class handle
    /// the close.
    /// </summary>
    protected override void OnClose( Menu iMenu )
    {
        if (mSubMenu == iMenu) {
            mSubMenu = null;
        }

        base.OnClose (iMenu);
    }
}
