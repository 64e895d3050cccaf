 /*
  * A menu whose back button swaps it for the main menu through GUIManager, and whose Update forces
  * a generation-0 garbage collection about every two seconds. A sub-menu reference, if set, is
  * closed along with this menu and dropped when OnClose reports that sub-menu closed.
  */
 using UnityEngine;
 using System;
 
 public class Menu_WorldMenu : Menu
 {
     //ボタンの名前
     public const string BACK_BUTTON = "BackButton";
     
     private float mGcTimer;
     private Menu mSubMenu;
     
     public override void Open(GameObject iResumeObject, bool iIsAnimation)
     {
         base.Open(iResumeObject, iIsAnimation);
         mSubMenu = null;
         AssignLocalizedStrings();
     }
     
     public override void Close(bool iIsAnimation)
     {
         // The sub-menu is closed before base.Close so it does not stay open after this menu.
         if (mSubMenu != null)
         {
             mSubMenu.Close(true);
             mSubMenu = null;
         }
         base.Close(iIsAnimation);
         
     }
     
     private void AssignLocalizedStrings(){
     }
     
     protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
     {
         bool lIsHandled = false;
         if (iButton.name == BACK_BUTTON)
         {
             GUIManager.CloseMenu("WorldMenu", null, true, false);
             GUIManager.OpenMenu("MainMenu", null, true, true);
         }
         return lIsHandled;
     }
     
     private void OnUpgrade(Menu iMenu)
     {
     }
     
     protected override void Update()
     {
         
         base.Update();
 
         // mGcTimer starts at 0, so the first collection runs once Time.time passes 2 seconds;
         // after a collection at 10.0 s, the next comes on the first frame after 12.0 s.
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
         // Only the tracked sub-menu clears the reference; any other menu goes straight to the
         // base handler.
         if (mSubMenu == iMenu)
             mSubMenu = null;
         
         base.OnClose(iMenu);
     }
 
 }
