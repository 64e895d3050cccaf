/*
 * Drives the main menu screen. Opening it fills the localized labels, the coin, boost and drop
 * counters and the player stats. It also moves the player's "Model" child into a rotatable UI slot
 * and shows the new-item and daily-present icons for the current tutorial step. Button handlers
 * either switch to another menu through GUIManager or swap the main button container for an
 * instantiated parts list, and many presses are blocked while the tutorial is unfinished. Update
 * reads the shared displayStatus and modelReplaceStatus fields: it destroys a closed parts list
 * and hands the model back to the player once it has slid far enough. setupPlayerModel must run
 * before Update, because Update reads modelObject every frame.
 */
using UnityEngine;

public class Menu_MainMenu : Menu
{
	public const string MISSION_BUTTON = "MissionButton";
	public const string OPTION_BUTTON = "OptionButton";
	public const string HELP_BUTTON = "HelpButton";
	public const string SHOP_BUTTON = "ShopButton";
	public const string MOREGAME_BUTTON = "MoreGameButton";
	public const string PARTSCUSTOM_BUTTON = "PartsCustButton";
	public const string WEAPONCUSTOM_BUTTON = "WeaponCustButton";
	public const string BACKMENU_BUTTON = "BackMenuButton";
	public const string DEBUG_BUTTON = "DebugButton";
	public const string HEAD_BUTTON = "HeadButton";
	public const string BODY_BUTTON = "BodyButton";
	public const string ARM_BUTTON = "ArmButton";
	public const string LEG_BUTTON = "LegButton";
	public const string WEAPON_BUTTON = "WeaponButton";
	/// <summary>
	/// Layer index given to the model's parent in setupPlayerModel so the model renders with the
	/// UI; resetPlayerModel puts the parent back on layer 0.
	/// </summary>
	public const int UI_LAYER = 8;

	/// <summary>
	/// Distance on the world x axis beyond which Update may return the model to the player; for
	/// example x = -450 or 401 passes, x = 300 does not.
	/// </summary>
	private const int MODELREPLACE_THREASHHOLD = 400;
	/// <summary>
	/// modelReplaceStatus moves from DISPLAY (set in setupPlayerModel) to READY2UNDISPLAY (set by
	/// buttons that leave this menu) to UNDISPLAY (set after resetPlayerModel), so the reset runs
	/// once per leave.
	/// </summary>
	private const int MODELREPLACE_DISPLAY = 0;
	private const int MODELREPLACE_UNDISPLAY = 1;
	private const int MODELREPLACE_READY2UNDISPLAY = 2;
	public const int MENUBUTTONCONTAINER_OPEN = 0;
	public const int MENUBUTTONCONTAINER_CLOSE = 1;

	/// <summary>
	/// With MAIN the main buttons are showing and Update may destroy a parts list whose close
	/// animation has ended; PARTSLIST marks an open list.
	/// </summary>
	private const int DISPLAYSTATUS_MAIN = 0;
	private const int DISPLAYSTATUS_PARTSLIST = 2;

	private PlayerManager player;
	private GameObject modelObject;
	private int modelReplaceStatus;

	public GameObject mainMenuButtonContainer;
	public GameObject customMenuButtonContainerPrefab;
	private GameObject customMenuButtonContainer;
	private GameObject partsCategoryButtonContainer;
	public GameObject partsListContainerPrefab;
	private GameObject partsListContainer;
	public GameObject customMenuButtonObject;
	private int displayStatus;

	public GameObject partsNewIcon;
	public GameObject weaponNewIcon;

	public SpriteText missionSelectButtonText;
	public SpriteText shopButtonText;
	public SpriteText partsCustButtonText;
	public SpriteText weaponCustButtonText;

	public GameObject dailyPresentsObject;
	public GameObject coinCountUpControlObject;
	public GameObject debugModeObject;
	
	public GameObject playerContainer;
	
	/// <summary>
	/// Time.time of the last generation-0 collection that Update ran.
	/// </summary>
	private float mGcTimer;
	private Menu mSubMenu;

