// The scene that Unity would load: the objects the game's code expects, their serialized fields filled
// as the scene and its prefabs fill them, and the game data from src/Data/GameData.json. The art is
// missing: references to art get blank placeholder objects. One generic rule (Fill) and short tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Build fills the scene from the tables below in a fixed order, and Player reads the result back
/// through GUIRoot, the two cameras and PathOf; only Build and Button create objects here, while
/// Fill and Placeholder grow the tree as fields demand it.
/// </summary>
public static class Scene
{
	// The scene's objects: path -> components. Menus are added by name (Menus).
	static readonly (string path, Type[] components)[] Objects = {
		("GameManager", new[] { typeof(GameManager) }),
		("GameData", new[] { typeof(GameData) }),
		("GameData/StageDataList", new[] { typeof(StageDataList) }),
		("GameData/HeadPartsDataList", new[] { typeof(HeadPartsDataList) }),
		("GameData/BodyPartsDataList", new[] { typeof(BodyPartsDataList) }),
		("GameData/ArmPartsDataList", new[] { typeof(ArmPartsDataList) }),
		("GameData/LegPartsDataList", new[] { typeof(LegPartsDataList) }),
		("GameData/WeaponDataList", new[] { typeof(WeaponDataList) }),
		("GameData/EnemyDataList", new[] { typeof(EnemyDataList) }),
		("GameData/EnemyEncounterList", new[] { typeof(EnemyEncounterList) }),
		("GameData/WeaponEncounterList", new[] { typeof(WeaponEncounterList) }),
		("GameString", new[] { typeof(GameString) }),
		("SoundPool", new[] { typeof(SoundPool) }),
		("EL_InputManager", new[] { typeof(EL_InputManager) }),
		("GameSystem", new[] { typeof(GameSystem), typeof(Controller) }),
		("GameSystem/MainCamera", new[] { typeof(Camera) }),
		("GameSystem/Player1", new[] { typeof(PlayerManager) }),
		("GameSystem/Player2", new[] { typeof(PlayerManager) }),
		("GUI/BattleTutorial", new[] { typeof(BattleTutorial) }),
		("GameSystem/DebugInfo", new[] { typeof(DebugInfo) }),
		("GUI", new[] { typeof(GUIManager) }),
		("GUI/UICamera", new[] { typeof(Camera) }),
		("GUI/MenuManager", new[] { typeof(MenuManager) }),
		("GUI/MainMenu/CoinStatus/CoinBg/Text", new[] { typeof(SpriteText) }),
		("GUI/MenuManager/GameInfo/GameInfo", new[] { typeof(GameInfo) }),
		("GUI/MenuManager/GameInfo/GameInfo/P1_Won/Won", new Type[0]),
		("GUI/MenuManager/GameInfo/GameInfo/P2_Won/Won", new Type[0]),
		("GUI/MenuManager/GameInfo/GameInfo/ItemDropNum/Text", new[] { typeof(SpriteText) }),
		("GUI/UITutorial", new[] { typeof(UITutorial) }),
		("GUI/UITutorial/tutorialStartObject/tutorialStartArrowObject", new Type[0]),
		("GUI/UITutorial/tutorialEnd1Object/presentTitleText", new Type[0]), ("GUI/UITutorial/tutorialEnd1Object/tutorialEnd1ArrowObject", new Type[0]),
		("GUI/UITutorial/tutorialDispCoinPresentObject/coinText", new Type[0]), ("GUI/UITutorial/tutorialDispCoinPresentObject/coinDescText", new Type[0]),
		("GUI/UITutorial/tutorialDispCoinPresentObject/tutorialCoinPresentArrowObject", new Type[0]),
		("GUI/UITutorial/tutorialDispBoosterPresentObject/boosterText", new Type[0]), ("GUI/UITutorial/tutorialDispBoosterPresentObject/boosterDescText", new Type[0]),
		("GUI/UITutorial/tutorialDispBoosterPresentObject/tutorialBoosterPresentArrowObject", new Type[0]),
		("GUI/UITutorial/tutorialDispDropPresentObject/dropText", new Type[0]), ("GUI/UITutorial/tutorialDispDropPresentObject/dropDescText", new Type[0]),
		("GUI/UITutorial/tutorialDispDropPresentObject/tutorialDropPresentArrowObject", new Type[0]),
		("GUI/MainMenu/CoinStatus/BoostBg/Text", new[] { typeof(SpriteText) }), ("GUI/MainMenu/CoinStatus/DropBg/Text", new[] { typeof(SpriteText) }),
		("ItemShop", new[] { typeof(ItemShop) }),
		("ED", new[] { typeof(ED) }),
		("OP", new[] { typeof(OP) }),
		("GUI/MissionSelectMenu/MissionControlContainer/MissionButtonContainer", new[] { typeof(MissionButtonContainer), typeof(Animation) }),
	};

	// One child of the GUI root per menu that the code opens by name.
	static readonly (string name, Type menu)[] Menus = {
		("StartMenu", typeof(Menu_StartMenu)), ("MainMenu", typeof(Menu_MainMenu)), ("OptionMenu", typeof(Menu_OptionMenu)),
		("HelpMenu", typeof(Menu_HelpMenu)), ("ShopMenu", typeof(Menu_ShopMenu)), ("MissionSelectMenu", typeof(Menu_SelectMissionMenu)),
		("PauseMenu", typeof(Menu_PauseMenu)), ("AlertWindow", typeof(Menu_AlertMenu)), ("ItemBuyWindow", typeof(Menu_ItemBuyMenu)),
		("ItemUsedWindow", typeof(Menu_ItemUsedMenu)), ("DailyPresentWindow", typeof(Menu_DailyPresentMenu)), ("DebugMenu", typeof(Menu_DebugMenu)),
		("BattleStartWindow2", typeof(Menu_BattleStartMenu2)), ("ContinueWindow", typeof(Menu_ContinueMenu)),
		("ContinueConfirmWindow", typeof(Menu_ContinueConfirmMenu)), ("BattleResultWindow", typeof(Menu_BattleResultMenu)),
		("StageClearWindow", typeof(Menu_StageClearMenu)), ("DroppedItemListWindow", typeof(Menu_DroppedItemListMenu)),
		("WeaponCategoryWindow", typeof(WeaponCategoryWindow)), ("Tips", typeof(Tips)), ("WorldMenu", typeof(Menu_WorldMenu)),
	};

