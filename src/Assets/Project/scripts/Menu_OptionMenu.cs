/*
 * Options screen that lets the player toggle background music and sound effects, showing one on or
 * off button per setting. Open sets the localized labels and calls reflesh. reflesh hides every
 * button and then re-shows the one that matches each current GameData flag. Pressing either button
 * of a pair flips the stored flag, starts or stops audio to match, and redraws. The back button
 * replaces this menu with the start menu.
 */
using UnityEngine;

public class Menu_OptionMenu : Menu
{
    public const string BACK_BUTTON = "BackButton";

    /// <summary>
    /// Indices into both button and buttonText, so each array needs at least four entries in this
    /// order.
    /// </summary>
    public const int B_BGM_ON = 0;
	public const int B_BGM_OFF = 1;
	public const int B_SE_ON = 2;
	public const int B_SE_OFF = 3;

	public UIButton[] button;

	public SpriteText titleText;
	public SpriteText[] buttonText;
	public SpriteText LabelBGM;
	public SpriteText LabelSE;
	
	/// <summary>
	/// Time.time of the last forced collection. It starts at zero, so the first collection runs
	/// once game time passes two seconds.
	/// </summary>
	private float mGcTimer;
    /// <summary>
    /// Open clears this child menu reference, Close closes the child first, and OnClose forgets it
    /// when the child closes on its own.
    /// </summary>
    private Menu mSubMenu;

    /// <summary>
    /// Show the menu
    /// </summary>
    /// <param name="iIsAnimation">True to animate show, otherwise false</param>
    public override void Open( GameObject iResumeObject, bool iIsAnimation )
    {
        base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;

		AssignLocalizedStrings();
		reflesh();
    }

    /// <summary>
    /// Hide the menu
    /// </summary>
    /// <param name="iIsAnimation">True to animate hide, otherwise false</param>
    public override void Close(bool iIsAnimation)
    {
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }

        base.Close(iIsAnimation);        
    }

    /// <summary>
    /// Assign strings to text controls using localized strings.
    /// </summary>
    private void AssignLocalizedStrings()
    {
        titleText.Text = GameString.GetString("Option2");
        buttonText[B_BGM_ON].Text = GameString.GetString("On");
		buttonText[B_BGM_OFF].Text = GameString.GetString("Off");
		buttonText[B_SE_ON].Text = GameString.GetString("On");
		buttonText[B_SE_OFF].Text = GameString.GetString("Off");
        LabelBGM.Text = GameString.GetString("BGM");
        LabelSE.Text = GameString.GetString("SE");
    }

    /// <summary>
    /// Called when menu button, except soft keys, is pressed
    /// </summary>
    /// <param name="iButton">The button pressed</param>
    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool result = false;

        if (iButton.name == BACK_BUTTON)
        {
            GUIManager.CloseMenu("OptionMenu", null, true, false);
            GUIManager.OpenMenu("StartMenu", null, true, true);
            SoundPool.PlaySE("CANCEL");
        }

        // Both names lead to the same toggle because only one of the pair is visible at a time, so
        // either press means flip the current state.
        if( iButton.name.Equals( "BgmOn" ) || iButton.name.Equals( "BgmOff" ) )
        {
            GameData.SetUseBGM( !GameData.GetUseBGM() );
            if( GameData.GetUseBGM() == true )
            {
                SoundPool.PlayBGM("MENU");
            }
            else
            {
                SoundPool.StopBGM();
            }
            reflesh();
        }
        if( iButton.name.Equals("SeOn") || iButton.name.Equals( "SeOff" ) )
        {
            GameData.SetUseSE( !GameData.GetUseSE() );
            // SELECT plays only after sound effects are turned on, as an audible confirmation.
            if( GameData.GetUseSE() == true )
            {
                SoundPool.PlaySE("SELECT");
            }
            reflesh();
        }

        // result is never set to true, so this handler always returns false.
        return result;
    }

    /// <summary>
    /// Called when upgrade 
    /// </summary>
    /// <param name="iMenu">The opened Popup</param>
    private void OnUpgrade(Menu iMenu)
    {
    }


    /// <summary>
    /// Update this Menu
    /// </summary>
    protected override void Update()
    {
        // Update GC every 2 seconds
        base.Update();

        // Example: last collection at 10.0 s and Time.time at 12.1 s gives 2.1 > 2, so a
        // generation-0 collection runs and the timer resets to 12.1.
        if (Time.time - mGcTimer > 2)
        {
            System.GC.Collect(0);
            mGcTimer = Time.time;
        }
        
        if( !IsControl() )
        {
            return;
        }
    }
    /// <summary>
    /// Return if this Menu is having sub menu
    /// </summary>
    public bool IsHavingSubMenu()
    {
        return false;
    }

    private void reflesh()
    {
        GameSystem gameSys = EL_Singleton<GameSystem>.GetInstance();
        // Every button is deactivated first so that exactly one of each pair is active after the
        // checks below.
        for( int n = 0; n < button.Length; n++ )
        {
            button[n].gameObject.SetActiveRecursively(false);
        }
        
        if( GameData.GetUseBGM() )
        {
            button[B_BGM_ON].gameObject.SetActiveRecursively(true);
        }
        else
        {
            button[B_BGM_OFF].gameObject.SetActiveRecursively(true);
        }
        if( GameData.GetUseSE() )
        {
            button[B_SE_ON].gameObject.SetActiveRecursively(true);
        }
        else
        {
            button[B_SE_OFF].gameObject.SetActiveRecursively(true);
        }
    }

    protected override void OnClose(Menu iMenu)
    {
        // The reference is cleared only when the closing menu is the tracked one. Any other menu
        // goes straight to the base handler.
        if (mSubMenu == iMenu)
        {
            mSubMenu = null;
        }

        base.OnClose(iMenu);
    }
}
