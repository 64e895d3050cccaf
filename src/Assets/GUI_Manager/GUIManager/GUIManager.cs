/*
 * Keeps a static table of the Menu children, keyed by GameObject name, and offers static calls
 * that open or close a menu by name with a chosen pair of animation clip names. Initialize builds
 * the table. Start scales the root to the screen's aspect ratio and closes and deactivates every
 * menu. Update repeats the scaling while the game is paused. The static calls need Initialize to
 * have run first, because sMenuMap is null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIManager : EL_Singleton<GUIManager>
{
    // Constant
    const string MENU_OPEN_NORMAL  = "Menu_Open_Side";
    /// <summary>
    /// These clip names are handed to Menu. The constants ending in _V serve the vertical
    /// overloads, and the rest serve the side animations.
    /// </summary>
    const string MENU_OPEN_REVERSE = "Menu_Open_Reverse_Side";
    const string MENU_CLOSE_NORMAL  = "Menu_Close_Side";
    const string MENU_CLOSE_REVERSE = "Menu_Close_Reverse_Side";
    
    const string MENU_OPEN_NORMAL_V  = "Menu_Open";
    const string MENU_OPEN_REVERSE_V = "Menu_Open_Reverse";
    const string MENU_CLOSE_NORMAL_V  = "Menu_Close";
    const string MENU_CLOSE_REVERSE_V = "Menu_Close_Reverse";

    const string MENU_WEAPONSUB_OPEN  = "WeaponSubMenu_Open";
    const string MENU_WEAPONSUB_CLOSE = "WeaponSubMenu_Close";

    const string MENU_DROPPEDLIST_OPEN  = "DroppedPartsListMenu_Open";
    const string MENU_DROPPEDLIST_CLOSE = "DroppedPartsListMenu_Close";

    // Serialize
    public Vector2 BasedResolution;
    
    public GameObject MainGroup;
    
    public SpriteText Main_StageLabel;
    public SpriteText Main_StageValue;
    public SpriteText Main_ScoreLabel;
    
    public GameObject PauseResumeButton;
    
    // Other
    public Material UILocalizedMaterial;

    /// <summary>
    /// Filled once in Initialize. Dictionary.Add throws if two child menus share a name.
    /// </summary>
    static Dictionary<string, Menu> sMenuMap;
    
    public static Menu GetMenu(string iMenuName)
    {
        // An unknown name gives null rather than throwing.
        if (sMenuMap.ContainsKey(iMenuName))
        {
            return sMenuMap[iMenuName];
        }

        return null;
    }

	public static void HidePauseMenu()
	{
        // Closing goes through the resume button's simulated press, so nothing happens unless that
        // button is active.
        if (EL_Singleton<GUIManager>.GetInstance().PauseResumeButton.active)
        {
            EL_Singleton<GUIManager>.GetInstance().PauseResumeButton.GetComponent<EZGUI_Button>().PressSimulate();
        }
	}

    static int mScore = 0;
    public static bool OpenMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation, bool iIsReverse)
    {
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }

        Menu m = sMenuMap[iMenuName];
        
        // A menu that is already open is left alone, and false tells the caller nothing was
        // started.
        if (m.IsOpen())
        {
            return false;
        }
        
        // Setting both clips keeps the close clip matched to the direction picked here.
        m.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE : MENU_OPEN_NORMAL);
        m.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE : MENU_CLOSE_NORMAL);
        
        m.Open(iResumeObject, iIsAnimation);
        
        return true;
    }

    public static bool OpenMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation, bool iIsReverse, bool iIsVertical)
    {
        // Non-vertical requests fall through to the side overload, so the two overloads differ
        // only in clip names.
        if (!iIsVertical)
        {
            return OpenMenu(iMenuName, iResumeObject, iIsAnimation, iIsReverse);
        }
        
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }

        Menu m = sMenuMap[iMenuName];
        
        if (m.IsOpen())
        {
            return false;
        }
        
        m.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE_V : MENU_OPEN_NORMAL_V);
        m.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE_V : MENU_CLOSE_NORMAL_V);
        
        m.Open(iResumeObject, iIsAnimation);
        
        return true;
    }
    
    public static bool OpenWeaponSubMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation)
    {
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }

        Menu m = sMenuMap[iMenuName];
        
        if (m.IsOpen())
        {
            return false;
        }
        
        // Weapon sub menus use one fixed clip pair, with no reverse or vertical choice.
        m.SetAnimation_Open(MENU_WEAPONSUB_OPEN);
        m.SetAnimation_Close(MENU_WEAPONSUB_CLOSE);

        m.Open(iResumeObject, iIsAnimation);
        
        return true;
    }
    
    public static bool CloseWeaponSubMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation)
    {
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }
        
        Menu m = sMenuMap[iMenuName];
        
        // Closing is gated by IsControl rather than IsOpen. A menu that fails that check stays as
        // it is, and false comes back.
        if (!m.IsControl())
        {
            return false;
        }
        
        m.SetAnimation_Open(MENU_WEAPONSUB_OPEN);
        m.SetAnimation_Close(MENU_WEAPONSUB_CLOSE);
        
        m.Close(iResumeObject, iIsAnimation);
        
        return true;
    }
    
    public static bool OpenSecondaryPopUpMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation)
    {
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }
        
        Menu m = sMenuMap[iMenuName];
        
        if (m.IsOpen())
        {
            return false;
        }
        
        m.SetAnimation_Open(MENU_DROPPEDLIST_OPEN);
        m.SetAnimation_Close(MENU_DROPPEDLIST_CLOSE);
        
        m.Open(iResumeObject, iIsAnimation);
        
        return true;
    }
    
    public static bool CloseSecondaryPopUpMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation)
    {
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }
        
        Menu m = sMenuMap[iMenuName];
        
        if (!m.IsControl())
        {
            return false;
        }
        
        m.SetAnimation_Open(MENU_DROPPEDLIST_OPEN);
        m.SetAnimation_Close(MENU_DROPPEDLIST_CLOSE);
        
        m.Close(iResumeObject, iIsAnimation);
        
        return true;
    }

    public static bool CloseMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation, bool iIsReverse)
    {
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }

        Menu m = sMenuMap[iMenuName];
        
        if (!m.IsControl())
        {
            return false;
        }
        
        m.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE : MENU_OPEN_NORMAL);
        m.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE : MENU_CLOSE_NORMAL);

        m.Close(iResumeObject, iIsAnimation);
        
        return true;
    }
    
    public static bool CloseMenu(string iMenuName, GameObject iResumeObject, bool iIsAnimation, bool iIsReverse, bool iIsVertical)
    {
        if (!iIsVertical)
        {
            return CloseMenu(iMenuName, iResumeObject, iIsAnimation, iIsReverse);
        }
        
        if (!sMenuMap.ContainsKey(iMenuName))
        {
            return false;
        }

        Menu m = sMenuMap[iMenuName];
        
        if (!m.IsControl())
        {
            return false;
        }
        
        m.SetAnimation_Open(iIsReverse ? MENU_OPEN_REVERSE_V : MENU_OPEN_NORMAL_V);
        m.SetAnimation_Close(iIsReverse ? MENU_CLOSE_REVERSE_V : MENU_CLOSE_NORMAL_V);

        m.Close(iResumeObject, iIsAnimation);
        
        return true;
    }
    
    // MainGroup GUI
    public static void SetMainGroup(bool iIsActive)
    {
        EL_Singleton<GUIManager>.GetInstance().MainGroup.SetActiveRecursively(iIsActive);
    }
    
    void OnButtonPressed(EZGUI_Button iButton)
    {
    }

    protected virtual void OnClosed(Menu iMenu)
    {
        // Closing the menu named Pause resumes the game.
        if (iMenu.name == "Pause")
        {
            GameManager.Pause(false);
        }
    }

    void ResolutionAdjustment()
    {
        Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
        
        // Only x is scaled, by the screen aspect over the base aspect. A 1920x1080 screen against
        // a 960x640 base gives 1.778 / 1.5 ≈ 1.185.
        scale.x = ((float)Screen.width / (float)Screen.height) / (BasedResolution.x / BasedResolution.y);
        
        transform.localScale = scale;
        
        // Children can react to the new x scale. DontRequireReceiver lets objects without the
        // handler ignore the message.
        gameObject.BroadcastMessage("OnResolutionAdjustment", scale.x, SendMessageOptions.DontRequireReceiver);
    }
    
    // Singleton Function
    protected override void Initialize()
    {
        sMenuMap = new Dictionary<string, Menu>();
        sStage   = -1;
        
        // Only active menus below this object are picked up, since GetComponentsInChildren skips
        // inactive ones by default.
        foreach (Menu menu in GetComponentsInChildren<Menu>())
        {
            sMenuMap.Add(menu.name, menu);
        }
    }
    
    void Start()
    {
        ResolutionAdjustment();
	    
        foreach (Menu menu in sMenuMap.Values)
        {
            // Every menu starts closed, without animation, and inactive, so nothing shows until an
            // open call.
            menu.Close(false);
        
            menu.gameObject.SetActiveRecursively(false);
        }
    }
    
    void Update()
    {
        // The aspect ratio is re-applied only while the game is paused.
        if (GameManager.IsPause())
        {
            ResolutionAdjustment();
        }
    }
    
    void LateUpdate()
    {
        UpdateScore();
    }

    static int sStage = -1;
    
    public void UpdateScore()
    {
    }
}