	// Paths the code finds under an object of a type: path -> components of the last object.
	static readonly (Type owner, string path, Type[] components)[] Paths = {
		(typeof(Menu_MainMenu), "CoinStatus/CoinBg/Text", new[] { typeof(SpriteText) }),
		(typeof(Menu_MainMenu), "CoinStatus/BoostBg/Text", new[] { typeof(SpriteText) }),
		(typeof(Menu_MainMenu), "CoinStatus/DropBg/Text", new[] { typeof(SpriteText) }),
		(typeof(Menu_MainMenu), "CustomizeGear/PlayerModelParent/ModelUI", new[] { typeof(ExtendFlickRotation) }),
		(typeof(Menu_MainMenu), "CustomizeGear/PlayerStatusBg/ATKImage/PlayerATK", new[] { typeof(SpriteText) }),
		(typeof(Menu_MainMenu), "CustomizeGear/PlayerStatusBg/BARImage/PlayerBAR", new[] { typeof(SpriteText) }),
		(typeof(Menu_MainMenu), "CustomizeGear/PlayerStatusBg/DEFImage/PlayerDEF", new[] { typeof(SpriteText) }),
		(typeof(Menu_MainMenu), "CustomizeGear/PlayerStatusBg/HPImage/PlayerHP", new[] { typeof(SpriteText) }),
		(typeof(Menu_SelectMissionMenu), "CoinStatus/CoinBg/Text", new[] { typeof(SpriteText) }),
		(typeof(Menu_SelectMissionMenu), "CoinStatus/BoostBg/Text", new[] { typeof(SpriteText) }),
		(typeof(Menu_SelectMissionMenu), "CoinStatus/DropBg/Text", new[] { typeof(SpriteText) }),
		(typeof(Menu_SelectMissionMenu), "MissionControlContainer/StagePages", new Type[0]),
		(typeof(Menu_SelectMissionMenu), "MissionControlContainer/MissionButtonContainer", new[] { typeof(MissionButtonContainer) }),
		(typeof(MissionButtonContainer), "CoinStatus/CoinBg/Text", new[] { typeof(SpriteText) }),
		(typeof(PlayerManager), "Model", new Type[0]),
		(typeof(PartsButtonParent), "newButton/NewIcon", new[] { typeof(Animation) }),
		(typeof(PartsButtonParent), "newButton/newIconText", new[] { typeof(SpriteText) }),
		(typeof(PartsButtonParent), "equippedButton/equippedIconText", new[] { typeof(SpriteText) }),
		(typeof(PartsListContainer), "BackButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsBackNextButton) }),
		(typeof(PartsListContainer), "NextButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsBackNextButton) }),
		(typeof(PartsListContainer), "BackMenuButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(CustomizeBackButton) }),
		(typeof(PartsListContainer), "headObject/headText", new[] { typeof(SpriteText) }),
		(typeof(PartsListContainer), "bodyObject/bodyText", new[] { typeof(SpriteText) }),
		(typeof(PartsListContainer), "armObject/armText", new[] { typeof(SpriteText) }),
		(typeof(PartsListContainer), "legObject/legText", new[] { typeof(SpriteText) }),
		(typeof(PartsDetailWindow), "BackButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsDetailWindowButtons) }),
		(typeof(PartsDetailWindow), "EquipButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsDetailWindowButtons) }),
		(typeof(PartsDetailWindow), "EquipButton/equipButtonText", new[] { typeof(SpriteText) }),
		(typeof(WeaponTypeDisplay), "typeSlash/typeSlashTxt", new[] { typeof(SpriteText) }),
		(typeof(WeaponTypeDisplay), "typeBlunt/typeBluntTxt", new[] { typeof(SpriteText) }),
		(typeof(Menu_MainMenu), "HeadButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsCategoryButton) }),
		(typeof(Menu_MainMenu), "BodyButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsCategoryButton) }),
		(typeof(Menu_MainMenu), "ArmButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsCategoryButton) }),
		(typeof(Menu_MainMenu), "LegButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsCategoryButton) }),
		(typeof(Menu_MainMenu), "WeaponButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsCategoryButton) }),
		(typeof(MissionButton), "starContainerObject/star1Object", new Type[0]), (typeof(MissionButton), "starContainerObject/star2Object", new Type[0]),
		(typeof(MissionButton), "starContainerObject/star3Object", new Type[0]),
		(typeof(Menu_BattleResultMenu), "dropAffectedImage/dropAffectedText", new[] { typeof(SpriteText) }),
		(typeof(BattleEnemyParts), "dropUsedPopupObject/dropUsedText", new[] { typeof(SpriteText) }),
	};

	// Paths the code finds under a referenced object (Type.field): path -> components of the last object.
	static readonly Dictionary<string, (string path, Type[] components)> FieldPaths = new Dictionary<string, (string path, Type[] components)> {
		{ "PartsListContainer.partsDetailWindowPrefab", ("PartsDetailWindow", new[] { typeof(PartsDetailWindow) }) },
		{ "CoinCountUpControl.coinCounterPrefab", ("Text", new[] { typeof(SpriteText) }) },
	};

	// Components that a referenced object carries beyond the placeholder's (Type.field).
	static readonly Dictionary<string, Type[]> FieldComponents = new Dictionary<string, Type[]> {
		{ "Menu_MainMenu.coinCountUpControlObject", new[] { typeof(CoinCountUpControl) } },
		{ "Menu_MainMenu.partsListContainerPrefab", new[] { typeof(PartsListContainer) } },
		{ "Menu_SelectMissionMenu.missionButtonPrefab", new[] { typeof(MissionButton), typeof(MissionButtonOnPress), typeof(UIButton) } },
		{ "Menu_SelectMissionMenu.missionButtonPrefabMidBoss", new[] { typeof(MissionButton), typeof(MissionButtonOnPress), typeof(UIButton) } },
		{ "Menu_SelectMissionMenu.missionButtonPrefabBigBoss", new[] { typeof(MissionButton), typeof(MissionButtonOnPress), typeof(UIButton) } },
		{ "MissionButton.bossImage", new[] { typeof(UIButton) } },
		{ "Menu_BattleStartMenu2.stageNum_hundreds", new[] { typeof(NumberImage) } }, { "Menu_BattleStartMenu2.stageNum_tenth", new[] { typeof(NumberImage) } },
		{ "Menu_BattleStartMenu2.stageNum_ones", new[] { typeof(NumberImage) } },
		{ "GameInfo.mGuardButton", new[] { typeof(BoxCollider) } },
		{ "Menu.blackBgWindowPrefab", new[] { typeof(UIButton), typeof(BoxCollider) } },
		{ "UITutorial.blackBgWindowPrefab", new[] { typeof(UIButton), typeof(BoxCollider) } },
		{ "PartsDetailWindow.blackBgWindowPrefab", new[] { typeof(UIButton), typeof(BoxCollider) } },
		{ "PartsListContainer.partsButtonPrefab", new[] { typeof(PartsButtonParent) } },
		{ "PartsListContainer.partsButtonContainer", new[] { typeof(Animation) } },
		{ "PartsButtonParent.touchDetectButton", new[] { typeof(BoxCollider), typeof(UIButton), typeof(PartsButton) } },
		{ "PartsButtonParent.imageUIButtonObject", new[] { typeof(UIButton) } },
		{ "PartsDetailWindow.weaponTypeObject", new[] { typeof(WeaponTypeDisplay) } },
		{ "Menu_StageClearMenu.enemyPartsImagePrefab", new[] { typeof(BattleEnemyParts) } }, { "BattleEnemyParts.knownPartsObject", new[] { typeof(UIButton) } },
		{ "Menu_StageClearMenu.FBTWBlackScreen", new[] { typeof(UIButton), typeof(FBTWBackButtonController) } }, { "ED.mBlack", new[] { typeof(BoxCollider), typeof(UIButton) } },
	};

	// Objects that show a sprite of the missing art (Type.field): a blank texture named after the field.
	static readonly HashSet<string> Sprites = new HashSet<string> {
		"PartsButtonParent.newButton", "PartsButtonParent.openedButton", "PartsButtonParent.equippedButton", "PartsButtonParent.lockedButton",
		"BluntSlashDef.gradeAObject", "BluntSlashDef.gradeBObject", "BluntSlashDef.gradeCObject", "BluntSlashDef.gradeDObject", "BluntSlashDef.gradeEObject",
		"UITutorial.pointerObject", "UITutorial.tutorialStartArrowObject", "UITutorial.tutorialEnd1ArrowObject", "UITutorial.tutorialCoinPresentArrowObject",
		"UITutorial.tutorialBoosterPresentArrowObject", "UITutorial.tutorialDropPresentArrowObject",
		"Menu_MainMenu.partsNewIcon", "Menu_MainMenu.weaponNewIcon", "Menu_MainMenu.dailyPresentsObject", "Menu_DailyPresentMenu.boosterImage", "Menu_DailyPresentMenu.dropImage",
	};

	// Referenced objects that are buttons the scene wires to a method of the referring component (Type.field -> method).
	static readonly Dictionary<string, string> Wiring = new Dictionary<string, string> {
		{ "CoinCountUpControl.coinCounterPrefab", "OnCoinCounterDialogPressed" },
	};

	// The app's store (its billing plugin's settings): product ids in ItemShop's ITEMINDEX_* order, and
	// the object and method that receive a paid purchase.
	static readonly string[] Products = {
		ItemShop.ADS_REMOVER, ItemShop.ITEM_COIN1, ItemShop.ITEM_COIN2, ItemShop.ITEM_COIN3, ItemShop.ITEM_COIN4,
		ItemShop.ITEM_BOOSTER1, ItemShop.ITEM_BOOSTER2, ItemShop.ITEM_BOOSTER3, ItemShop.ITEM_BOOSTER4,
		ItemShop.ITEM_DROP1, ItemShop.ITEM_DROP2, ItemShop.ITEM_DROP3, ItemShop.ITEM_DROP4,
	};

	// Referenced objects that are prefabs though their field's name does not say so (Type.field).
	static readonly HashSet<string> Prefabs = new HashSet<string> { "Menu_StageClearMenu.FBTWBlackScreen" };

	// Referenced objects that show a picture (Type.field -> the art's name; the art itself is missing).
	static readonly Dictionary<string, string> Images = new Dictionary<string, string> {
		{ "MissionButton.star1Object", "star" }, { "MissionButton.star2Object", "star" }, { "MissionButton.star3Object", "star" },
		{ "MissionButton.newObject", "new" },
		{ "NumberImage.zero", "0" }, { "NumberImage.one", "1" }, { "NumberImage.two", "2" }, { "NumberImage.three", "3" }, { "NumberImage.four", "4" },
		{ "NumberImage.five", "5" }, { "NumberImage.six", "6" }, { "NumberImage.seven", "7" }, { "NumberImage.eight", "8" }, { "NumberImage.nine", "9" },
		{ "NumberImage.slash", "/" }, { "Menu_BattleStartMenu2.defeatIcons", "defeat" }, { "Menu_BattleStartMenu2.rareIcons", "rare" },
		{ "BattleTutorial.mPage1", "page1" }, { "BattleTutorial.mTap", "tap" }, { "BattleTutorial.mSwipe", "swipe" }, { "BattleTutorial.mGuard", "guard" },
		{ "BattleTutorial.mBS", "backstep" }, { "BattleTutorial.mSpe", "special" }, { "BattleTutorial.mSwipeH", "swipe" }, { "BattleTutorial.mPointer", "pointer" },
		{ "Menu_BattleResultMenu.dropAffectedImage", "drop unit" }, { "Menu_BattleStartMenu2.dropUsedImage", "drop unit" }, { "BattleEnemyParts.dropUsedPopupObject", "drop unit" },
		{ "ED.mThank", "thank you" }, { "BattleEnemyParts.bonusObject", "bonus" }, { "Menu_StageClearMenu.starObject1", "star" }, { "Menu_StageClearMenu.starObject2", "star" }, { "Menu_StageClearMenu.starObject3", "star" },
	};

	// Buttons that the scene wires to a script's method (path -> script, method); with no script, a menu's own
	// button, which reaches the menu as an EZGUI_Button. Missing ones are made.
	static readonly (string path, Type script, string method)[] Wired = {
		("GUI/BattleStartWindow2/ScreenTapButton", null, null),
		("GUI/MenuManager/GameInfo/GameInfo/mBSButton", typeof(GameSystem), "OnPressedBS"),
		("GUI/MenuManager/GameInfo/GameInfo/PauseButton", typeof(GameSystem), "OnPressedPause"),
		("GUI/MenuManager/GameInfo/GameInfo/P1_EX", typeof(GameInfo), "OnP1ExPressed"),
		("GUI/BattleTutorial/mPage1", typeof(BattleTutorial), "OnPage1Pressed"),
		("GUI/BattleTutorial/mBg", typeof(BattleTutorial), "OnPage1Pressed"),
		("GUI/UITutorial/tutorialStartObject/StartTouchButton", typeof(UITutorial), "tutorialStartWindowTouched"),
		("GUI/UITutorial/tutorialEnd1Object/End1TouchButton", typeof(UITutorial), "goDisplayCoinPresent"),
		("GUI/UITutorial/tutorialDispCoinPresentObject/CoinPresentButton", typeof(UITutorial), "goDisplayBoosterPresent"),
		("GUI/UITutorial/tutorialDispBoosterPresentObject/BoosterPresentButton", typeof(UITutorial), "goDisplayDropPresent"),
		("GUI/UITutorial/tutorialDispDropPresentObject/DropPresentButton", typeof(UITutorial), "goBack2Main1"),
		("GUI/ShopMenu/CoinTouchScreen", null, null), ("GUI/ShopMenu/BoosterTouchScreen", null, null), ("GUI/ShopMenu/DropTouchScreen", null, null),
		("GUI/ShopMenu/AdTouchScreen", null, null), ("GUI/DailyPresentWindow/ButtonReceive", null, null),
		("ED/mBlack", typeof(ED), "OnPressed"),
	};

	// Where the scene puts an object (path -> local position); the rest sit at their parent's origin.
	// Pop-up windows sit in front of the black background that they put behind them (at z -1200 or -150).
	static readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3> {
		{ "GUI/AlertWindow", new Vector3(0f, 0f, -1300f) }, { "GUI/ItemBuyWindow", new Vector3(0f, 0f, -1300f) },
		{ "GUI/ItemUsedWindow", new Vector3(0f, 0f, -1300f) }, { "GUI/ContinueConfirmWindow", new Vector3(0f, 0f, -1300f) },
		{ "GUI/DailyPresentWindow", new Vector3(0f, 0f, -1300f) }, { "GUI/WeaponCategoryWindow", new Vector3(0f, 0f, -1300f) },
		{ "GUI/Tips", new Vector3(0f, 0f, -1300f) }, { "partsDetailWindowPrefab", new Vector3(0f, 0f, -1300f) },
		{ "GUI/UITutorial/tutorialStartObject", new Vector3(0f, 0f, -1300f) }, { "GUI/UITutorial/tutorialEnd1Object", new Vector3(0f, 0f, -1300f) },
		{ "GUI/UITutorial/tutorialDispCoinPresentObject", new Vector3(0f, 0f, -1300f) },
		{ "GUI/UITutorial/tutorialDispBoosterPresentObject", new Vector3(0f, 0f, -1300f) },
		{ "GUI/UITutorial/tutorialDispDropPresentObject", new Vector3(0f, 0f, -1300f) },
		{ "GUI/BattleResultWindow", new Vector3(0f, 0f, -200f) }, { "GUI/StageClearWindow", new Vector3(0f, 0f, -200f) },
		{ "GUI/ContinueWindow", new Vector3(0f, 0f, -200f) }, { "GUI/BattleStartWindow2", new Vector3(0f, 0f, -200f) },
		{ "GUI/PauseMenu", new Vector3(0f, 0f, -200f) }, { "GUI/DroppedItemListWindow", new Vector3(0f, 0f, -300f) },
		{ "GUI/MenuManager/GameInfo/GameInfo/mGuardButton", new Vector3(-330f, -170f, 0f) },
		{ "GameSystem/Player2/mParts0", new Vector3(0f, 2.6f, 0f) }, { "GameSystem/Player2/mParts1", new Vector3(0f, 1.2f, 0f) },
	};

	// Array lengths the code indexes (Type.field).
	static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> {
		{ "PlayerManager.mParts", 3 }, { "PlayerManager.HitEffectPoint", 2 }, { "PlayerManager.mHitEffect", 9 },
		{ "GameSystem.mAudioSource", 10 }, { "OP.mAudioSource", 10 },
		{ "Menu_OptionMenu.button", 4 }, { "Menu_OptionMenu.buttonText", 4 }, { "Menu_HelpMenu.HelpButtons", 4 },
		{ "Menu_BattleStartMenu2.enemyFaceImages", 3 }, { "Menu_BattleStartMenu2.defeatIcons", 3 }, { "Menu_BattleStartMenu2.rareIcons", 3 },
		{ "ItemShop.RemovedAds", 1 },
	};

	// References between the scene's own objects that are not the only one of their type (Type.field -> path; ".." the referring object's parent,
	// "." the object itself (a prefab's own component), or the name of its child).
	static readonly Dictionary<string, string> Links = new Dictionary<string, string> {
		{ "GameSystem.mPlayer1", "GameSystem/Player1" }, { "GameSystem.mPlayer2", "GameSystem/Player2" },
		{ "GameSystem.myPlayer", "GameSystem/Player1" }, { "GameSystem.mCamera", "GameSystem/MainCamera" },
		{ "BattleTutorial.mCamera", "GameSystem/MainCamera" }, { "OP.mCamera", "GameSystem/MainCamera" },
		{ "GameInfo.mUICamera", "GUI/UICamera" }, { "OP.UICamera", "GUI/UICamera" },
		{ "GameData.stageDataList", "GameData/StageDataList" },
		{ "UITutorial.coinStatusText", "GUI/MainMenu/CoinStatus/CoinBg/Text" }, { "UITutorial.boosterStatusText", "GUI/MainMenu/CoinStatus/BoostBg/Text" },
		{ "UITutorial.dropStatusText", "GUI/MainMenu/CoinStatus/DropBg/Text" },
		{ "CoinCountUpControl.mainMenuCoinText", "GUI/MainMenu/CoinStatus/CoinBg/Text" },
		{ "PlayerManager.mModel", "Model" },
		{ "GameSystem/Player1.mRival", "GameSystem/Player2" }, { "GameSystem/Player2.mRival", "GameSystem/Player1" },
		{ "Menu_SelectMissionMenu.missionButtonContainer", "GUI/MissionSelectMenu/MissionControlContainer/MissionButtonContainer" },
		{ "MissionButtonOnPress.missionButton", "." },
		{ "PartsButton.partsButtonParent", ".." }, { "PartsDetailWindow.menuBackground", ".." },
		{ "Menu_MainMenu.debugModeObject", "DebugButton" },
		{ "Menu_ContinueMenu.buyButtonObject", "BuyButton" },
	};

	// Buttons the scene names and wires to their menu, the elements of an array field (Type.field -> names).
	static readonly Dictionary<string, string[]> ButtonNames = new Dictionary<string, string[]> {
		{ "Menu_OptionMenu.button", new[] { "BgmOn", "BgmOff", "SeOn", "SeOff" } },
		{ "Menu_HelpMenu.HelpButtons", new[] { "ButtonFlow", "ButtonOper", "ButtonCust", "ButtonItem" } },
	};

	// Array elements that lie under the same element of another array field of their object (Type.field -> field).
	static readonly Dictionary<string, string> Under = new Dictionary<string, string> {
		{ "Menu_OptionMenu.buttonText", "button" },
	};

	// Initial active state of referenced objects that the scene saves otherwise than active (Type.field -> active).
	static readonly Dictionary<string, bool> Active = new Dictionary<string, bool> {
		{ "OP.mSpecialBG", false }, { "UITutorial.pointerObject", false },
	};

	// Dialogs that the scene saves closed (at scale 0) and that pop open and closed by scaling (Type.field).
	static readonly HashSet<string> Popups = new HashSet<string> {
		"UITutorial.tutorialStartObject", "UITutorial.tutorialEnd1Object", "UITutorial.tutorialDispCoinPresentObject",
		"UITutorial.tutorialDispBoosterPresentObject", "UITutorial.tutorialDispDropPresentObject",
	};

	// The scene's tuning values (Type.field -> value; null where the scene leaves a field empty).
	static readonly Dictionary<string, object> Values = new Dictionary<string, object> {
		{ "Menu.DisableOnClose", true },
		{ "GameSystem.BattleTime", 60 }, { "GameSystem.TIME_UP_FRAME", 120 }, { "GameSystem.RESULT_FRAME", 120 }, { "GameSystem.CNT_MOVE", 10 },
		{ "BattleTutorial.WAIT_TIME", 60 }, { "OP/mPlayer.mRival", null },
		{ "GUIManager.BasedResolution", new Vector2(800f, 480f) },
		{ "partsDetailWindowPrefab/PartsDetailWindow/bluntDefObject.isSlashGrade", false },
		{ "Menu_DroppedItemListMenu.starObject1", null }, { "Menu_DroppedItemListMenu.starObject2", null }, { "Menu_DroppedItemListMenu.starObject3", null },
	};

	/// <summary>
	/// Set once per Build to the object at "GUI"; Player uses it to tell GUI objects, projected
	/// through UICamera, from world objects projected through MainCamera.
	/// </summary>
	public static GameObject GUIRoot { get; private set; }
	/// <summary>
	/// The camera at "GUI/UICamera"; Player turns GUI objects into screen points with it, and
	/// Visible hides every GUI object while this camera's object is inactive.
	/// </summary>
	public static Camera UICamera { get; private set; }
	/// <summary>
	/// The camera at "GameSystem/MainCamera", used for tap, swipe and hold targets outside the GUI
	/// root.
	/// </summary>
	public static Camera MainCamera { get; private set; }

	/// <summary>
	/// Build runs its steps in this order: objects from the tables, the cameras, the JSON data, the
	/// field filling, the wired buttons and last the positions, so each step can rely on everything
	/// the steps before it made.
	/// </summary>
	public static void Build()
	{
		// All objects below are made between BeginScene and EndScene, including the placeholders
		// that Fill adds.
		Engine.BeginScene();
		// Each product id becomes Property.BundleIdentifier + "g." + id, kept in the Products
		// order, because the next line picks the ads-removal product by the ITEMINDEX_ADDREMOVE
		// index into this same array.
		AndroidPlugin.InAppBillingHelper.Products = Products.Select(id => Property.BundleIdentifier + "g." + id).ToArray();
		AndroidPlugin.InAppBillingHelper.AdsRemovalProduct = AndroidPlugin.InAppBillingHelper.Products[ItemShop.ITEMINDEX_ADDREMOVE];
		// The receiver is named "ItemShop", the name of the root object that the Objects table
		// gives the ItemShop component.
		AndroidPlugin.InAppBillingHelper.ReceiverObject = "ItemShop";
		AndroidPlugin.InAppBillingHelper.ReceiverMethod = "buyItem";
		// Every Resources load now goes through Assets.Load, which builds a blank GameObject and
		// returns null for any other requested type.
		Resources.Provider = Assets.Load;
		// Maps each path to its object; Make memoizes through it, and Links and Wired look paths
		// up in it later.
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		// Objects come first and Make creates missing parents on the way: "GUI/BattleTutorial"
		// comes before "GUI", so GUI is first made bare and its own entry then adds GUIManager to
		// that same object.
		foreach (var (path, components) in Objects) { AddComponents(Make(made, path), components); }
		// A menu whose path an Objects entry has already built, such as GUI/MainMenu or
		// GUI/MissionSelectMenu, gets its menu component on that existing object.
		foreach (var (name, menu) in Menus) { Make(made, "GUI/" + name).AddComponent(menu); }
		GUIRoot = made["GUI"];
		UICamera = made["GUI/UICamera"].GetComponent<Camera>();
		// Orthographic and placed at z -2000, so a GUI object at z 0 lies 2000 in front of the
		// camera, while a pop-up placed at z -1300 lies 700 away and is hit first by Player's
		// covering raycast.
		UICamera.orthographic = true;
		UICamera.transform.position = new Vector3(0f, 0f, -2000f);
		MainCamera = made["GameSystem/MainCamera"].GetComponent<Camera>();
		// LoadData must run here: it finds its targets among the objects already made, and because
		// Fill leaves non-null fields alone, the values it loads survive the filling.
		LoadData();
		// Component types from the game's assembly that occur exactly once among the built
		// objects; Fill uses them to fill fields by type and Wired uses them as targets. Distinct
		// is needed because a parent's GetComponentsInChildren also returns its children's
		// components. PlayerManager occurs twice, which is why its references go through Links
		// instead. The set is fixed here, so placeholders made later never join it.
		Dictionary<Type, Component> unique = made.Values.SelectMany(o => o.GetComponentsInChildren<Component>()).Distinct()
			.GroupBy(c => c.GetType()).Where(g => g.Count() == 1 && g.Key.Assembly == typeof(GameData).Assembly).ToDictionary(g => g.Key, g => g.First());
		// Seeded with every component built so far; Fill and Placeholder enqueue the components
		// they add, so the loop runs until nothing new appears. A component may come around more
		// than once, and a later pass leaves the fields it already set, apart from Values entries,
		// which it writes again.
		Queue<Component> todo = new Queue<Component>(made.Values.SelectMany(o => o.GetComponentsInChildren<Component>()).Distinct());
		while (todo.Count > 0) { Fill(todo.Dequeue(), made, unique, todo); }
		// The parent must already be in made, or the lookup throws. For
		// "GUI/ShopMenu/CoinTouchScreen" the parent is GUI/ShopMenu and the name CoinTouchScreen.
		foreach (var (path, script, method) in Wired) {
			GameObject parent = made[path.Substring(0, path.LastIndexOf('/'))];
			string name = path.Substring(path.LastIndexOf('/') + 1);
			// An existing child, such as one AddButtons made from a menu's constant, is kept;
			// otherwise Button makes one.
			GameObject go = parent.transform.Find(name) != null ? parent.transform.Find(name).gameObject : Button(parent, name);
			// Entries with a script set the target from unique, so each listed script type must
			// occur exactly once in the scene; entries with no script only make sure the button
			// exists.
			if (script != null) { go.GetComponent<UIButton>().scriptWithMethodToInvoke = (MonoBehaviour)unique[script]; go.GetComponent<UIButton>().methodToInvoke = method; }
		}
		// Runs after the filling so objects made by Fill, such as the tutorial dialogs, are placed
		// as well; ToArray takes a snapshot, and positions are matched by the full PathOf string.
		foreach (GameObject go in Engine.SceneObjects.ToArray()) { if (Positions.ContainsKey(PathOf(go))) { go.transform.localPosition = Positions[PathOf(go)]; } }
		Engine.EndScene();
	}

	/// <summary>
	/// Builds a path once and reuses it: for "a/b/c" with nothing made yet, it makes a, then b
	/// under a, then c under b, and records all three paths.
	/// </summary>
	static GameObject Make(Dictionary<string, GameObject> made, string path)
	{
		GameObject go;
		if (made.TryGetValue(path, out go)) { return go; }
		int slash = path.LastIndexOf('/');
		go = new GameObject(path.Substring(slash + 1));
		// A path with no slash gives -1 here and becomes a root object.
		if (slash > 0) { go.transform.parent = Make(made, path.Substring(0, slash)).transform; }
		made[path] = go;
		return go;
	}

	static void AddComponents(GameObject go, IEnumerable<Type> components)
	{
		// Types already on the object are skipped, so an object named by several table entries
		// does not get the same component twice.
		foreach (Type t in components) { if (go.GetComponent(t) == null) { go.AddComponent(t); } }
	}

	// The generic rule: every serialized field the scene leaves empty is filled as Unity would fill it.
	static void Fill(Component c, Dictionary<string, GameObject> made, Dictionary<Type, Component> unique, Queue<Component> todo)
	{
		// Paths entries apply to the owner type and to every type derived from it, and Place makes
		// whatever part of the path is missing; they run before the fields so that links and
		// Descendant can find those objects.
		Type type = c.GetType();
		foreach (var (owner, path, components) in Paths) {
			if (owner.IsAssignableFrom(type)) { Place(c.transform, path, components, todo); }
		}
		// Menus get a button for each of their constant button names before their fields are
		// filled.
		if (c is Menu) { AddButtons(c, todo); }
		// Only public instance fields are considered, and only those declared by the game's own
		// types, so fields declared by engine base classes are skipped.
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.DeclaringType.Assembly != typeof(GameData).Assembly) { continue; }
			// A key naming the object's path wins over one naming its type: "OP/mPlayer.mRival"
			// applies only to the component on the object at OP/mPlayer. Otherwise the type and
			// its bases are searched in Values.
			string key = Values.ContainsKey(PathOf(c.gameObject) + "." + f.Name) ? PathOf(c.gameObject) + "." + f.Name : Key(f, type);
			object value;
			// Values are set even over an existing value, and a null entry clears the field and
			// stops here, so that field never gets a placeholder.
			if (key != null && Values.TryGetValue(key, out value)) { f.SetValue(c, value); continue; }
			// A field that already holds a value is kept; the one exception is an empty array
			// whose field has an ArraySizes entry, which is built again at its listed size. The ??
			// "" keeps ContainsKey from receiving null.
			if (f.GetValue(c) != null && !(f.GetValue(c) is Array a0 && a0.Length == 0 && ArraySizes.ContainsKey(Key(f, type, ArraySizes) ?? ""))) { continue; }
			// As with Values, a link keyed by the object's path, such as
			// "GameSystem/Player1.mRival", takes priority over one keyed by type.
			string link = Links.ContainsKey(PathOf(c.gameObject) + "." + f.Name) ? PathOf(c.gameObject) + "." + f.Name : Key(f, type, Links);
			// ".." gives the parent, "." the component's own object, a made path that object, and
			// anything else a child found by name; "PlayerManager.mModel" finds the "Model" child
			// that Paths placed under each PlayerManager earlier in this call. Convert then
			// returns what the field's type asks for.
			if (link != null) { f.SetValue(c, Convert(Links[link] == ".." ? c.transform.parent.gameObject : Links[link] == "." ? c.gameObject : made.ContainsKey(Links[link]) ? made[Links[link]] : c.transform.Find(Links[link]).gameObject, f.FieldType)); continue; }
			Type ft = f.FieldType;
			// A component field whose type has a single instance in the scene points at that
			// instance.
			if (typeof(Component).IsAssignableFrom(ft) && unique.ContainsKey(ft)) { f.SetValue(c, unique[ft]); continue; }
			// Arrays get their ArraySizes length, or 0; elements are named after ButtonNames, or
			// the field name plus index, so PlayerManager.mParts gives mParts0, mParts1 and
			// mParts2, and Positions lifts Player2's mParts0 to y 2.6.
			if (ft.IsArray) {
				string sizeKey = Key(f, type, ArraySizes);
				int n = sizeKey != null ? ArraySizes[sizeKey] : 0;
				string names = Key(f, type, ButtonNames), under = Key(f, type, Under);
				Array array = Array.CreateInstance(ft.GetElementType(), n);
				for (int i = 0; i < n; i++) {
					// With an Under entry, element i goes under element i of the other array
					// field: Menu_OptionMenu.buttonText[1] is placed under button[1], named
					// BgmOff. That other field must already hold at least n elements when this one
					// is filled.
					Component parent = under != null ? (Component)((Array)type.GetField(Under[under]).GetValue(c)).GetValue(i) : c;
					array.SetValue(Placeholder(parent, names != null ? ButtonNames[names][i] : f.Name + i, ft.GetElementType(), type, f, todo), i);
				}
				f.SetValue(c, array);
			} else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) || typeof(Object).IsAssignableFrom(ft)) {
				f.SetValue(c, Placeholder(c, f.Name, ft, type, f, todo));
			} else if (ft.IsClass && ft != typeof(string) && ft.GetConstructor(Type.EmptyTypes) != null) {
				f.SetValue(c, Activator.CreateInstance(ft));
			}
		}
	}

	static object Placeholder(Component owner, string name, Type type, Type ownerType, FieldInfo f, Queue<Component> todo)
	{
		// Assets of these types are created bare and named; they get no GameObject.
		if (type == typeof(Material) || type == typeof(AudioClip) || type == typeof(Texture) || type == typeof(Texture2D)) {
			Object o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
		// A field counts as a prefab when its name contains "Prefab", as blackBgWindowPrefab does,
		// or when Prefabs lists it; the Prefabs key uses the declaring type, not the owner's type.
		bool prefab = name.Contains("Prefab") || Prefabs.Contains(f.DeclaringType.Name + "." + f.Name);
		// A prefab becomes a new asset root outside the owner's tree. A ButtonNames element
		// becomes a button. Anything else reuses an object of that name already placed under the
		// owner, or becomes a new child.
		GameObject go = prefab ? Engine.NewAsset(name) : Key(f, ownerType, ButtonNames) != null ? Button(owner.gameObject, name) : (Descendant(owner.transform, name) ?? Child(owner.gameObject, name));
		// Prefab roots take their position here by field name, since a prefab's path is just that
		// name; partsDetailWindowPrefab sits at z -1300.
		if (prefab && Positions.ContainsKey(name)) { go.transform.localPosition = Positions[name]; }
		string active = Key(f, ownerType, Active);
		if (active != null) { go.active = Active[active]; }
		// The field's own type becomes a component, with Transform standing for GameObject; a
		// UIButton field, for example, gets a UIButton.
		List<Type> components = new List<Type> { type == typeof(GameObject) ? typeof(Transform) : type };
		// These types also get an Animation and a Renderer, which Popup and the art texture below
		// rely on.
		if (type == typeof(GameObject) || type == typeof(UIButton) || type == typeof(SpriteText)) { components.AddRange(new[] { typeof(Animation), typeof(Renderer) }); }
		string extra = Key(f, ownerType, FieldComponents);
		if (extra != null) { components.AddRange(FieldComponents[extra]); }
		AddAll(go, components);
		// Popups are keyed by the declaring type; a listed dialog starts closed at scale 0.
		if (Popups.Contains(f.DeclaringType.Name + "." + f.Name)) { Popup(go); }
		string under = Key(f, ownerType, FieldPaths);
		// FieldPaths adds a subtree inside the placeholder: partsDetailWindowPrefab gets a child
		// PartsDetailWindow that carries a PartsDetailWindow component.
		if (under != null) { Place(go.transform, FieldPaths[under].path, FieldPaths[under].components, todo); }
		string key = Key(f, ownerType, Images);
		// The art name comes from Images, or for a Sprites entry from the object's name:
		// PartsButtonParent.newButton shows a blank texture named "newButton", which Player prints
		// as <newButton>.
		string art = key != null ? Images[key] : Sprites.Contains(f.DeclaringType.Name + "." + f.Name) ? name : null;
		if (art != null) { go.GetComponent<Renderer>().material.mainTexture = new Texture2D { name = art }; }
		string wired = Key(f, ownerType, Wiring);
		// The button calls back into the owner: CoinCountUpControl's coinCounterPrefab gets a
		// UIButton that invokes OnCoinCounterDialogPressed on it.
		if (wired != null) { UIButton b = go.AddComponent<UIButton>(); b.scriptWithMethodToInvoke = (MonoBehaviour)owner; b.methodToInvoke = Wiring[wired]; }
		// Every component of the object, old and new alike, is queued, so the fields of the
		// placeholder's own components are filled in turn.
		foreach (Component c in go.mComponents.ToArray()) { todo.Enqueue(c); }
		// Returns the object, its Transform or its component, as the field's type asks.
		return type == typeof(GameObject) ? (object)go : type == typeof(Transform) ? go.transform : go.GetComponent(type);
	}

	// The object at that path under the root, made where missing, with these components.
	static void Place(Transform root, string path, Type[] components, Queue<Component> todo)
	{
		Transform t = root;
		// Missing steps become plain children; for
		// "CustomizeGear/PlayerStatusBg/ATKImage/PlayerATK" the three objects in between carry no
		// components and are not queued.
		foreach (string part in path.Split('/')) { t = t.Find(part) ?? Child(t.gameObject, part).transform; }
		// Components go only on the last object, and all of its components are queued for Fill.
		Enqueue(AddAll(t.gameObject, components), todo);
	}

	// A pop-up dialog: closed, with its open and close clips.
	static void Popup(GameObject go)
	{
		// At scale 0, Player's Shown treats the dialog and everything under it as hidden until its
		// open clip scales it back to one.
		go.transform.localScale = Vector3.zero;
		// Needs an Animation component on the object; Placeholder adds one for GameObject,
		// UIButton and SpriteText fields.
		go.GetComponent<Animation>().AddClip(new AnimationClip { localScale = new[] { Vector3.zero, Vector3.one } }, "DroppedPartsListMenu_Open");
		go.GetComponent<Animation>().AddClip(new AnimationClip { localScale = new[] { Vector3.one, Vector3.zero } }, "DroppedPartsListMenu_Close");
	}

	// The object of that name under the owner that a table has already placed (a field may point into the tree).
	static GameObject Descendant(Transform t, string name)
	{
		// Depth-first: a child's whole subtree is searched before the next sibling, and the first
		// match found is returned; with no match the result is null.
		foreach (Transform child in t) {
			GameObject go = child.name == name ? child.gameObject : Descendant(child, name);
			if (go != null) { return go; }
		}
		return null;
	}

	/// <summary>
	/// A plain new object under the parent at its local origin, so until Positions moves it, it
	/// shares the parent's position.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>
	/// Returns every component on the object, not just the ones added, so callers queue the whole
	/// object.
	/// </summary>
	static Component[] AddAll(GameObject go, IEnumerable<Type> components)
	{
		AddComponents(go, components);
		return go.mComponents.ToArray();
	}

	static void Enqueue(Component[] components, Queue<Component> todo) { foreach (Component c in components) { todo.Enqueue(c); } }

	// The buttons a menu tells apart by name: its constant names of buttons (XXX_BUTTON = "Name").
	static void AddButtons(Component menu, Queue<Component> todo)
	{
		// Static fields, including public and protected ones inherited from base classes, are
		// scanned for constants.
		foreach (FieldInfo f in menu.GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)) {
			// Only string constants whose names end in BUTTON or _LIST count; a constant X_BUTTON
			// = "Name" gives a button child called Name.
			if (!f.IsLiteral || f.FieldType != typeof(string) || !(f.Name.EndsWith("BUTTON") || f.Name.EndsWith("_LIST"))) { continue; }
			string name = (string)f.GetRawConstantValue();
			// A child of that name that already exists, from a table or an earlier pass, is kept
			// as it is.
			if (menu.transform.Find(name) != null) { continue; }
			Enqueue(AddAll(Button(menu.gameObject, name), new Type[0]), todo);
		}
	}

	/// <summary>
	/// Every button made here is 100 by 40, with a box collider 1 deep, which gives Player's
	/// raycasts something to hit.
	/// </summary>
	public static GameObject Button(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
		go.AddComponent<EZGUI_Button>();
		go.AddComponent<Renderer>();
		// The next line finds the EZGUI_Button just added, since the object carries no other
		// UIButton.
		go.GetComponent<UIButton>().SetSize(100f, 40f);
		return go;
	}

	/// <summary>
	/// Looks the field up in Values.
	/// </summary>
	static string Key(FieldInfo f, Type type) { return Key(f, type, Values); }

	/// <summary>
	/// Tries "Type.field" for the type and then each base type, stopping before MonoBehaviour, and
	/// returns the first key found. A Menu_MainMenu field declared in Menu is found as
	/// "Menu.blackBgWindowPrefab" once "Menu_MainMenu.blackBgWindowPrefab" misses. Names are short
	/// type names, without namespaces.
	/// </summary>
	static string Key<T>(FieldInfo f, Type type, Dictionary<string, T> table)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			if (table.ContainsKey(t.Name + "." + f.Name)) { return t.Name + "." + f.Name; }
		}
		return null;
	}

	/// <summary>
	/// Object names joined from the root down, as in "GUI/MainMenu/CoinStatus/CoinBg/Text"; a
	/// prefab's path starts with its own name.
	/// </summary>
	public static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

	static object Convert(GameObject go, Type type)
	{
		// For a component type that the object lacks, the result is null.
		return type == typeof(GameObject) ? (object)go : type == typeof(Transform) ? go.transform : go.GetComponent(type);
	}

	// src/Data/GameData.json: component type -> its fields, loaded before Awake as the scene's values.
	static void LoadData()
	{
		// IncludeFields lets the data fill public fields of nested types, not just properties.
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		using (Stream s = typeof(GameData).Assembly.GetManifestResourceStream("BatoRobo.Data.GameData.json")) {
			using JsonDocument doc = JsonDocument.Parse(s);
			foreach (JsonProperty component in doc.RootElement.EnumerateObject()) {
				// Each top-level key is the full name of a type in the game's assembly, and the
				// first scene object carrying that component gets the values; First throws when no
				// object has it.
				Type type = typeof(GameData).Assembly.GetType(component.Name);
				Component target = Engine.SceneObjects.Select(o => o.GetComponent(type)).First(c => c != null);
				foreach (JsonProperty field in component.Value.EnumerateObject()) {
					// Each inner key names a public instance field of that type, and its JSON is
					// deserialized to the field's own type.
					FieldInfo f = type.GetField(field.Name);
					f.SetValue(target, field.Value.Deserialize(f.FieldType, options));
				}
			}
		}
		// Every sound entry gets a prefab from Assets.Sound: sound effects without looping and
		// with a one-shot clip, BGMs looping with their source already playing.
		SoundPool pool = Engine.SceneObjects.Select(o => o.GetComponent<SoundPool>()).First(c => c != null);
		foreach (SoundPool.SoundKeyValuePair pair in pool.Sounds) { pair.Object = Assets.Sound(pair.ID, false); }
		foreach (SoundPool.SoundKeyValuePair pair in pool.BGMs) { pair.Object = Assets.Sound(pair.ID, true); }
	}
}
