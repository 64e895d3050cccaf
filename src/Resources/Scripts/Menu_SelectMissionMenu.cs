/*
 * Shows the stage grid as pages of ten mission buttons, five across and two down, and pages
 * through them with Next/Back buttons or a horizontal swipe. On open it unlocks the first stage if
 * needed, builds a PagingUtil over all stages starting at the saved page, and shows the coin,
 * booster and drop counts. A page change plays an out animation on the button container. Update
 * waits for that animation to stop, changes the page, refreshes the items and plays the matching
 * in animation, then clears the paging state. All paging input is ignored until the tutorial is
 * finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu_SelectMissionMenu : Menu,PagingInterface
{
    /// <summary>
    /// Compared with the pressed button's GameObject name.
    /// </summary>
    public const string BACK2MAIN_BUTTON = "Back2MainButton";
    public const string BACK_BUTTON      = "BackButton";
    public const string NEXT_BUTTON      = "NextButton";
    public const string MISSION_BUTTON   = "MissionButton";
    
    /// <summary>
    /// A grid of 5 columns by 2 rows, matching the 10 items per page passed to PagingUtil.init in
    /// Open.
    /// </summary>
    private const int MISSION_X_MAX = 5;
    private const int MISSION_Y_MAX = 2;
    private const string MISSIONBUTTONCONTAINER  = "MissionControlContainer/MissionButtonContainer";
    private const string MISSIONBUTTONPRESSED_METHOD = "OnPressMissionButton";
    /// <summary>
    /// Layout area the grid is centred in; Awake derives the indents from these sizes.
    /// </summary>
    private const int SCREEN_WIDTH = 800;
    private const int SCREEN_HEIGHT = 480;
    private const int ITEM_WIDTH = 125;
    private const int ITEM_HEIGHT = 127;
    private const float IPHONE_SCALE_ADJUST = 0.8f;
	/// <summary>
	/// Half the gap between page indicators; initPagePositions places them 2 * 11 = 22 units apart.
	/// </summary>
	private const int PAGEPOSITION_WIDTH = 11;
	
	/// <summary>
	/// Tracks which paging clip is playing. Update chains LEFTOUT to RIGHTIN and RIGHTOUT to
	/// LEFTIN, and returns to NONE when the in clip ends.
	/// </summary>
	public const int PAGINGANIMATION_NONE 		= 0;
	public const int PAGINGANIMATION_LEFTOUT	= 1;
	public const int PAGINGANIMATION_LEFTIN		= 2;
	public const int PAGINGANIMATION_RIGHTOUT	= 3;
	public const int PAGINGANIMATION_RIGHTIN	= 4;
	
	/// <summary>
	/// Horizontal drag distance, measured from the touch-down point, needed before a swipe turns a
	/// page.
	/// </summary>
	private const float TOUCHPAGING_DELTAPOS_THREASHOLD	= 60.0f;
	private const float TOUCHPAGING_INITIALVELOCITY_DIVIDE	= 20.0F;

	private const float BLACKBG_WINDOW_ZPOS            = -405.0f;

    /// <summary>
    /// These are static and overwritten in Awake from the screen and item sizes, so the layout uses
    /// the derived values rather than these initial ones.
    /// </summary>
    private static float HORIZONTAL_INDENT = 10.0f;
    private static float VERTICAL_INDENT = 100.0f;
    private static float HORIZONTAL_SPACING = 15.0f;
    private static float VERTICAL_SPACING = 25.0f;

    private Menu mSubMenu = null;
    public GameObject missionButtonPrefab = null;
	public GameObject missionButtonPrefabMidBoss = null;
	public GameObject missionButtonPrefabBigBoss = null;
	public GameObject pageButtonPrefab = null;
    public GameObject missionButtonContainer = null;
	
	/// <summary>
	/// Per-touch state. It is READY on touch down, DOPAGING once a swipe has triggered so one drag
	/// turns at most one page, and NONE after release.
	/// </summary>
	private const int PAGING_NONE 		= 0;
	private const int PAGING_READY 		= 1;
	private const int PAGING_DOPAGING 	= 2;
	
	private int pagingStatus = PAGING_READY;

	private PagingUtil pagingUtil			= null;
	private GameObject[] pagePositionObjects 	= null;
	private int pagingAnimationStatus			= PAGINGANIMATION_NONE;
	/// <summary>
	/// triggerBounceBack and vec drive bounceBacktoZero. deltaVec keeps the last horizontal touch
	/// delta and is zeroed when an in animation ends.
	/// </summary>
	private bool triggerBounceBack 				= false;

	private float vec			= 0.0f;
	private float deltaVec		= 0.0f;

    public SpriteText titleText;
	public SpriteText stagePageText;
    
    /// <summary>
    /// Screen position where the current touch began; swipe distance is measured from it.
    /// </summary>
    private Vector2	downPos 					= new Vector2();
    
    public override void Open(GameObject iResumeObject, bool iIsAnimation)
    {
        base.Open(iResumeObject, iIsAnimation);

        mSubMenu = null;
        
        AssignLocalizedStrings();
		
		// Stage 0 is opened and saved if it is still closed, so the first mission is open whenever
		// this menu opens.
		StageData firstStageData = StageDataList.GetInstance().stageArray[0];
		if(firstStageData.getPlayStatus() == StageData.IS_CLOSE) {
			firstStageData.setPlayStatus(StageData.IS_OPEN);
			GameData.GetInstance().saveStageStatus(firstStageData);
		}
		
		// A new PagingUtil is built on each open, covering all stages at 10 per page and starting
		// from the page saved in GameData.
		pagingUtil = new PagingUtil();
		pagingUtil.init(StageDataList.GetInstance().getTotalStageNum(),10);
		
		int currentpage = GameData.GetViewingStageListPage();
		pagingUtil.setCurrentPageNumber(currentpage);
		
		// Passes this menu as the PagingInterface for the current page, then shows the paging
		// text.
		pagingUtil.UpdateItems(this);
		
		stagePageText.Text = pagingUtil.getPagingText();
		
		// The count labels are located by child path under CoinStatus on each open.
		SpriteText coinText = transform.Find("CoinStatus/CoinBg/Text").GetComponent<SpriteText>();
		SpriteText boosterText = transform.Find("CoinStatus/BoostBg/Text").GetComponent<SpriteText>();
		SpriteText dropText =transform.Find("CoinStatus/DropBg/Text").GetComponent<SpriteText>();
		
		MenuManager.GetInstance().SetCoinNum(coinText);
		MenuManager.GetInstance().SetBoostNum(boosterText);
		MenuManager.GetInstance().SetDropNum(dropText);
	}
	
	/// <summary>
	/// Rebuilds one indicator per page under StagePages, placed below the grid, with only the first
	/// one lit. For example, 3 pages give startPageButtonX = -(3 * 22) / 2 - 11 = -44, so the
	/// indicators sit at x -44, -22 and 0, all at y = -127 - 25 = -152.
	/// </summary>
	protected void initPagePositions() {
		destroyChildButtons(transform.Find("MissionControlContainer/StagePages"));
		
		int pageCount = pagingUtil.getPageCount();
		
		pagePositionObjects = new GameObject[pageCount];
		
		float startPageButtonX = -(pageCount * ( PAGEPOSITION_WIDTH * 2))/2 - PAGEPOSITION_WIDTH;
		for(int i = 0; i < pageCount; i++) {
			
			GameObject page_obj						= Instantiate(pageButtonPrefab) as GameObject;
			float pageButtonX 						= startPageButtonX + i * PAGEPOSITION_WIDTH * 2;
			float pageButtonY						= -ITEM_HEIGHT - VERTICAL_SPACING;
			
			page_obj.transform.parent				= transform.Find("MissionControlContainer/StagePages");
			page_obj.transform.localPosition 		= new Vector3(pageButtonX, pageButtonY, 0);
			
			Transform pageon 						= page_obj.transform.Find("PageButtonOn");
            pageon.gameObject.SetActiveRecursively(false);
			
			pagePositionObjects[i]					= page_obj;
		}
		
		
		// Indicator 0 is lit here; setPagePosition lights a chosen one.
		pagePositionObjects[0].transform.Find("PageButtonOn").gameObject.active 	= true;
	}
	
	/// <summary>
	/// Turns every indicator off, then lights the one at index page, which must be within
	/// pagePositionObjects.
	/// </summary>
	protected void setPagePosition(int page) {
		for(int i = 0; i < pagePositionObjects.Length; i++) {
			pagePositionObjects[i].transform.Find("PageButtonOn").gameObject.SetActiveRecursively(false);
		}
		
		pagePositionObjects[page].transform.Find("PageButtonOn").gameObject.active 	= true;
	}

    public override void Close( bool iIsAnimation )
    {
        if (mSubMenu != null)
        {
            mSubMenu.Close(true);
            mSubMenu = null;
        }

        base.Close(iIsAnimation);
    }

    private void AssignLocalizedStrings()
    {
        titleText.Text = GameString.GetString("MissionSelectTitle");
    }

    protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
    {
        bool lContinue = false;

        // Each of these buttons does nothing and returns false until the tutorial is finished.
        if (iButton.name == BACK2MAIN_BUTTON)
        {
			if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
				return false;
            SoundPool.PlaySE("CANCEL");
			Close(true);
			GUIManager.OpenMenu("MainMenu",null,true,true);
        }
        else if (iButton.name == NEXT_BUTTON)
        {
			if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
				return false;
			SoundPool.PlaySE("SELECT");
			// Next slides the current page out to the left. Update then advances the page and
			// slides the new one in from the right.
			leftOutAnimation();
        }
		else if (iButton.name == BACK_BUTTON)
		{
			if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
				return false;
			SoundPool.PlaySE("SELECT");
			// Back mirrors Next: out to the right, previous page, then in from the left.
			rightOutAnimation();
		}
        return lContinue;
    }

	/// <summary>
	/// Each helper plays a named clip on the container's Animation and records it, so Update knows
	/// what follows when the clip stops.
	/// </summary>
	private void leftOutAnimation() {
		missionButtonContainer.GetComponent<Animation>().Play("LeftOut");
		pagingAnimationStatus = PAGINGANIMATION_LEFTOUT;
	}
	private void leftInAnimation() {
		missionButtonContainer.GetComponent<Animation>().Play("LeftIn");
		pagingAnimationStatus = PAGINGANIMATION_LEFTIN;
	}
	
	private void rightOutAnimation() {
		missionButtonContainer.GetComponent<Animation>().Play("RightOut");
		pagingAnimationStatus = PAGINGANIMATION_RIGHTOUT;
	}
	private void rightInAnimation() {
		missionButtonContainer.GetComponent<Animation>().Play("RightIn");
		pagingAnimationStatus = PAGINGANIMATION_RIGHTIN;
	}
	
    private void OnUpgrade(Menu iMenu)
    {
    }

    private float mGcTimer = 0.0f;

    protected override void Update()
    {
        
        base.Update();

        // Runs at most one gen-0 collection per two seconds of Time.time, before the control
        // check.
        if (Time.time - mGcTimer > 2.0f)
        {
            GC.Collect(0);
            mGcTimer = Time.time;
        }
        
        if (!IsControl())
        {
            return;
        }
		
		// Touch paging and the animation chain below also wait until the tutorial is finished.
		if(GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH)
			return;
		
		// The AlertWindow is looked up every frame so that swipes are ignored while an alert is
		// showing.
		Menu_AlertMenu	lAlert = GUIManager.GetMenu("AlertWindow").GetComponent<Menu_AlertMenu>();
		
		checkPagingByTouch(lAlert.getIsDisplayingAlert());
		
		bounceBacktoZero();
		
		// Acts only once the container's animation has stopped, so each out clip finishes before
		// the page content changes. With status NONE, nothing happens.
		if(pagingAnimationStatus != PAGINGANIMATION_NONE && !missionButtonContainer.GetComponent<Animation>().isPlaying && pagingUtil != null) {
			switch(pagingAnimationStatus) {
			case PAGINGANIMATION_LEFTOUT:
				// Page content is swapped while the old page has slid out, then the new page
				// slides in.
				pagingUtil.changePage(1);
				pagingUtil.UpdateItems(this);
				stagePageText.Text = pagingUtil.getPagingText();
				
				rightInAnimation();
				break;
			case PAGINGANIMATION_RIGHTIN:
				pagingAnimationStatus 	= PAGINGANIMATION_NONE;
				deltaVec				= 0.0f;
				break;
			case PAGINGANIMATION_RIGHTOUT:	
				pagingUtil.changePage(-1);
				pagingUtil.UpdateItems(this);
				stagePageText.Text = pagingUtil.getPagingText();
			
				leftInAnimation();
				break;
			case PAGINGANIMATION_LEFTIN:
				pagingAnimationStatus 	= PAGINGANIMATION_NONE;
				deltaVec				= 0.0f;
				break;
			}
		}
    }

    protected void Awake()
    {
        base.Awake();

        // For example, the spare width 800 - (125 + 15) * 5 = 100 gives HORIZONTAL_INDENT = 60,
        // and the spare height 480 - (127 + 25) * 2 = 176 gives VERTICAL_INDENT = 98.
        float spareWidth = SCREEN_WIDTH - (ITEM_WIDTH + HORIZONTAL_SPACING) * MISSION_X_MAX;
        HORIZONTAL_INDENT = spareWidth / 2 + 10.0f;
        float spareHeight = SCREEN_HEIGHT - (ITEM_HEIGHT + VERTICAL_SPACING) * MISSION_Y_MAX;
        VERTICAL_INDENT = spareHeight / 2 + 10.0f;
    }

    public bool IsHavingSubMenu()
    {
        return false;
    }

    protected override void OnClose( Menu iMenu )
    {
        if (mSubMenu == iMenu) {
            mSubMenu = null;
        }

        base.OnClose (iMenu);
    }
	
	/// <summary>
	/// Handles single-finger swipe paging. Touch down records the start and re-arms paging. A move
	/// past the threshold starts the out animation once. Release disarms paging until the next
	/// touch down. For example, touching down at x 300 and moving to 230 gives -70, which is past
	/// -60, so the next page is requested.
	/// </summary>
	private void checkPagingByTouch(bool isDisplayingAlert) {
		if(isDisplayingAlert) {
			return;
		}
		
		// no touch
		EL_InputManager.Touch touch;
		if(!EL_InputManager.GetTouch(out touch)) {
			return;
		}
		
		// Frames with more than one finger are ignored entirely.
		if(Input.touchCount > 1) {
			return;
		}
		
		if(touch.phase == TouchPhase.Began) {
			downPos = touch.position;
			triggerBounceBack = false;
            pagingStatus = PAGING_READY;
        }
        else if(touch.phase == TouchPhase.Moved){
			
			// Horizontal finger movement for this frame, kept in deltaVec.
			deltaVec = touch.deltaPosition.x;
				
			float deltaPosOfX = touch.position.x - downPos.x;
			
			if(pagingStatus == PAGING_READY){
				if(deltaPosOfX < -TOUCHPAGING_DELTAPOS_THREASHOLD){
					leftOutAnimation();
					pagingStatus = PAGING_DOPAGING;
				}
				else if(deltaPosOfX > TOUCHPAGING_DELTAPOS_THREASHOLD){
					rightOutAnimation();
					pagingStatus = PAGING_DOPAGING;
				}
			}
		}
		else if(touch.phase == TouchPhase.Ended){
            pagingStatus = PAGING_NONE;
			downPos = Vector2.zero;
		}
	}
	
	/// <summary>
	/// While triggerBounceBack is set, moves the container's x toward 0 by vec each frame from
	/// whichever side it is on. Once it crosses 0, the bounce stops and the whole local position, y
	/// and z included, is set to zero. At x = 0 it does nothing.
	/// </summary>
	private void bounceBacktoZero() {
		if(!triggerBounceBack) {
			return;
		}
		
		float curX 	= missionButtonContainer.transform.localPosition.x;
		float curY 	= missionButtonContainer.transform.localPosition.y;
		float curZ 	= missionButtonContainer.transform.localPosition.z;
		
		if(missionButtonContainer.transform.localPosition.x < 0.0f) {		
			missionButtonContainer.transform.localPosition = new Vector3(curX + vec, curY, curZ);
			
			if(missionButtonContainer.transform.localPosition.x >= 0.0f) {
				triggerBounceBack = false;
				missionButtonContainer.transform.localPosition = Vector3.zero;
			}
		}
		else if(missionButtonContainer.transform.localPosition.x > 0.0f) {
			missionButtonContainer.transform.localPosition = new Vector3(curX - vec, curY, curZ);
			
			if(missionButtonContainer.transform.localPosition.x <= 0.0f) {
				triggerBounceBack = false;
				missionButtonContainer.transform.localPosition = Vector3.zero;
			}
		}
	}

	
	public void UpdateItems(int itemIndex, int itemNumberPerPage)
	{
	}
	
	/// <summary>
	/// Clears the container and lays out up to ten buttons for the current page, row by row. x_pos
	/// counts the buttons placed so far, and pagingUtil.getIndex turns it into a stage index. The
	/// first index past the stage array ends that row. The next row hits the same index and ends
	/// too, so a short last page is left partly empty.
	/// </summary>
	public void setPageObjects() {
		destroyChildButtons(missionButtonContainer.transform);
        int x_pos = 0;
        int height = 0;
		
        for (int y_pos = 0; y_pos < MISSION_Y_MAX; y_pos++)
        {
            for (int i = 0; i < MISSION_X_MAX; i++)
            {
                int realindex = pagingUtil.getIndex(x_pos);
                if (realindex < StageDataList.GetInstance().stageArray.Length)
                {
                    GameObject stage_obj = checkMissionButtonDesign(realindex);
                    stage_obj.transform.parent = missionButtonContainer.transform;
                    float[] pos_a = getMissionButtonXY(i, y_pos, height);
                    // Buttons sit at z -30 relative to the container.
                    stage_obj.gameObject.transform.localPosition = new Vector3(pos_a[0], pos_a[1], -30.0f);
					
					stage_obj.GetComponent<MissionButton>().setStageData(StageDataList.GetInstance().stageArray[realindex]);

					x_pos++;
                }
                else
                {
                    break;
                }
            }

            height++;
        }
	}
	
	/// <summary>
	/// Picks the prefab from the boss ids, with big boss over mid boss over plain. Each later match
	/// destroys the object made by an earlier one and instantiates its own. An id counts only when
	/// it is not null, empty or "0"; if no id counts, null is returned.
	/// </summary>
	private GameObject checkMissionButtonDesign(int realindex) {
		StageData current_stagedata = StageDataList.GetInstance().stageArray[realindex];
		GameObject stage_obj = null;
		if (current_stagedata.boss_id != null && current_stagedata.boss_id != "0" && current_stagedata.boss_id != string.Empty)
		{
			//boss_template
			stage_obj = Instantiate(missionButtonPrefab) as GameObject;
		}
		if (current_stagedata.bossMid_id != null && current_stagedata.bossMid_id != "0" && current_stagedata.bossMid_id != string.Empty)
		{
			//boss_mid_template
			Destroy(stage_obj);
			stage_obj = Instantiate(missionButtonPrefabMidBoss) as GameObject;
		}
		if (current_stagedata.bossBig_id != null && current_stagedata.bossBig_id != "0" && current_stagedata.bossBig_id != string.Empty)
		{
			//boss_big_template
			Destroy(stage_obj);
			stage_obj = Instantiate(missionButtonPrefabBigBoss) as GameObject;
		}
		
		return stage_obj;
	}
	
	/// <summary>
	/// Maps a column and row to local coordinates around the screen centre: x = 140 * column - 400
	/// + HORIZONTAL_INDENT and y = -152 * row + 240 - VERTICAL_INDENT. With the Awake indents,
	/// column 0 is at x -340 and column 4 at 220, while row 0 is at y 142 and row 1 at -10.
	/// </summary>
	private float[] getMissionButtonXY(int xpos, int ypos, int height) {
        float[] xy= new float[2];
        xy[0] = (ITEM_WIDTH+ HORIZONTAL_SPACING) * xpos - SCREEN_WIDTH / 2 + HORIZONTAL_INDENT;
        xy[1] = -(ITEM_HEIGHT + VERTICAL_SPACING) * ypos + SCREEN_HEIGHT / 2 - VERTICAL_INDENT;
		return xy;
	}
	
	/// <summary>
	/// Children are gathered into a list before any Destroy call, so the foreach over the transform
	/// finishes before anything is removed.
	/// </summary>
	private void destroyChildButtons(Transform transform) {
        var children = new List<GameObject>();
        foreach (Transform child in transform)
        {
            if(child != null) {
                children.Add(child.gameObject);
            }
        }
        children.ForEach(child => Destroy(child));
	}
}
