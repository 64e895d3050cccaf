/*
 * Sub-menu whose only action is the back button, which closes it and reopens the main menu through
 * GUIManager; Open and Close reset or close any tracked sub-menu.
 */
using UnityEngine;

public class Menu_CustomMainMenu : Menu
{
	public const string	BACK_BUTTON = "BackButton";
	
	private	float	mGcTimer	=	0.0f;
	private Menu	mSubMenu	=	null;
	
	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		base.Open(iResumeObject, iIsAnimation);
		mSubMenu = null;
		AssignLocalizedStrings();
	}
	
	public override void Close(bool iIsAnimation)
	{
		// Any sub-menu is closed before the base close, so it does not stay open after this menu.
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		base.Close(iIsAnimation);
	}
	
	private void AssignLocalizedStrings()
	{
	}
	
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		bool lReturn	=	false;
		
		if (iButton.name == BACK_BUTTON)
		{
			Close(true);
			GUIManager.OpenMenu("MainMenu",null,true,true);
		}
		
		return lReturn;
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
	
	protected override void Update()
	{
		base.Update();
		
		// Runs a generation-0 collection at most once per 2 seconds: with mGcTimer at 3.0, a frame
		// at Time.time 5.1 gives 2.1 > 2 and collects.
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