	public override void Open(GameObject iResumeObject, bool iIsAnimation)
	{
		// Base setup runs first; every step after it reads children and singletons that must
		// already exist when the menu opens.
		base.Open(iResumeObject, iIsAnimation);

		// Starts with no tracked sub-menu; Close and OnClose only ever clear this reference.
		mSubMenu = null;

		AssignLocalizedStrings();
		
		// Release builds hide the debug object and all its children; any other build shows them.
		if( Property.release == true )
		{
			debugModeObject.SetActiveRecursively(false);
		}else{
			debugModeObject.SetActiveRecursively(true);
		}
		
		// Each counter text is found by its child path, and the SpriteText is handed to
		// MenuManager to fill in.
		SpriteText coin = transform.Find("CoinStatus/CoinBg/Text").GetComponent<SpriteText>();
		SpriteText boost = transform.Find("CoinStatus/BoostBg/Text").GetComponent<SpriteText>();
		SpriteText drop = transform.Find("CoinStatus/DropBg/Text").GetComponent<SpriteText>();
		EL_Singleton<MenuManager>.GetInstance().SetCoinNum(coin);
		EL_Singleton<MenuManager>.GetInstance().SetBoostNum(boost);
		EL_Singleton<MenuManager>.GetInstance().SetDropNum(drop);
		
		loadPlayerParameters();
		setupPlayerModel();
		// Aliases the main container, so the category handlers animate the same object the main
		// buttons use.
		partsCategoryButtonContainer = mainMenuButtonContainer;
		animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_OPEN);
		checkNewPartsItems();
		checkNewWeaponItems();
		detectTutorial();
		detectDailyPresents();

		coinCountUpControlObject.GetComponent<CoinCountUpControl>().init();

