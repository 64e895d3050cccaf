/*
 * Popup menu that lets the player pick a weapon category from the main menu. Open fills the
 * localized labels and shows a black background behind the window; Close closes any open sub-menu
 * first and then removes that background. Pressing a category closes the main menu's category
 * buttons and asks the main menu to list weapons. While the tutorial is running, only the
 * big-sword button does anything, and it moves the tutorial forward. Update forces a
 * young-generation garbage collection about every two seconds.
 */
using System;
using UnityEngine;

public class WeaponCategoryWindow : Menu
{
    //======================================================================
    // CONSTANTS
    //======================================================================
    public const string BACK_BUTTON = "BackButton";
    public const string SWORD_LIST = "SwordButton";
    public const string BIGSWORD_LIST = "BigSwordButton";
    public const string HAMMER_LIST = "HammerButton";
    public const string CLUB_LIST = "ClubButton";
    public const string TWINSWORD_LIST = "TwinSwordButton";
    public const string GlOBE_LIST = "GlobeButton";

    /// <summary>
    /// Depth of the black background that covers the screen behind this window.
    /// </summary>
    private const float BLACKBG_WINDOW_ZPOS = -1200;

    //----------------------------------------------------------------------
    // VARIABLES
    //----------------------------------------------------------------------
    private GameObject parentWindow;

    /// <summary>
    /// Taken from the parent window in setParentWindow; every category button depends on it, so
    /// setParentWindow must be called first.
    /// </summary>
    private Menu_MainMenu mainMenuObject;
    // 文字列------------------------------
	
	public SpriteText swordButtonText;
	public SpriteText bigSwordButtonText;
	public SpriteText hammerButtonText;
	public SpriteText clubButtonText;
	public SpriteText twinSwordButtonText;
	public SpriteText globeButtonText;
	
	public SpriteText titleText;
    
    private float mGcTimer;
    /// <summary>
    /// Sub-menu opened from this window, if any; Close closes it, and OnClose clears it when it
    /// closes by itself.
    /// </summary>
    private Menu mSubMenu;

    public void setParentWindow(GameObject parentWindow)
    {
        Debug.Log("parentWindow: " + parentWindow);
        this.parentWindow = parentWindow;
        mainMenuObject = parentWindow.GetComponent<Menu_MainMenu>();
    }

    /// <summary>
    /// The sub-menu reference is reset on each open, so a stale one from a previous opening is
    /// never closed.
    /// </summary>
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        mSubMenu = null;
        AssignLocalizedStrings();
        displayBlackBg(BLACKBG_WINDOW_ZPOS);
    }

    public override void Close(bool iIsAnimation)
    {
        // The sub-menu is closed before this window, so it does not outlive its parent.
        if( mSubMenu != null )
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }
        base.Close(iIsAnimation);
        destroyBlackBg();
    }

    private void AssignLocalizedStrings()
    {
		swordButtonText.Text = GameString.GetString("Sword");
		bigSwordButtonText.Text = GameString.GetString("BigSword");
		hammerButtonText.Text = GameString.GetString("Hammer");
		clubButtonText.Text = GameString.GetString("Club");
		twinSwordButtonText.Text = GameString.GetString("TwinSword");
		globeButtonText.Text = GameString.GetString("Globe");
		titleText.Text = GameString.GetString("WeaponCategoryWindowTitle");
    }
    /// <summary>
    /// Every path returns false; tutorial refusals return before the closing call at the end, so
    /// the popup stays open.
    /// </summary>
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;
        if(iButton.name == WeaponCategoryWindow.BACK_BUTTON)
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return false;
            }
            // Back closes this popup; execution then reaches the closing call at the end of the
            // method as well.
            GUIManager.CloseSecondaryPopUpMenu("WeaponCategoryWindow", null, true);
        }
        else if (iButton.name == WeaponCategoryWindow.SWORD_LIST)
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return false;
            }
            // Every category button lists the same WEAPON_PARTS_SWORD type, which
            // PartsListContainer treats as its weapon mode.
            mainMenuObject.animateMenuButtonContainer( mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.MENUBUTTONCONTAINER_CLOSE);
            mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
        }
        else if (iButton.name == WeaponCategoryWindow.BIGSWORD_LIST)
        {
            // This is the only category with no tutorial check, so it works during the tutorial
            // and then moves the tutorial on to its weapon list step.
            mainMenuObject.animateMenuButtonContainer(mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.MENUBUTTONCONTAINER_CLOSE);
            mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
            UITutorial.GetInstance().goWeaponListTutorial();
        }
        else if (iButton.name == WeaponCategoryWindow.HAMMER_LIST)
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return false;
            }
            mainMenuObject.animateMenuButtonContainer( mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.MENUBUTTONCONTAINER_CLOSE);
            mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
        }
        else if (iButton.name == WeaponCategoryWindow.CLUB_LIST)
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return false;
            }
            mainMenuObject.animateMenuButtonContainer( mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.MENUBUTTONCONTAINER_CLOSE);
            mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
        }
        else if (iButton.name == WeaponCategoryWindow.TWINSWORD_LIST)
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return false;
            }
            mainMenuObject.animateMenuButtonContainer( mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.MENUBUTTONCONTAINER_CLOSE);
            mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
        }
        else if (iButton.name == WeaponCategoryWindow.GlOBE_LIST)
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return false;
            }
            mainMenuObject.animateMenuButtonContainer( mainMenuObject.getPartsCategoryButtonContainer(), Menu_MainMenu.MENUBUTTONCONTAINER_CLOSE);
            mainMenuObject.listParts(PartsListContainer.WEAPON_PARTS_SWORD);
        }
        // After any accepted button, the popup closes.
        GUIManager.CloseSecondaryPopUpMenu("WeaponCategoryWindow", null, true);
        return result;
    }


    //----------------------------------------------------------------------
    // INTERNAL USED
    //----------------------------------------------------------------------
    private void OnUpgrade(Menu iMenu)
    {
    }

    //======================================================================
    // INHERITANCE OF Menu
    //======================================================================
    protected override void Update()
    {
        base.Update();
        // mGcTimer starts at 0, so the first collection happens once Time.time passes 2 seconds,
        // and then again every 2 seconds or more, depending on frame timing.
        if( (Time.time - mGcTimer) > 2.0f )
        {
            GC.Collect(0);
            mGcTimer = Time.time;
        }
        if( IsControl() == false ) { 
            return;            
        }
    }

    public bool IsHavingSubMenu()
    {
        return false;
    }

    /// <summary>
    /// Clears mSubMenu only when the menu that closed is that sub-menu, then lets the base class
    /// handle the close.
    /// </summary>
    protected override void OnClose(Menu iMenu)
    {
        if( mSubMenu == iMenu ) {
            mSubMenu = null;
        }
        base.OnClose(iMenu);
    }

}
