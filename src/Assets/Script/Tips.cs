/*
 * Shows a tips popup with a title and one randomly chosen localized tip over a black background,
 * and opens the continue window when dismissed. Close shuts any sub-menu before the base close,
 * then removes the background. While the popup is open, Update runs a generation-0 garbage
 * collection about every two seconds.
 */
using UnityEngine;

public class Tips : Menu
{
	public const string OK_BUTTON = "OKButton";
	public const string CANCEL_BUTTON = "GiveUpNoButton";
	public const string CLOSE_BUTTON = "CloseButton";
	
	private const float BLACKBG_WINDOW_ZPOS = -1200.0f;	
	
	public SpriteText TipsTitleText;
	public SpriteText TipsText;
	
	public SpriteText OKButtonText;

	private float mGcTimer = 0;

	#region members

	private Menu mSubMenu;
	
	#endregion
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{	
		base.Open( iResumeObject, iIsAnimation );
		mSubMenu = null;
		AssignLocalizedStrings();
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}
	
    public override void Close(bool iIsAnimation)
    {
		if ( mSubMenu != null ) {
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		base.Close( iIsAnimation );
		
		destroyBlackBg();
    }
	
    private void AssignLocalizedStrings() {
        TipsTitleText.Text = GameString.GetString("TipsTitle");
		
		// Range with int bounds excludes the upper one, so rand is 0 to 6 and the key is Tips0
		// through Tips6.
		int rand = UnityEngine.Random.Range(0,7);
        TipsText.Text = GameString.GetString("Tips"+rand);
		
        OKButtonText.Text = GameString.GetString(OK_BUTTON);
    }

    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        bool returnValue = false;
		
		// Plays SELECT, closes this popup and opens ContinueWindow; the method returns false for
		// every button.
		if ( iButton.name == OK_BUTTON || iButton.name == CLOSE_BUTTON ) {
			SoundPool.PlaySE( "SELECT" );
			GUIManager.CloseSecondaryPopUpMenu("Tips",null,true);
			GUIManager.OpenMenu("ContinueWindow", null, true,false, true );
		}
		
		return returnValue;
    }

    private void OnUpgrade(Menu iMenu)
    {
    }

    protected override void Update()
    {
		base.Update();
		
		if( Time.time - mGcTimer > 2 ){
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}
	
		if ( !IsControl() ) {
			return;
		}
    }
	
	public bool IsHavingSubMenu() {
		return false;
	}

	protected override void OnClose( Menu iMenu )
	{
		if ( mSubMenu == iMenu ) {
			mSubMenu = null;
		}
		
		base.OnClose( iMenu );
	}
}