		// Full collection once the screen is built.
		System.GC.Collect();
	}
	/// <summary>
	/// Writes each stat of the current player data into its label with the color tag prepended; an
	/// atk of 120 becomes "[#2f0202]120".
	/// </summary>
	public void loadPlayerParameters(){
		SpriteText atkValue = transform.Find("CustomizeGear/PlayerStatusBg/ATKImage/PlayerATK").GetComponent<SpriteText>();
		SpriteText barValue = transform.Find("CustomizeGear/PlayerStatusBg/BARImage/PlayerBAR").GetComponent<SpriteText>();
		SpriteText defValue = transform.Find("CustomizeGear/PlayerStatusBg/DEFImage/PlayerDEF").GetComponent<SpriteText>();
		SpriteText hpValue  = transform.Find("CustomizeGear/PlayerStatusBg/HPImage/PlayerHP").GetComponent<SpriteText>();

		string colorTag = "[#2f0202]";
		atkValue.Text = colorTag+GameData.currentPlayerData.atk;
		barValue.Text = colorTag+GameData.currentPlayerData.barrier;
		defValue.Text = colorTag+GameData.currentPlayerData.def;
		hpValue.Text = colorTag+GameData.currentPlayerData.hp;
	}

	public void setupPlayerModel()
	{
		// Equipment is set on the data before GameSystem receives it, so mPlayer1 is built from
		// the current gear.
		GameData.currentPlayerData.setEquipments();
		EL_Singleton<GameSystem>.GetInstance().SetPlayerData(GameData.currentPlayerData);
		
		player = EL_Singleton<GameSystem>.GetInstance().mPlayer1;
		player.SetState(1);
		
		// The player is scaled up 100 times so the model fits the UI's scale; resetPlayerModel
		// restores a scale of 1.
		player.gameObject.transform.localScale = new Vector3(100, 100, 100);

		// Cached on the first call. After reparenting, "Model" is no longer a direct child of the
		// player, so Find would not locate it on later calls such as changePlayerEquipment.
		if( modelObject == null )
		modelObject = player.gameObject.transform.Find("Model").gameObject;
		modelObject.transform.parent = transform.Find("CustomizeGear/PlayerModelParent/ModelUI");
		
		// The rotation component is added only if absent, so repeated setups do not stack it.
		if( modelObject.transform.parent.gameObject.GetComponent<EL_FlickRotation>() == null )
		modelObject.transform.parent.gameObject.AddComponent<EL_FlickRotation>();
		Util.changeLayer(modelObject.transform.parent.gameObject, UI_LAYER);
		
		modelObject.transform.localPosition = new Vector3(0, -100, 0);

		// The parent's yaw comes from the player's saved display rotation; the model itself sits
		// 100 units below the parent's origin.
		float rotationY = GameData.currentPlayerData.getDisplayRotation();

		modelObject.transform.parent.transform.eulerAngles = new Vector3(0, rotationY, 0);
		
		modelReplaceStatus = MODELREPLACE_DISPLAY;
	}


	/// <summary>
	/// Reverses setupPlayerModel: it zeroes the parent's rotation, removes the flick rotation, puts
	/// the layer back to 0, reparents the model under mPlayer1 at its origin and restores scale 1.
	/// It does nothing if no model was ever set up.
	/// </summary>
	public void resetPlayerModel()
	{
		if(modelObject == null) return;
		
		modelObject.transform.parent.transform.eulerAngles = new Vector3(0, 0, 0);

		Destroy( modelObject.transform.parent.gameObject.GetComponent<EL_FlickRotation>() );
		Util.changeLayer(modelObject.transform.parent.gameObject, 0);
		
		modelObject.transform.parent = EL_Singleton<GameSystem>.GetInstance().mPlayer1.gameObject.transform;
		modelObject.transform.localPosition = new Vector3(0, 0, 0);
		
		player.gameObject.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Pushes the current weapon to GameSystem, then reruns setup, which reuses the cached model
	/// and the existing rotation component.
	/// </summary>
	public void changePlayerEquipment()
	{
		EL_Singleton<GameSystem>.GetInstance().SetPlayersWeapon(GameData.currentPlayerData.weapon);
		
		setupPlayerModel();
	}

	public override void Close(bool iIsAnimation)
	{
		// Any tracked sub-menu closes before this menu's instantiated prefabs are destroyed and
		// the base close runs.
		if( mSubMenu != null )
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		
		destroyPrefabs();
		
		base.Close(iIsAnimation);
	}

	private void AssignLocalizedStrings()
	{
		missionSelectButtonText.Text = GameString.GetString("MissionSelect");
		shopButtonText.Text = GameString.GetString("Shop");
		partsCustButtonText.Text = GameString.GetString("PartsCustomize");
		weaponCustButtonText.Text = GameString.GetString("WeaponCustomize");
	}

	/// <summary>
	/// Dispatches on the pressed button's name; every path returns false. Buttons that leave this
	/// menu close MainMenu before opening the target menu.
	/// </summary>
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton)
	{
		UnityEngine.Debug.Log("OnMenuButtonPressed: " + iButton.name);
		bool result = false;

		if (iButton.name == MISSION_BUTTON)
		{
			// The model is marked ready to hand back before the tutorial gate, so the mark stays
			// even when the press is ignored.
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			
			UnityEngine.Debug.Log("tutorial status: " + GameData.GetTutorialStatus() + ", " + GameData.TUTORIAL_FINISH);
			
			UnityEngine.Debug.Log("tutorial status: " + (GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH));
			
			// During the tutorial the press is ignored on the customize-menu and go-mission steps.
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH )
			{
				if( EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_CUSTOMIZE_MENU_BT
				   || EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_GO_MISSION_BT )
				{
					return false;
				}
			}

			SoundPool.PlaySE("SELECT");
		    // Stage status is loaded before the switch, so MissionSelectMenu opens with it in
		    // place.
		    EL_Singleton<GameData>.GetInstance().loadStageStatus();
			GUIManager.CloseMenu("MainMenu", null, true, true);
		    GUIManager.OpenMenu("MissionSelectMenu", null, true, false);

			// Advances the tutorial after the menus have been switched.
			EL_Singleton<UITutorial>.GetInstance().goMissionButtonTutorial();
		}
		else if (iButton.name == BACKMENU_BUTTON)
		{
			// Back is ignored on the go-mission and weapon-list tutorial steps.
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH )
			{
				if( EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_GO_MISSION_BT
				   || EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_WEAPONLISTMENU )
				{
					return false;
				}
			}
			
			// On the enhance-info step, back finishes the tutorial and reveals the daily present;
			// on the select-mission step it hides the tutorial objects. In both cases the press
			// still falls through to the displayStatus branch below.
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_ENHANCE_INFO )
			{
				EL_Singleton<UITutorial>.GetInstance().finishTutorial();
				displayDaiplyPresents();
				SoundPool.PlaySE("SELECT");
			}
			else if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU )
			{
				
				UnityEngine.Debug.Log("Destroy tutorial window: " + EL_Singleton<UITutorial>.GetInstance());
				EL_Singleton<UITutorial>.GetInstance().dispHideAllObject(false);
				SoundPool.PlaySE("SELECT");
			}
			
			// From the main view back goes to StartMenu. From a parts list it reopens the main
			// buttons and closes the list, and Update destroys the list once its animation stops.
			if( displayStatus == DISPLAYSTATUS_MAIN )
			{	
				SoundPool.PlaySE("CANCEL");
				GUIManager.CloseMenu("MainMenu", null, true, false);
		    	GUIManager.OpenMenu("StartMenu", null, true, true);	
				modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			}else{
				SoundPool.PlaySE("CANCEL");
				animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_OPEN);			
				animateMenuButtonContainer(partsListContainer, MENUBUTTONCONTAINER_CLOSE);
				displayStatus = DISPLAYSTATUS_MAIN;
				// Recomputes both new-item icons from the saved statuses after leaving the list.
				checkNewPartsItems();
				checkNewWeaponItems();
			}
		}
		else if (iButton.name == SHOP_BUTTON)
		{
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH )
			{
				if( EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU
				   || EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_GO_MISSION_BT )
				{
					return false;
				}
			}
			
		    SoundPool.PlaySE("SELECT");
			GUIManager.CloseMenu("MainMenu", null, true, true);
		    GUIManager.OpenMenu("ShopMenu", null, true, false);
		}
		else if (iButton.name == PARTSCUSTOM_BUTTON)
		{
			// Parts customizing is available only after the tutorial has finished.
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH ) return false;
			
			SoundPool.PlaySE("SELECT");
			
			// A list opens only when no custom container exists and the main buttons are not
			// mid-animation, so repeated taps during the transition do not stack lists.
			if( customMenuButtonContainer == null && !mainMenuButtonContainer.GetComponent<Animation>().isPlaying )
			{
				animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.HEAD_PARTS);
				displayStatus = DISPLAYSTATUS_PARTSLIST;
			}
		}
		else if(iButton.name == WEAPONCUSTOM_BUTTON )
		{
			UnityEngine.Debug.Log( "WEAPONCUSTOM_BUTTON" );

			// Only the select-mission tutorial step blocks this button. goWeaponListTutorial runs
			// even when the list was not opened.
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH
			   && EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU )
			{
				return false;
			}

			SoundPool.PlaySE("SELECT");
			
			if( customMenuButtonContainer == null && !mainMenuButtonContainer.GetComponent<Animation>().isPlaying )
			{
				animateMenuButtonContainer(mainMenuButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.WEAPON_PARTS_SWORD);
				displayStatus = DISPLAYSTATUS_PARTSLIST;
			}

			EL_Singleton<UITutorial>.GetInstance().goWeaponListTutorial();
			
		}
		else if(iButton.name == DEBUG_BUTTON )
		{
			modelReplaceStatus = MODELREPLACE_READY2UNDISPLAY;
			SoundPool.PlaySE("SELECT");
			GUIManager.CloseMenu("MainMenu", null, true, true);
		    GUIManager.OpenMenu("DebugMenu", null, true, false);
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Loads head, body, arm and leg statuses from PlayerPrefs index by index, using the head
	/// array's length, and stops at the first index where any of them is NEW. newItemCount
	/// therefore ends as 0 or 1, and statuses after that index are not loaded here.
	/// </summary>
	private void checkNewPartsItems()
	{
		int dataLength = HeadPartsDataList.GetInstance().dataArray.Length;
		int newItemCount = 0;
		for( int i=0; i<dataLength; i++ )
		{
			HeadPartsData headPartData = HeadPartsDataList.GetInstance().dataArray[i];
			loadStatus(headPartData);
			
			BodyPartsData bodyPartData = BodyPartsDataList.GetInstance().dataArray[i];
			loadStatus(bodyPartData);

			ArmPartsData armPartData = ArmPartsDataList.GetInstance().dataArray[i];
			loadStatus(armPartData);
			
			LegPartsData legPartData = LegPartsDataList.GetInstance().dataArray[i];
			loadStatus(legPartData);
			
			if( HeadPartsDataList.GetInstance().dataArray[i].getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NEW )
			{
				newItemCount ++;
				break;
			}
			else if( BodyPartsDataList.GetInstance().dataArray[i].getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NEW )
			{
				newItemCount ++;
				break;
			}
			else if( ArmPartsDataList.GetInstance().dataArray[i].getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NEW )
			{
				newItemCount ++;
				break;
			}
			else if( LegPartsDataList.GetInstance().dataArray[i].getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NEW )
			{
				newItemCount ++;
				break;
			}
		}
		
		// One new item is enough to show the icon with its animation looping; otherwise the icon
		// is hidden and its animation stopped.
		if( newItemCount > 0 )
		{
			partsNewIcon.SetActiveRecursively(true);
			partsNewIcon.GetComponent<Animation>().animation.wrapMode = WrapMode.Loop;
			partsNewIcon.GetComponent<Animation>().animation.Play("newIconAnimation");
		}else{
			partsNewIcon.SetActiveRecursively(false);
			partsNewIcon.GetComponent<Animation>().animation.Stop();
		}
		
		UnityEngine.Debug.Log("newItemCount: " + newItemCount );
	}
	
	/// <summary>
	/// Same scan as checkNewPartsItems over weapons only, stopping at the first NEW weapon to show
	/// or hide weaponNewIcon.
	/// </summary>
	private void checkNewWeaponItems()
	{
		int dataLength = WeaponDataList.GetInstance().dataArray.Length;
		int newItemCount = 0;
		for( int i=0; i<dataLength; i++ )
		{
			WeaponData weaponData = WeaponDataList.GetInstance().dataArray[i];
			loadStatus(weaponData);
			
			if( WeaponDataList.GetInstance().dataArray[i].getCollectStatus() == AbstractPartsData.COLLECT_STATUS_NEW )
			{
				newItemCount ++;
				break;
			}
		}
		
		if( newItemCount > 0 )
		{
			weaponNewIcon.SetActiveRecursively(true);
			weaponNewIcon.GetComponent<Animation>().animation.wrapMode = WrapMode.Loop;
			weaponNewIcon.GetComponent<Animation>().animation.Play("newIconAnimation");
		}else{
			weaponNewIcon.SetActiveRecursively(false);
			weaponNewIcon.GetComponent<Animation>().animation.Stop();
		}
		
		UnityEngine.Debug.Log("newItemCount: " + newItemCount );
	}

	/// <summary>
	/// Each part's status is stored in PlayerPrefs under the key from getPrefix; a missing key
	/// yields 0.
	/// </summary>
	private void loadStatus(AbstractPartsData partsData)
	{
		int newIconStatus = PlayerPrefs.GetInt(partsData.getPrefix(), 0);		
		partsData.setCollectStatus(newIconStatus);
	}

	/// <summary>
	/// Handles the category-button set. Back finishes the tutorial on the enhance-info step and is
	/// otherwise ignored until the tutorial ends. Head, body, arm and leg close the category
	/// container and list that part type when it is not animating. Weapon opens the
	/// WeaponCategoryWindow popup with this object as its parent.
	/// </summary>
	public void OnCustomCategoryButtonPressed(UIButton uiButton)
	{
		UnityEngine.Debug.Log("OnCustomCategoryButtonPressed should not be activated!!!!!");
		if (uiButton.name == BACKMENU_BUTTON)
		{
			if( EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_ENHANCE_INFO )
			{
				EL_Singleton<UITutorial>.GetInstance().finishTutorial();
			}
			else if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH )
			{
				return;
			}

			animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_OPEN);
			animateMenuButtonContainer(partsListContainer, MENUBUTTONCONTAINER_CLOSE);
			displayStatus = DISPLAYSTATUS_MAIN;
		}
		else if(uiButton.name == HEAD_BUTTON)
		{
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH ) return;
			
			if( !partsCategoryButtonContainer.GetComponent<Animation>().isPlaying )
			{
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.HEAD_PARTS);
			}
		}else if(uiButton.name == BODY_BUTTON)
		{
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH ) return;
			
			if( !partsCategoryButtonContainer.GetComponent<Animation>().isPlaying )
			{
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.BODY_PARTS);
			}
		}else if(uiButton.name == ARM_BUTTON)
		{
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH ) return;
			
			if( !partsCategoryButtonContainer.GetComponent<Animation>().isPlaying )
			{
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.ARM_PARTS);
			}
		}else if(uiButton.name == LEG_BUTTON)
		{
			if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH ) return;
			
			if( !partsCategoryButtonContainer.GetComponent<Animation>().isPlaying )
			{
				animateMenuButtonContainer(partsCategoryButtonContainer, MENUBUTTONCONTAINER_CLOSE);
				listParts(PartsListContainer.LEG_PARTS);
			}
		}else if(uiButton.name == WEAPON_BUTTON)
		{
			if( !partsCategoryButtonContainer.GetComponent<Animation>().isPlaying )
			{
				// The weapon popup is withheld on the enhance-info and back-to-main tutorial
				// steps.
				if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH
				   && (EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_ENHANCE_INFO 
				    || EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_BACK2MAIN2) )
				{
					return;
				}

				GUIManager.OpenSecondaryPopUpMenu("WeaponCategoryWindow", null, true);
				GUIManager.GetMenu("WeaponCategoryWindow").GetComponent<WeaponCategoryWindow>().setParentWindow(gameObject);
			}
		}
	}

	/// <summary>
	/// Any value other than MENUBUTTONCONTAINER_OPEN plays the close animation.
	/// </summary>
	public void animateMenuButtonContainer( GameObject menuButtonContainer, int openOrClose )
	{
		Animation menuButtonAnimation = menuButtonContainer.GetComponent<Animation>();
		if( openOrClose == MENUBUTTONCONTAINER_OPEN )
		{
			menuButtonAnimation.Play("MainMenuButton_Open");
		}else{
			menuButtonAnimation.Play("MainMenuButton_Close");
		}
	}
	
	/// <summary>
	/// Instantiates a new list each call under this menu's transform and plays its open animation;
	/// the field keeps only the latest instance.
	/// </summary>
	public void listParts(int partsType)
	{
		partsListContainer = Instantiate(partsListContainerPrefab) as GameObject;
		partsListContainer.GetComponent<PartsListContainer>().init(partsType);
		partsListContainer.GetComponent<PartsListContainer>().setPanretWindow(gameObject);
		partsListContainer.transform.parent = transform;
		animateMenuButtonContainer(partsListContainer, MENUBUTTONCONTAINER_OPEN);
		
		displayStatus = DISPLAYSTATUS_PARTSLIST;
	}
	
	/// <summary>
	/// Removes the instantiated containers when the menu closes.
	/// </summary>
	private void destroyPrefabs()
	{
		Destroy(customMenuButtonContainer);
		Destroy(partsListContainer);
	}

	public GameObject getPartsCategoryButtonContainer()
	{
		return partsCategoryButtonContainer;
	}

	/// <summary>
	/// Called when upgrade 
	/// </summary>
	/// <param name="iMenu">The opened Popup</param>
	private void OnUpgrade(Menu iMenu)
	{
	}

	/// <summary>
	/// Every frame it runs the timed collection, destroys closed lists, hands the model back when
	/// needed and, only while this menu has control, handles a pending review request.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		// Generation-0 collection at most once every two seconds; for example, with the last run
		// at 10.0 the next runs after 12.0.
		if (Time.time - mGcTimer > 2)
		{
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}

		// A list is destroyed only after its close animation has stopped and the view is back to
		// main, so the close animation can finish playing.
		if( partsListContainer != null && !partsListContainer.GetComponent<Animation>().isPlaying && displayStatus == DISPLAYSTATUS_MAIN )
		{
			Destroy(partsListContainer);
		}
		if( customMenuButtonContainer != null && !customMenuButtonContainer.GetComponent<Animation>().isPlaying && displayStatus == DISPLAYSTATUS_MAIN )
		{
			Destroy(customMenuButtonContainer);
			Destroy(partsListContainer);
		}
		
		Vector3 playerModelPosition = modelObject.transform.position;
		// As the leaving menu animates away, the model's world x passes ±400; if a leave button
		// set READY2UNDISPLAY, the model is reset once and the status becomes UNDISPLAY.
		if( playerModelPosition.x < -MODELREPLACE_THREASHHOLD || modelObject.transform.position.x > MODELREPLACE_THREASHHOLD )
		{
			if( modelReplaceStatus == MODELREPLACE_READY2UNDISPLAY)
			{
				resetPlayerModel();
				modelReplaceStatus = MODELREPLACE_UNDISPLAY;
			}
		}
		
		if (!IsControl())
		{
			return;
		}

		// The review flag is consumed once, so the review opens a single time.
		if(BattleLogic.GO_REVIEW){
			BattleLogic.GO_REVIEW = false;
			Native.goReview();
		}

	}

	/// <summary>
	/// While the tutorial runs, the start and select-mission steps (re)start it, and the go-mission
	/// step shows the customize menu button.
	/// </summary>
	private void detectTutorial()
	{
		if( GameData.GetTutorialStatus() != GameData.TUTORIAL_FINISH )
		{
			if( EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_START
			  || EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIALSTATUS_SELECTMISSIONMENU )
			{
				EL_Singleton<UITutorial>.GetInstance().startTutorial();
			}else if( EL_Singleton<UITutorial>.GetInstance().getCurrentTutorial() == UITutorial.TUTORIAL_GO_MISSION_BT )
			{
				EL_Singleton<UITutorial>.GetInstance().displayCustomizeMenuButton();
			}
		}
	}

	private void detectDailyPresents()
	{
		// The present shows only when its flag is set and the tutorial has finished. Both branches
		// reset the scale to (0.5, 0.5, 1), so the looping scale animation always starts from the
		// same size.
		if( GameData.GetDailyPresentFlag() && GameData.GetTutorialStatus() == GameData.TUTORIAL_FINISH )
		{
			dailyPresentsObject.SetActiveRecursively(true);
			dailyPresentsObject.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			dailyPresentsObject.GetComponent<Animation>().animation.wrapMode = WrapMode.Loop;
			dailyPresentsObject.GetComponent<Animation>().animation.Play("DailyPresent_Scale");
		}else{
			dailyPresentsObject.SetActiveRecursively(false);
			dailyPresentsObject.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			dailyPresentsObject.GetComponent<Animation>().animation.Stop();
		}
	}

	/// <summary>
	/// Shows the present without checking the flag; back calls it when it finishes the tutorial.
	/// </summary>
	public void displayDaiplyPresents()
	{
		dailyPresentsObject.SetActiveRecursively(true);
		dailyPresentsObject.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		dailyPresentsObject.GetComponent<Animation>().animation.wrapMode = WrapMode.Loop;
		dailyPresentsObject.GetComponent<Animation>().animation.Play("DailyPresent_Scale");
	}

	public bool IsHavingSubMenu()
	{
		return false;
	}

	protected override void OnClose(Menu iMenu)
	{
		// Drops the reference when the tracked sub-menu is the one closing, so Close does not
		// close it a second time.
		if (mSubMenu == iMenu)
		{
			mSubMenu = null;
		}

		base.OnClose(iMenu);
	}
}
