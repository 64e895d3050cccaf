/*
 * Result screen shown when a stage is cleared: it pauses the game, shows one to three stars and
 * saves that count, and lays out the parts obtained in a centered row. It also offers buttons for
 * posting a stage summary to Facebook or Twitter. Open runs base opening, localized strings,
 * pause, init and the dark backdrop in that order. init builds droppedPartsList from the optional
 * stage special part first and then each dropped part id, marks every part newly opened, and
 * places them. Close tears down any sub-menu, the backdrop and the part objects under partsParent.
 * Tapping the screen or back returns to the main menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
                    
public class Menu_StageClearMenu : Menu
{
    public const string SCREENTAPBUTTON = "ScreenTapButton";
    public const string FACEBOOK_BUTTON = "FacebookButton";
    public const string TWITTER_BUTTON = "TwitterButton";
    public const string BACK_BUTTON = "BackButton";
    private const float BLACKBG_WINDOW_ZPOS = -150f;
    private const float IPHONE_SCALE_ADJUST = 0.8f;
    protected static float HORIZONTAL_MARGIN = 10f;

    protected List<GameObject> droppedPartsList;
    public GameObject starObject1;
    public GameObject starObject2;
    public GameObject starObject3;
    public Transform partsParent;
    public GameObject enemyPartsImagePrefab;
    public SpriteText noneText;
    protected string noneString;
    public GameObject FBTWBlackScreen;
    public GameObject fbBackGround;
    public GameObject FBButton;
    public GameObject TWButton;
    public SpriteText FBButtonText;
    public SpriteText TWButtonText;
    private float mGcTimer;
    private Menu mSubMenu;
        
    // Methods
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);
        this.mSubMenu = null;
        this.AssignLocalizedStrings();
        // The game is paused while this screen is open; this class does not unpause it here.
        EL_Singleton<GameSystem>.GetInstance().SetPause(true);
        this.init();
        this.displayBlackBg(BLACKBG_WINDOW_ZPOS);
        // The "GET" sound plays only when something was obtained, since noneText is active only
        // when the list is empty, and never for the dropped-item list subclass.
        if ((!(this is Menu_DroppedItemListMenu) && !this.noneText.gameObject.active))
        {
            SoundPool.PlaySE("GET");
        }
        if (this.TWButton != null)
        {
            // The Twitter button is hidden whenever it exists, so only the Facebook button is
            // shown.
            this.TWButton.SetActiveRecursively(false);
        }
    }

    protected virtual void init()
    {
        // The list is created before displaySpecialParts because that method appends to it, which
        // also puts the special part first in the row.
        this.displayStars();
        this.droppedPartsList = new List<GameObject>();
        List<string> droppedPartsIdList = EL_Singleton<GameData>.GetInstance().droppedPartsIdList;
        this.displaySpecialParts();
        // The "none" text is shown only when there are no dropped ids and no special part was
        // added.
        if ((droppedPartsIdList.Count == 0) && (this.droppedPartsList.Count == 0))
        {
            this.noneText.gameObject.SetActiveRecursively(true);
            this.noneText.Text = this.noneString;
        }
        else
        {
            this.noneText.gameObject.SetActiveRecursively(false);
            if (droppedPartsIdList.Count != 0)
            {
                foreach (string str in droppedPartsIdList)
                {
                    // Each id is resolved to its parts data and recorded as newly opened before an
                    // icon object is built for it and parented under partsParent.
                    AbstractPartsData data = BattleLogic.detectPartsDataFromPartsId(str);
                    BattleLogic.savePartsStatus2NewlyOpened(data);
                    GameObject item = UnityEngine.Object.Instantiate(this.enemyPartsImagePrefab) as GameObject;
                    item.GetComponent<BattleEnemyParts>().setPartsData(data, false);
                    item.GetComponent<BattleEnemyParts>().displayParts(data);
                    item.transform.parent = this.partsParent;
                    this.droppedPartsList.Add(item);
                }
            }
            // Also runs when only the special part exists, so a single item is still positioned.
            this.placeDroppedPartsInOrder();
        }
    }

    protected virtual void displaySpecialParts()
    {
        // A null, empty or "0" specialparts value means the stage has no special part.
        if (((GameData.currentStageData.specialparts != null) && (GameData.currentStageData.specialparts != string.Empty)) && (GameData.currentStageData.specialparts != "0"))
        {
            AbstractPartsData data = BattleLogic.detectPartsDataFromPartsId(GameData.currentStageData.specialparts);
            // Before the tutorial is finished, the special part is always shown. Afterwards it is
            // shown only while its collect status is 0. Both paths build the same icon and swap
            // its texture to the icon path made of the part type's texture directory plus the icon
            // name.
            if (GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                GameObject item = UnityEngine.Object.Instantiate(this.enemyPartsImagePrefab) as GameObject;
                BattleEnemyParts component = item.GetComponent<BattleEnemyParts>();
                component.setPartsData(data, true);
                component.displayParts(data);
                component.transform.parent = this.partsParent;
                this.droppedPartsList.Add(item);
                BattleLogic.savePartsStatus2NewlyOpened(data);
                string iName = AbstractPartsData.getTextureDirectory(data.getPartsType()) + data.getPartsIconName();
                Util.changeTexture(component.imageUIButtonObject, iName);
            }
            else if (data.getCollectStatus() == 0)
            {
                GameObject item = UnityEngine.Object.Instantiate(this.enemyPartsImagePrefab) as GameObject;
                BattleEnemyParts part = item.GetComponent<BattleEnemyParts>();
                part.setPartsData(data, true);
                part.displayParts(data);
                part.transform.parent = this.partsParent;
                this.droppedPartsList.Add(item);
                BattleLogic.savePartsStatus2NewlyOpened(data);
                string iName = AbstractPartsData.getTextureDirectory(data.getPartsType()) + data.getPartsIconName();
                Util.changeTexture(part.imageUIButtonObject, iName);
            }
        }
    }

    /// <summary>
    /// Centers the row around x = 0 using the first part's width for the start offset and each
    /// part's own width for the step. For example, 3 parts of width 40 with the 10 margin give
    /// startX = -(50*2)/2 = -50 and positions -50, 0, 50. With zero parts, the loop does not run.
    /// </summary>
    protected void placeDroppedPartsInOrder()
    {
        int count = this.droppedPartsList.Count;
        float width = 0f;
        if (count > 0)
        {
            width = this.droppedPartsList[0].GetComponent<BattleEnemyParts>().getWidth();
        }
        float startX = -((width + HORIZONTAL_MARGIN) * (count - 1)) / 2f;
        for (int i = 0; i < count; i++)
        {
            GameObject partsObject = this.droppedPartsList[i];
            width = partsObject.GetComponent<BattleEnemyParts>().getWidth();
            float x = startX + ((width + HORIZONTAL_MARGIN) * i);
            // A z of -10 places the icons in front of their parent.
            partsObject.transform.localPosition = new Vector3(x, 0, -10);
        }
    }

    protected void displayStars()
    {
        // Skipped when no star object is assigned. Otherwise 3 stars turn on all three objects, 2
        // turn on the first two, and any other value shows only the first. The count is stored on
        // the current stage data and saved.
        if (!((((this.starObject1 == null) && (this.starObject2 == null)) && (this.starObject3 == null))))
        {
            int star = StageStarLogic.getInstance().getStar();
            if (star == 3)
            {
                this.starObject1.active = true;
                this.starObject2.active = true;
                this.starObject3.active = true;
            }
            else if (star == 2)
            {
                this.starObject1.active = true;
                this.starObject2.active = true;
                this.starObject3.active = false;
            }
            else
            {
                this.starObject1.active = true;
                this.starObject2.active = false;
                this.starObject3.active = false;
            }
            GameData.currentStageData.setStarNum(star);
            EL_Singleton<GameData>.GetInstance().saveStageStatus(GameData.currentStageData);
        }
    }
        
    private void destroyItems(Transform transform)
    {
        // Only children that carry BattleEnemyParts are collected and destroyed; other children of
        // the given transform are left in place.
        List<GameObject> childList = new List<GameObject>();
        foreach (Transform child in transform)
        {
            if (child.GetComponent<BattleEnemyParts>() != null)
            {
                childList.Add(child.gameObject);
            }
        }
        childList.ForEach(delegate (GameObject child) {
            UnityEngine.Object.Destroy(child);
        });
    }

    public override void Close(bool iIsAnimation)
    {
        // The sub-menu is closed before the base close. The backdrop and part icons are removed
        // afterwards so the next Open starts from an empty row.
        if (this.mSubMenu != null)
        {
            this.mSubMenu.Close(true);
            this.mSubMenu = null;
        }
        base.Close(iIsAnimation);
        this.destroyBlackBg();
        this.destroyItems(this.partsParent);
    }

    protected virtual void AssignLocalizedStrings()
    {
        this.noneString = GameString.GetString("NoDropItems");
        // Both share buttons use the same localized label; either text may be unassigned.
        if (this.FBButtonText != null)
        {
            this.FBButtonText.Text = GameString.GetString("FBTWText");
        }
        if (this.TWButtonText != null)
        {
            this.TWButtonText.Text = GameString.GetString("FBTWText");
        }
    }

    protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
    {
        // Every path returns false. A screen tap or the back button closes this menu, plays the
        // select sound and menu music, and opens "MainMenu" the same way whether or not the
        // tutorial is finished.
        bool result = false;
        if ((iButton.name == SCREENTAPBUTTON) || (iButton.name == BACK_BUTTON))
        {
            this.Close(true);
            SoundPool.PlaySE("SELECT");
            SoundPool.PlayBGM("MENU");
            if (GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                GUIManager.OpenMenu("MainMenu", null, true, false);
            }
            else
            {
                GUIManager.OpenMenu("MainMenu", null, true, false);
            }
            return result;
        }
        if (iButton.name == FACEBOOK_BUTTON)
        {
            this.postFacebookText();
            return result;
        }
        if (iButton.name == TWITTER_BUTTON)
        {
            this.postTwitterText();
        }
        return result;
    }

    private void postFacebookText()
    {
        string text = this.getFacebookTwitterText();
        // Posting happens only when Property.release is set. A dark overlay named
        // "fbtwblackbackground" is parented under fbBackGround at z -260, and the screen is
        // switched to portrait before the post is handed to SocialManager with the title, text and
        // enemy head part id.
        if (Property.release)
        {
            GameObject blackScreen = UnityEngine.Object.Instantiate(this.FBTWBlackScreen) as GameObject;
            blackScreen.transform.position = new Vector3(0f, 0f, -260f);
            blackScreen.name = "fbtwblackbackground";
            blackScreen.transform.parent = this.fbBackGround.transform;
            Screen.orientation = ScreenOrientation.Portrait;
            SocialManager.PostFeedFaceBook(GameString.GetString("GameTitle"), text, GameData.currentEnemyData.headparts_id);
        }
    }

    private void postTwitterText()
    {
        string text = this.getFacebookTwitterText();
        // Same overlay and portrait switch as the Facebook path, but only the summary text is
        // posted.
        if (Property.release)
        {
            GameObject blackScreen = UnityEngine.Object.Instantiate(this.FBTWBlackScreen) as GameObject;
            blackScreen.transform.position = new Vector3(0f, 0f, -260f);
            blackScreen.name = "fbtwblackbackground";
            blackScreen.transform.parent = this.fbBackGround.transform;
            Screen.orientation = ScreenOrientation.Portrait;
            SocialManager.PostFeedTwitter(text);
        }
    }

    private string getFacebookTwitterText()
    {
        string format = GameString.GetString("FacebookTwitterText");
        // The stage's list position is zero-based, so adding 1 gives the displayed number;
        // position 0 shows as stage 1.
        int stageNumber = EL_Singleton<StageDataList>.GetInstance().getStagePos(GameData.currentStageData.stage_id) + 1;
        string name = EL_Singleton<EnemyDataList>.GetInstance().getEnemyDataById(GameData.currentStageData.getBossId()).getName();
        int starNum = GameData.currentStageData.getStarNum();
        // The star count is shown out of three, for example "2/3".
        string starText = starNum + "/3";
        string weaponName = EL_Singleton<WeaponDataList>.GetInstance().getParts(GameData.currentPlayerData.weaponparts_id).getName();
        // The localized format receives stage number, boss name, star text and weapon name as
        // arguments {0} to {3}.
        string text = string.Format(format, stageNumber, name, starText, weaponName);
        Debug.Log(text);
        return text;
    }

    private void OnUpgrade(Menu iMenu)
    {
    }

    protected override void Update()
    {
        base.Update();
        // Runs a generation-0 collection once more than two seconds of Time.time have passed since
        // the last one. Because mGcTimer starts at 0, the first collection happens two seconds
        // into the game's run time.
        if ((Time.time - this.mGcTimer) > 2f)
        {
            GC.Collect(0);
            this.mGcTimer = Time.time;
        }
        if (!this.IsControl())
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
        // Clears the sub-menu reference when that sub-menu closes, then lets the base class handle
        // the rest.
        if (this.mSubMenu == iMenu)
        {
            this.mSubMenu = null;
        }
        base.OnClose(iMenu);
    }
}
