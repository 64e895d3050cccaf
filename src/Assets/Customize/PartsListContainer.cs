/*
 * Shows the collectible parts or weapons as a paged grid of buttons and opens a detail window when
 * an unlocked button is pressed. init sizes the grid, restores the saved page and builds the first
 * page through PagingUtil. Page changes then run as a chain of two animations: the Next/Back
 * buttons or a horizontal swipe start an "out" animation, and Update, once that finishes, moves
 * the page, rebuilds the buttons, saves the page and plays the matching "in" animation. Grid
 * layout values are static fields, so every instance shares the last values written by init and
 * initItemPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartsListContainer : MonoBehaviour, PagingInterface
{
    public const int DETAILWINDOW_OPEN = 0;
    public const int DETAILWINDOW_CLOSE = 1;
    public const int WEAPONDETAILWINDOW_Z_POSITION = -750;
    public const int HEAD_PARTS = 0;
    public const int BODY_PARTS = 1;
    public const int ARM_PARTS = 2;
    public const int LEG_PARTS = 3;
    public const int WEAPON_PARTS_SWORD = 4;
    public const int WEAPON_PARTS_BIGSWORD = 5;
    public const int WEAPON_PARTS_HAMMER = 6;
    public const int WEAPON_PARTS_CLUB = 7;
    public const int WEAPON_PARTS_TWINSWORD = 8;
    public const int WEAPON_PARTS_GLOBE = 9;

    private const string PAGEITEMCONTAINER = "PageItemContainer";
    private const int ITEM_X_MAX = 4;
    private const float SCALE_MULTIPLIER = 1;
    private const int ITEM_WIDTH = 89;
    private const int ITEM_HEIGHT = 90;
    private const int VERTICAL_SPACING = 5;
    private const int PAGEPOSITION_WIDTH = 11;
    /// <summary>
    /// Steps of the page-change animation chain; Update moves the page forward after LEFTOUT and
    /// back after RIGHTOUT, and returns to NONE after either "in" animation ends.
    /// </summary>
    public const int PAGINGANIMATION_NONE = 0;
    public const int PAGINGANIMATION_LEFTOUT = 1;
    public const int PAGINGANIMATION_LEFTIN = 2;
    public const int PAGINGANIMATION_RIGHTOUT = 3;
    public const int PAGINGANIMATION_RIGHTIN = 4;
    /// <summary>
    /// A swipe must travel more than this many pixels horizontally from the touch-down point before
    /// it turns the page.
    /// </summary>
    private const float TOUCHPAGING_DELTAPOS_THREASHOLD = 60;
    private const float TOUCHPAGING_INITIALVELOCITY_DIVIDE = 10.0f;
    /// <summary>
    /// Swipe state: READY allows one page turn, DOPAGING blocks further turns until the next touch
    /// begins, NONE is set when the touch ends.
    /// </summary>
    private const int PAGING_NONE = 0;
    private const int PAGING_READY = 1;
    private const int PAGING_DOPAGING = 2;
    private const string IPHONE_MODEL = "iPhone";
    private int partsType;
    private int pagingStatus = PAGING_READY;
    /// <summary>
    /// Rows per page, written only by initItemPosition, so it stays 0 until init has run.
    /// </summary>
    private int ITEM_Y_MAX = 0;
    /// <summary>
    /// These are static, so init on any instance overwrites them for all instances.
    /// </summary>
    private static int ITEMNUM_PER_PAGE = 0;
    private static int HORIZONTAL_INDENT = 0;
    private static int HORIZONTAL_SPACE = 4;
    private static int VERTICAL_INDENT = 0;
    private static int VERTICAL_SPACE = 4;

    public GameObject partsDetailWindowPrefab = null;
    public GameObject partsButtonPrefab = null;

    private GameObject parentWindow;

    private PagingUtil pagingUtil;
    /// <summary>
    /// Buttons built for the current page; it is cleared and refilled on every rebuild.
    /// </summary>
    private List<GameObject> currentPartsButtonList;

    /// <summary>
    /// Page indicator objects, one per page, whose "PageButtonOn" child marks the current page.
    /// </summary>
    private GameObject[] pagePositionObjects;
    public GameObject pageButtonPrefab;

    private int pagingAnimationStatus;

    private bool triggerBounceBack;
    private float vec = 0;
    private float deltaVec = 0;
    private static float IPHONE_SCALE_ADJUST = 0.75f;

    public Transform partsButtonContainer;
    public Transform partsBackGroundObject;
    public SpriteText pagingText;
    public GameObject headObject;
    public GameObject bodyObject;
    public GameObject armObject;
    public GameObject legObject;

    public SpriteText customizeTitleText;
    public SpriteText headText;
    public SpriteText bodyText;
    public SpriteText armText;
    public SpriteText legText;

    /// <summary>
    /// Set when a detail window is opened; while it is non-null, swipe paging is ignored.
    /// </summary>
    private GameObject partsDetailDialog = null;
    /// <summary>
    /// Screen position where the current touch began, used to measure swipe distance.
    /// </summary>
    private Vector2 downPos = new Vector2(0,0);

    void Awake()
    {
        currentPartsButtonList = new List<GameObject>();
    }

    // Use this for initialization
	void Start ()
    {
        // The first head part is never left locked: if it is locked at startup, it is marked
        // equipped and the new status is saved.
        HeadPartsData partsbutton = HeadPartsDataList.GetInstance().dataArray[0];
        if( partsbutton.getCollectStatus() == AbstractPartsData.COLLECTSTATUS_LOCKED )
        {
            partsbutton.setCollectStatus(AbstractPartsData.COLLECTSTATUS_EQUIPPED);
            GameData.GetInstance().savePartsStatus(partsbutton);
        }
        return;
    }

    /// <summary>
    /// partsType must be set before any page is built, because setPageObjects, localizeStrings and
    /// saveCurrentlyViewingPage all branch on it.
    /// </summary>
    public void init(int partsType)
    {
        this.partsType = partsType;
        initItemPosition();
        pagingUtil = new PagingUtil();
        // Only WEAPON_PARTS_SWORD selects the weapon list here; every other type pages through the
        // four body-part lists, which share the head list's length.
        if(partsType != PartsListContainer.WEAPON_PARTS_SWORD )
        {
            int itemmax = HeadPartsDataList.GetInstance().dataArray.Length;
            // In parts mode each row shows one index across the four head/body/arm/leg columns, so
            // one page holds ITEM_Y_MAX items; for example, with ads removed that is 4.
            ITEMNUM_PER_PAGE = ITEM_Y_MAX;
            pagingUtil.init(itemmax ,ITEMNUM_PER_PAGE);
            int pageNumberOnSave = GameData.GetViewingPartsListPage();
            Debug.Log("parts list currently viewing page: " + pageNumberOnSave);
            pagingUtil.setCurrentPageNumber(pageNumberOnSave);
            activateCategories(true);
        }
        else
        {
            int weapon_itemmax = WeaponDataList.GetInstance().dataArray.Length;
            // Weapons fill all four columns, so one page holds 4 × ITEM_Y_MAX items, for example
            // 12 when ITEM_Y_MAX is 3.
            ITEMNUM_PER_PAGE = 4 * ITEM_Y_MAX;
            pagingUtil.init(weapon_itemmax ,ITEMNUM_PER_PAGE);
            int pageNumberOnSave = GameData.GetViewingWeaponListPage();
            Debug.Log("weapon list currently viewing page: " + pageNumberOnSave);
            pagingUtil.setCurrentPageNumber(pageNumberOnSave);
            activateCategories(false);
        }
        // The grid is filled only after the saved page has been restored, so the first page shown
        // is the one last viewed.
        pagingUtil.UpdateItems(this);
        pagingText.Text = pagingUtil.getPagingText();
        localizeStrings();
    }

    private void activateCategories(bool activate)
    {
        headObject.SetActiveRecursively(activate);
        bodyObject.SetActiveRecursively(activate);
        armObject.SetActiveRecursively(activate);
        legObject.SetActiveRecursively(activate);
    }

    /// <summary>
    /// Layout depends on whether ads are removed: without the ad area there is room for 4 rows,
    /// otherwise 3, and the top row's offset moves to match.
    /// </summary>
    public void initItemPosition()
    {
        HORIZONTAL_INDENT = 29;
        if(GameData.IsAdsRemoved())
        {
            ITEM_Y_MAX = 4;
            // Worked value: 89 × 4 = 356, halved to 178.0, minus 97.9 gives 80.1, which truncates
            // to 80.
            VERTICAL_INDENT = (int)(ITEM_WIDTH*ITEM_Y_MAX/2.0f - (97.9f));
        }
        else
        {
            ITEM_Y_MAX = 3;
            // Worked value: 89 × 3 = 267, halved to 133.5, minus 59.333333 gives about 74.17,
            // which truncates to 74.
            VERTICAL_INDENT = (int)(ITEM_WIDTH*ITEM_Y_MAX/2.0f - (59.333333f));
        }
    }

    public void localizeStrings()
    {
        headText.Text = GameString.GetString("PartsListHeadCategoryTitle");
        bodyText.Text = GameString.GetString("PartsListBodyCategoryTitle");
        armText.Text = GameString.GetString("PartsListArmCategoryTitle");
        legText.Text = GameString.GetString("PartsListLegCategoryTitle");
        // The title follows the same rule as init: only WEAPON_PARTS_SWORD counts as weapon mode.
        if(partsType != PartsListContainer.WEAPON_PARTS_SWORD )
        {
            customizeTitleText.Text = GameString.GetString("PartsCustomizeTitle");
        }
        else
        {
            customizeTitleText.Text = GameString.GetString("WeaponCustomizeTitle");
        }
    }

    /// <summary>
    /// During the tutorial both buttons do nothing; Back goes to the previous page and Next to the
    /// following one, by way of the animation chain in Update.
    /// </summary>
    public void OnPressPartsBackNextButton(UIButton uiButton)
    {
        if(uiButton.name == "BackButton")
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return;
            }
            SoundPool.PlaySE("SELECT");
            rightOutAnimation();
        }
        else if(uiButton.name == "NextButton")
        {
            if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
            {
                return;
            }
            SoundPool.PlaySE("SELECT");
            leftOutAnimation();

        }
    }

    private void leftOutAnimation()
    {
        partsButtonContainer.GetComponent<Animation>().Play("LeftOut");
        pagingAnimationStatus = PAGINGANIMATION_LEFTOUT;
    }

    private void leftInAnimation()
    {
        partsButtonContainer.GetComponent<Animation>().Play("LeftIn");
        pagingAnimationStatus = PAGINGANIMATION_LEFTIN;
    }

    private void rightOutAnimation()
    {
        partsButtonContainer.GetComponent<Animation>().Play("RightOut");
        pagingAnimationStatus = PAGINGANIMATION_RIGHTOUT;
    }

    private void rightInAnimation()
    {
        partsButtonContainer.GetComponent<Animation>().Play("RightIn");
        pagingAnimationStatus = PAGINGANIMATION_RIGHTIN;
    }

    
	// Update is called once per frame
	void Update ()
    {
        // All paging, whether by touch or by finished animation, is frozen until the tutorial is
        // finished.
        if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
        {
            return;
        }
        checkPagingByTouch();
        // The page changes only once the current animation has stopped; the null check keeps this
        // from running before init has created pagingUtil.
        if(pagingAnimationStatus != PAGINGANIMATION_NONE && !partsButtonContainer.GetComponent<Animation>().isPlaying && pagingUtil != null)
        {
            switch(pagingAnimationStatus)
            {
                // The old page has slid out to the left, so the next page is built while hidden
                // and then slides in from the right.
                case PAGINGANIMATION_LEFTOUT:
                    pagingUtil.changePage(1);
                    pagingUtil.UpdateItems(this);
                    pagingText.Text = pagingUtil.getPagingText();
                    saveCurrentlyViewingPage();
                    rightInAnimation();
                    break;
                // The chain is complete; clearing deltaVec resets the last swipe delta.
                case PAGINGANIMATION_RIGHTIN:
                    pagingAnimationStatus = PAGINGANIMATION_NONE;
                    deltaVec = 0;
                    break;
                // This is the mirror of LEFTOUT: the previous page is built and slides in from the
                // left.
                case PAGINGANIMATION_RIGHTOUT:
                    pagingUtil.changePage(-1);
                    pagingUtil.UpdateItems(this);
                    pagingText.Text = pagingUtil.getPagingText();
                    saveCurrentlyViewingPage();
                    leftInAnimation();
                    break;
                case PAGINGANIMATION_LEFTIN:
                    pagingAnimationStatus = PAGINGANIMATION_NONE;
                    deltaVec = 0;
                    break;
            }
        }
	}

    public void OnPressPartsButton(UIButton uiButton)
    {
        Debug.Log("partslistcontainer OnPressPartsButton");
        // Presses made during a page animation are ignored, so a button that is sliding out cannot
        // open a detail window.
        if(partsButtonContainer.GetComponent<Animation>().isPlaying )
        {
            return;
        }
        PartsButton pb = uiButton.GetComponent<PartsButton>();
        AbstractPartsData partsData = pb.partsButtonParent.getPartsData();
        Debug.Log("partsData: " + partsData.id + ", status: " + partsData.getCollectStatus());
        // Locked parts cannot be opened and give no sound.
        if( partsData.getCollectStatus() == AbstractPartsData.COLLECTSTATUS_LOCKED)
        {
            return;
        }
        SoundPool.PlaySE("SELECT");

        // During the tutorial, presses are refused at the two "back to main" steps, and otherwise
        // only the part with id "Wknife00" is accepted.
        if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH &&
           UITutorial.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BACK2MAIN1)
        {
            return;
        }

        if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH &&
           UITutorial.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BACK2MAIN2)
        {
            return;
        }

        if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH &&
          partsData.id != "Wknife00")
        {
            return;
        }
        // Pressing an opened or new part settles its status (equipped or opened), updates its
        // button and saves it before the detail window reads it.
        checkPartsCollectStatus(partsData, pb);

        // The detail window gets this container, the pressed button and the parent window, so it
        // can act on the list after equipping; these references must be set before
        // updateDifferences.
        partsDetailDialog = Instantiate(partsDetailWindowPrefab) as GameObject;
        PartsDetailWindow pdw = partsDetailDialog.transform.Find("PartsDetailWindow").GetComponent<PartsDetailWindow>();
        animateDetailWindowContainer(partsDetailDialog, DETAILWINDOW_OPEN);
        pdw.setPartsListContainer(gameObject);
        pdw.setPartsButton(uiButton);
        pdw.setParentWindow(parentWindow);

        pdw.updateDifferences();
        UITutorial.GetInstance().goWeaponEquiptTutorial();
    }

    /// <summary>
    /// The status comes from whether the current player has the part equipped, and the result is
    /// saved at once. For example, a "new" part that is not equipped becomes "opened".
    /// </summary>
    private void checkPartsCollectStatus(AbstractPartsData partsData, PartsButton partsButton)
    {
        if( GameData.currentPlayerData.checkForEquipped(partsData) )
        {
            partsData.setCollectStatus(AbstractPartsData.COLLECTSTATUS_EQUIPPED);
            partsButton.partsButtonParent.activateEquippedButton();
        }
        else
        {
            partsData.setCollectStatus(AbstractPartsData.COLLECTSTATUS_OPENED);
            partsButton.partsButtonParent.activateOpenButton();
        }
        GameData.GetInstance().savePartsStatus(partsData);
    }

    /// <summary>
    /// Plays the open animation for DETAILWINDOW_OPEN and the close animation for any other value.
    /// </summary>
    public void animateDetailWindowContainer(GameObject detailWindow, int openOrClose)
    {
        Animation anim = detailWindow.GetComponent<Animation>();
        if( openOrClose == DETAILWINDOW_OPEN )
        {
            anim.Play("DroppedPartsListMenu_Open");
        }
        else
        {
            anim.Play("DroppedPartsListMenu_Close");
        }
    }

    /// <summary>
    /// Requires pagingUtil from init and at least one page, since indicator 0 is turned on at the
    /// end.
    /// </summary>
    public void initPagePositions()
    {
        int pagenum = pagingUtil.getPageCount();
        pagePositionObjects = new GameObject[pagenum];
        // Centres the row of indicators. For example, with 3 pages: start = −16.5 − 11 = −27.5,
        // and posx = −27.5 + i × 22 + 222.5, giving 195, 217 and 239.
        float posxstart = -(pagenum * PAGEPOSITION_WIDTH)/2.0f - PAGEPOSITION_WIDTH;
        for(int i = 0; i< pagenum; i++)
        {
            GameObject go = Instantiate(pageButtonPrefab) as GameObject;
            float posx = posxstart + i * PAGEPOSITION_WIDTH*2 + 222.5f;
            // Places the indicators below the grid; with 4 rows, −5 − 90 × 4 / 2 = −185.
            float posy = -5 - (ITEM_HEIGHT*ITEM_Y_MAX/2.0f);
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(posx, posy,0);
            Transform on = go.transform.Find("PageButtonOn");
            on.gameObject.active = false;
            pagePositionObjects[i] = go;
        }
        pagePositionObjects[0].transform.Find("PageButtonOn").gameObject.active = true;
    }

    /// <summary>
    /// page must be a valid index into pagePositionObjects; every indicator is switched off and
    /// then only that one is switched on.
    /// </summary>
    protected void setPagePosition(int page)
    {
        for(int i = 0; i< pagePositionObjects.Length; i++)
        {
            pagePositionObjects[i].transform.Find("PageButtonOn").gameObject.active = false;
        }
        pagePositionObjects[page].transform.Find("PageButtonOn").gameObject.active = true;
    }

    public void UpdateItems(int itemIndex, int itemNumberPerPage)
    {
    }

    /// <summary>
    /// Clears the tracked list and removes the previous page's buttons before building the new
    /// ones.
    /// </summary>
    public void setPageObjects()
    {
        currentPartsButtonList.Clear();
        destroyItems(partsButtonContainer);
        // Types 0–3 use the parts layout; any other value uses the weapon layout.
        switch(partsType)
        {
            case HEAD_PARTS:
            case BODY_PARTS:
            case ARM_PARTS:
            case LEG_PARTS:
                setPartsObjectsOnPage();
                break;
            default:
                setWeaponObjectsOnPage();
                break;
        }
    }

    /// <summary>
    /// Builds one row per y. All four columns of a row use the same data index, taken from the
    /// head, body, arm and leg lists in turn.
    /// </summary>
    private void setPartsObjectsOnPage()
    {
        int indexIncrement = 0;
        int heightIncrement = 0 ;
        for(int y = 0; y<ITEM_Y_MAX; y++)
        {
            // The row index comes from PagingUtil's mapping of the row offset on the current page.
            int retrieveIndex = pagingUtil.getIndex(indexIncrement);
            for(int x = 0; x<ITEM_X_MAX; x++)
            {
                // Past the end of the head list, every column of the row is skipped, so trailing
                // rows on the last page stay empty.
                if(retrieveIndex >= HeadPartsDataList.GetInstance().dataArray.Length)
                    continue;

                AbstractPartsData partsData = null;
                switch(x)
                {
                    case 0:
                        partsData = HeadPartsDataList.GetInstance().dataArray[retrieveIndex];
                        break;
                    case 1:
                        partsData = BodyPartsDataList.GetInstance().dataArray[retrieveIndex];
                        break;
                    case 2:
                        partsData = ArmPartsDataList.GetInstance().dataArray[retrieveIndex];
                        break;
                    case 3:
                        partsData = LegPartsDataList.GetInstance().dataArray[retrieveIndex];
                        break;
                }
                if(partsData == null)
                    continue;

                GameObject partsButton = getPartsButton(partsData);
                partsButton.transform.localScale = new Vector3(1,1,1);
                currentPartsButtonList.Add(partsButton);
                partsButton.transform.parent = partsButtonContainer;
                float[] buttonXY = getButtonXY(x, y, heightIncrement);
                // z is −30 so the buttons sit in front of the container's background.
                partsButton.gameObject.transform.localPosition = new Vector3(buttonXY[0],buttonXY[1],-30);
            }
            heightIncrement++;
            indexIncrement++;
        }
    }

    /// <summary>
    /// Fills the grid row by row, with one weapon per cell, as seekArrayIndex counts cells across
    /// the page.
    /// </summary>
    private void setWeaponObjectsOnPage()
    {
        WeaponData[] weaponDataArray = WeaponDataList.GetInstance().dataArray;
        int seekArrayIndex = 0;
        int heightIncrement = 0 ;
        for(int y = 0; y<ITEM_Y_MAX;y++)
        {
            for(int x = 0; x<ITEM_X_MAX;x++)
            {
                int retrieveIndex = pagingUtil.getIndex(seekArrayIndex);
                if(retrieveIndex < weaponDataArray.Length)
                {
                    Debug.Log("partsDataArray[realindex]: " + weaponDataArray[retrieveIndex].id
                             + ", getCollectStatus(): " + weaponDataArray[retrieveIndex].getCollectStatus() );
                    GameObject partsButton = getPartsButton(weaponDataArray[retrieveIndex]);
                    partsButton.transform.localScale = new Vector3(1,1,1);
                    currentPartsButtonList.Add(partsButton);
                    partsButton.transform.parent = partsButtonContainer;
                    float[] buttonXY = getButtonXY (x, y,heightIncrement);
                    partsButton.gameObject.transform.localPosition = new Vector3(buttonXY[0],buttonXY[1],-30);
                }
                else
                {
                    // Ends the row at the first index past the list; later rows retry the same
                    // unused index and stop at once, so the rest of the page stays empty.
                    break;
                }
                seekArrayIndex++;
            }
            heightIncrement++;
        }
    }

    /// <summary>
    /// Removes only children that carry PartsButtonParent, so other objects under the container
    /// survive a rebuild.
    /// </summary>
    private void destroyItems(Transform transform)
    {
        List<GameObject> childList = new List<GameObject>();
        // Children are collected first and destroyed afterwards, so the hierarchy does not change
        // while it is being iterated.
        foreach( Transform child in transform)
        {
            if( child.GetComponent<PartsButtonParent>() != null )
            {
                childList.Add(child.gameObject);
            }
        }
        childList.ForEach(child =>
        {
            Destroy(child);
        });
    }

    /// <summary>
    /// Column and row become a local position: x grows by 93 per column from 29, and y falls by 94
    /// per row from VERTICAL_INDENT. For example, column 2, row 1 with ads removed gives (215,
    /// −14).
    /// </summary>
    private float[] getButtonXY(int xpos, int ypos, int height)
    {
        float[] retVal = new float[2];
        retVal[0] = HORIZONTAL_INDENT + (ITEM_WIDTH + HORIZONTAL_SPACE) * xpos;
        retVal[1] = VERTICAL_INDENT - (ITEM_HEIGHT + VERTICAL_SPACE) * ypos;
        return retVal;
    }
    /// <summary>
    /// Saves the page under the parts or weapon key, so the next init reopens the list on the same
    /// page.
    /// </summary>
    private void saveCurrentlyViewingPage()
    {
        if(partsType != PartsListContainer.WEAPON_PARTS_SWORD)
        {
            GameData.SetViewingPartsListPage(pagingUtil.getCurrentPage());
        }
        else
        {
            GameData.SetViewingWeaponListPage(pagingUtil.getCurrentPage());
        }
    }

    /// <summary>
    /// Every status uses the same prefab; only the shown sub-button differs.
    /// </summary>
    private GameObject getPartsButton(AbstractPartsData partsData)
    {
        // The status is read from saved data, not from the object's current field.
        int partsStatus = GameData.loadPartsStatusFromSaved(partsData);
        GameObject returnValue = null;
        switch (partsStatus)
        {
            case AbstractPartsData.COLLECTSTATUS_NEW:
                {
                    returnValue = Instantiate(partsButtonPrefab) as GameObject;
                    returnValue.GetComponent<PartsButtonParent>().activateNewButton();
                    break;
                }
            case AbstractPartsData.COLLECTSTATUS_EQUIPPED:
                {
                    returnValue = Instantiate(partsButtonPrefab) as GameObject;
                    returnValue.GetComponent<PartsButtonParent>().activateEquippedButton();
                    break;
                }
            case AbstractPartsData.COLLECTSTATUS_OPENED:
                {
                    returnValue = Instantiate(partsButtonPrefab) as GameObject;
                    returnValue.GetComponent<PartsButtonParent>().activateOpenButton();
                    break;
                }
            // Any status other than new, equipped or opened shows as locked.
            default:
                {
                    returnValue = Instantiate(partsButtonPrefab) as GameObject;
                    returnValue.GetComponent<PartsButtonParent>().activateLockedButton();
                    break;
                }
        }
        // The data is attached after the look is chosen; OnPressPartsButton reads it back through
        // partsButtonParent.
        returnValue.GetComponent<PartsButtonParent>().setPartsData(partsData);
        return returnValue;
    }

    //---------------------------------------------------------
    private void checkPagingByTouch()
    {
        // Swiping is ignored while a detail window is open; because Unity's null check treats a
        // destroyed object as null, paging resumes once the dialog is destroyed.
        if(partsDetailDialog != null)
            return;
        EL_InputManager.Touch touch;
        bool result = EL_InputManager.GetTouch(out touch);
        if( result == false)
        {
            return;
        }
        // Multi-touch gestures and touches on the left half of the screen never turn pages.
        if(Input.touchCount > 1)
        {
            return;   
        }
        if(touch.position.x < Screen.width/2.0f)
        {
            return;
        }

        // A new touch re-arms paging and records where the swipe starts.
        if( touch.phase == TouchPhase.Began )
        {
            downPos = touch.position;
            triggerBounceBack = false;
            pagingStatus = PAGING_READY;
        }
        else if( touch.phase == TouchPhase.Moved )
        {
            // Distance is measured from the touch-down point, not per frame. For example, a touch
            // that starts at x = 500 and is now at 430 gives −70, past −60, so the grid slides out
            // to the left and the next page follows.
            deltaVec = touch.deltaPosition.x;
            float deltaPos = touch.position.x - downPos.x;
            // Only one page turn per touch: after the first one, the state is DOPAGING until a new
            // Began.
            if(pagingStatus == PAGING_READY )
            {
                if(deltaPos < -TOUCHPAGING_DELTAPOS_THREASHOLD)
                {
                    leftOutAnimation();
                    pagingStatus = PAGING_DOPAGING;
                }
                else if(deltaPos > TOUCHPAGING_DELTAPOS_THREASHOLD)
                {
                    rightOutAnimation();
                    pagingStatus = PAGING_DOPAGING;
                }
            }
        }
        else if( touch.phase == TouchPhase.Ended )
        {
            // Ending the touch leaves the state at NONE, so moves that arrive without a new Began
            // cannot turn a page.
            pagingStatus = PAGING_NONE;
            downPos = new Vector2(0,0);
        }
    }

    private void bounceBacktoZero()
    {
        if(!triggerBounceBack)
            return;
        float posx, posy, posz;
        posx = partsButtonContainer.transform.localPosition.x;
        posy = partsButtonContainer.transform.localPosition.y;
        posz = partsButtonContainer.transform.localPosition.z;
        if(partsButtonContainer.transform.localPosition.x <0 )
        {
            partsButtonContainer.transform.localPosition = new Vector3(posx + vec,posy,posz);
            if(partsButtonContainer.transform.localPosition.x >= 0 )
            {
                triggerBounceBack = false;
                partsButtonContainer.transform.localPosition = new Vector3(0,0,0);
            }
        }
        else if(partsButtonContainer.transform.localPosition.x >0 )
        {
            partsButtonContainer.transform.localPosition = new Vector3(posx - vec,posy,posz);
            if(partsButtonContainer.transform.localPosition.x <= 0 )
            {
                triggerBounceBack = false;
                partsButtonContainer.transform.localPosition = new Vector3(0,0,0);
            }
        }
    }

    /// <summary>
    /// Returns the live list itself, which the next page rebuild clears and refills.
    /// </summary>
    public List<GameObject> getCurrentPartsButtonList()
    {
        return currentPartsButtonList;
    }

    public GameObject getParentWindow()
    {
        return parentWindow;
    }
    /// <summary>
    /// The stored window is handed on to each detail window opened from this list.
    /// </summary>
    public void setPanretWindow(GameObject parentWindow)
    {
        this.parentWindow = parentWindow;
    }
}
