 /*
  * Runs the title-screen menu. Open clears any submenu reference and removes tutorial objects once
  * the tutorial is finished. It also sets the localized labels and starts the CLEAR BGM unless
  * that track is already current. The Start, Option and Help buttons close this menu, open their
  * target menu, play SELECT and switch to the MENU BGM. The More Games button opens the developer
  * site without leaving the menu. Update forces a generation-0 garbage collection about every two
  * seconds.
  */
 using UnityEngine;
 using System;
 using System.Text;
 
 public class Menu_StartMenu : Menu
 {
     //ボタンの名前
     public const string START_BUTTON = "StartButton";
     public const string OPTION_BUTTON = "OptionButton";
     public const string HELP_BUTTON = "HelpButton";
     public const string MOREGAMES_BUTTON = "MoreGamesButton";
     
     public GameObject moreGamesButtonObject;
     
     private float mGcTimer;
     private Menu mSubMenu;
     
     public SpriteText startButtonText;
     public SpriteText helpButtonText;
     public SpriteText optionButtonText;
     public SpriteText moreGamesButtonText;
     
     public override void Open(GameObject iResumeObject, bool iIsAnimation)
     {
         base.Open(iResumeObject, iIsAnimation);
         mSubMenu = null;
         
         getNewInfo();

         if(GameData.GetTutorialStatus()==GameData.TUTORIAL_FINISH){
             EL_Singleton<UITutorial>.GetInstance().destroyAllObject();
         }
         AssignLocalizedStrings();
         
         // Checking the current id first keeps the track from restarting when it is already
         // playing.
         if(SoundPool.GetCurrentBGMID()!="CLEAR"){
             SoundPool.PlayBGM("CLEAR");
         }
     }
     
     public override void Close(bool iIsAnimation)
     {
         // Any open submenu is closed with animation before this menu closes.
         if (mSubMenu != null)
         {
             mSubMenu.Close(true);
             mSubMenu = null;
         }
         base.Close(iIsAnimation);
         
     }
     
     private void AssignLocalizedStrings(){
         startButtonText.Text = GameString.GetString("StartTitle");
         helpButtonText.Text = GameString.GetString("Help");
         optionButtonText.Text = GameString.GetString("Option");
     }
     
     /// <summary>
     /// lIsHandled is never changed, so this returns false for every button.
     /// </summary>
     protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
     {
         bool lIsHandled = false;
         if (iButton.name == START_BUTTON)
         {
             // Only the Start path loads the daily present status, before the main menu opens.
             GameData.LoadDailyPresentStatus();
             GUIManager.CloseMenu("StartMenu", null, true, true);
             GUIManager.OpenMenu("MainMenu", null, true, false);
             SoundPool.PlaySE("SELECT");
             SoundPool.PlayBGM("MENU");
         }else if (iButton.name == OPTION_BUTTON)
         {
             GUIManager.CloseMenu("StartMenu", null, true, true);
             GUIManager.OpenMenu("OptionMenu", null, true, false);
             SoundPool.PlaySE("SELECT");
             SoundPool.PlayBGM("MENU");
         }else if (iButton.name == HELP_BUTTON)
         {
             GUIManager.CloseMenu("StartMenu", null, true, true);
             GUIManager.OpenMenu("HelpMenu", null, true, false);
             SoundPool.PlaySE("SELECT");
             SoundPool.PlayBGM("MENU");
         }else if (iButton.name == MOREGAMES_BUTTON){
             // This path neither closes the menu nor changes the BGM.
             Native.goDeveloperSite();
             SoundPool.PlaySE("SELECT");
         }
         return lIsHandled;
     }
     
     void getNewInfo(){
         
     }
     
     //広告除去されているかの確認
     void checkAdRemoved(){
         bool isAdsRemoved = GameData.IsAdsRemoved();
     }
     
     private void OnUpgrade(Menu iMenu)
     {
     }
     
     protected override void Update()
     {
         
         base.Update();
 
         // mGcTimer starts at 0, so the first collection happens once Time.time passes 2 seconds
         // and then roughly every 2 seconds after that.
         if (Time.time - mGcTimer > 2.0f)
         {
             System.GC.Collect(0);
             mGcTimer = Time.time;
         }
 
         if (!IsControl())
             return;
         
         
     }
     
     public bool IsHavingSubMenu()
     {
         return false;
     }
     
     protected override void OnClose(Menu iMenu)
     {
         // Drops the submenu reference when that submenu reports it has closed.
         if (mSubMenu == iMenu)
             mSubMenu = null;
         
         base.OnClose(iMenu);
     }
 
 }
