/*
 * Base window for EZGUI menus, adding a single child-menu slot, an enabled flag, back-key closing
 * and an optional full-screen dark backdrop to EL_Window. A menu opened through BootChild becomes
 * mChild. Closing the parent closes that child first and re-enables the parent, and OnClosed does
 * the same when the child closes by itself. IsControl requires both the enabled flag and the base
 * window's own check, and button presses are routed to OnMenuButtonPressed only when it holds.
 * With DisableOnClose, the whole object hierarchy is switched off once closing finishes and
 * switched back on when opened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
                    
[RequireComponent(typeof(EZGUI_Controller))]
public class Menu : EL_Window
{
    public bool DisableOnClose;
    public GameObject blackBgWindowPrefab;
    protected GameObject blackBgWindowObject;
    private bool isDisplayingAlert;

    private bool mIsEnabled;
    private Menu mChild;
    public bool CloseOnPressBack = true;

    // Methods
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        // FinishClose may have deactivated the hierarchy, so it is reactivated before the base
        // class runs its open logic on it.
        if (this.DisableOnClose)
        {
            base.gameObject.SetActiveRecursively(true);
        }
        base.Open(iResumeObject, iIsAnimation);
        // Stays true from Open until Close and is read through getIsDisplayingAlert.
        this.isDisplayingAlert = true;
        GC.Collect();
    }

    public override void Close(bool iIsAnimation)
    {
        // The child is closed and dropped first so that no sub-menu outlives its parent. This menu
        // is re-enabled in case it was switched off while the child was active.
        if (this.mChild != null)
        {
            this.mChild.Close(iIsAnimation);
            this.mChild = null;
            this.SetEnabled(true);
        }
        base.Close(iIsAnimation);
        this.isDisplayingAlert = false;
        GC.Collect();
    }

    protected override void Update()
    {
        // The Escape key, which is also the Android back button in Unity, closes the menu with
        // animation unless CloseOnPressBack is cleared.
        if (Input.GetKeyDown(KeyCode.Escape) && CloseOnPressBack)
        {
            this.Close(true);
        }
        base.Update();
    }

    public override bool IsControl()
    {
        // Both conditions must hold, so a menu disabled through SetEnabled ignores input even when
        // the base window would accept it.
        return (this.mIsEnabled && base.IsControl());
    }

    public void SetEnabled(bool iIsEnabled)
    {
        this.mIsEnabled = iIsEnabled;
    }

    public bool IsEnabled()
    {
        return this.mIsEnabled;
    }

    public void BootChild(Menu iMenu, bool iIsAnimation)
    {
        // Only one child is kept; an existing child is closed before being replaced by iMenu,
        // which is opened with this menu's object as its resume target.
        if (this.mChild != null)
        {
            this.mChild.Close(null, iIsAnimation);
        }
        this.mChild = iMenu;
        this.mChild.Open(base.gameObject, iIsAnimation);
    }

    protected override void FinishClose()
    {
        if (this.DisableOnClose)
        {
            base.gameObject.SetActiveRecursively(false);
        }
    }

    protected virtual bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        // Looks the button name up in the shared action table; action 0 closes this menu and
        // reports the press as handled. Unknown names, a null name and other actions return false,
        // leaving handling to overrides.
        bool result = false;
        string name = iButton.name;
        int action;
        if ((name != null) && _menuButtonPressedActions.TryGetValue(name, out action))
        {
            switch (action)
            {
                case 0:
                    this.Close(true);
                    result = true;
                    break;

                default:
                    break;
            }
        }
        return result;
    }

    protected virtual void OnOpen(Menu iMenu)
    {
    }

    protected virtual void OnOpened(Menu iMenu)
    {
    }

    protected virtual void OnClose(Menu iMenu)
    {
    }

    protected virtual void OnClosed(Menu iMenu)
    {
        // Only a close of the current child clears the slot and re-enables this menu; closes of
        // other menus are ignored here.
        if (this.mChild == iMenu)
        {
            this.mChild = null;
            this.SetEnabled(true);
        }
    }

    /// <summary>
    /// Returns the text after iPrefix when iString starts with it and is strictly longer. For
    /// example, "Stage_12" with prefix "Stage_" gives "12", while "Stage_" itself or "Item_3" gives
    /// null.
    /// </summary>
    protected static string GetValueFromPrefix(string iString, string iPrefix)
    {
        if (((iString.Length > iPrefix.Length) && (iString.Substring(0, iPrefix.Length) == iPrefix)))
        {
            return iString.Substring(iPrefix.Length);
        }
        return null;
    }

    protected override void Awake()
    {
        base.Awake();
        // Menus start enabled with no child.
        this.mIsEnabled = true;
        this.mChild = null;
    }

    private void OnButtonPressed(EZGUI_Button iButton)
    {
        if (this.IsControl())
        {
            this.OnMenuButtonPressed(iButton);
        }
    }

    public void displayBlackBg(float zpos)
    {
        // The backdrop is instantiated once and reused. Each call only moves it to the given depth
        // and resizes it to 1.5 times the screen so it covers the view.
        if (this.blackBgWindowObject == null)
        {
            this.blackBgWindowObject = UnityEngine.Object.Instantiate(this.blackBgWindowPrefab) as GameObject;
        }
        this.blackBgWindowObject.transform.position = new Vector3(0f, 0f, zpos);
        this.blackBgWindowObject.GetComponent<UIButton>().SetSize(Screen.width * 1.5f, Screen.height * 1.5f);
    }

    public void destroyBlackBg()
    {
        if (this.blackBgWindowObject != null)
        {
            UnityEngine.Object.Destroy(this.blackBgWindowObject);
        }
    }

    public bool getIsDisplayingAlert()
    {
        return this.isDisplayingAlert;
    }

    /// <summary>
    /// Maps button names to action codes for OnMenuButtonPressed; the one entry sends
    /// ANIMATION_SUFFIX_CLOSE to action 0, which closes the menu.
    /// </summary>
    private static Dictionary<string, int> _menuButtonPressedActions = new Dictionary<string, int>(1) { { ANIMATION_SUFFIX_CLOSE, 0 } };
}
