/*
 * Runs a step-by-step tutorial overlay, with the current step held in currentTutorial. Public
 * handlers, called on UI touches, set the next step and call HandlingTutorial. HandlingTutorial
 * dispatches to a private display method, which moves the pointer, opens a dialog or grants a
 * present. Nearly every handler is skipped once the saved tutorial status equals
 * TUTORIALSTATUS_CUSTOMIZEMENU, the value finishTutorial saves, so that value marks the tutorial
 * as done. Dialogs are closed with an animation, and Update destroys each one only after the step
 * has moved past it and that animation has stopped. startTutorial must run first.
 */
using UnityEngine;

public class UITutorial : EL_Singleton<UITutorial> {
	/// <summary>
	/// Step values kept in currentTutorial. HandlingTutorial has no case for 3, 6, 9, 16 or 17, so
	/// setting any of those shows nothing new.
	/// </summary>
	public const int TUTORIALSTATUS_START = 0;
	public const int TUTORIALSTATUS_SELECTMISSIONMENU = 1;
	public const int TUTORIALSTATUS_SELECTMISSIONBUTTON = 2;
	public const int TUTORIALSTATUS_BATTLETUTORIAL = 3;
	public const int TUTORIALSTATUS_CUSTOMIZEMENU = 4;
	public const int TUTORIALSTATUS_SELECTWEAPONMENU = 6;
	public const int TUTORIALSTATUS_WEAPONLISTMENU = 7;
	public const int TUTORIALSTATUS_WEAPONEQUIPTING = 9;
	public const int TUTORIALSTATUS_WEAPONEQUIPTED = 10;
	public const int TUTORIALSTATUS_END1 = 11;
	public const int TUTORIALSTATUS_DISPCOINPRESENT = 12;
	public const int TUTORIALSTATUS_DISPBOOSTERPRESENT = 13;
	public const int TUTORIALSTATUS_DISPDROPPRESENT = 14;
	public const int TUTORIALSTATUS_BACK2MAIN1 = 15;
	public const int TUTORIALSTATUS_BACK2MAIN2 = 16;
	public const int TUTORIALSTATUS_FINISHED = 17;
	public const int TUTORIAL_GO_MISSION_BT = TUTORIALSTATUS_BATTLETUTORIAL;
	public const int TUTORIAL_CUSTOMIZE_MENU_BT = TUTORIALSTATUS_CUSTOMIZEMENU;
	public const int TUTORIAL_ENHANCE_INFO = TUTORIALSTATUS_BACK2MAIN1;
	/// <summary>
	/// Argument to animateMenuButtonContainer. Any value other than DIALOG_OPEN plays the close
	/// animation.
	/// </summary>
	public const int DIALOG_OPEN = 0;
	public const int DIALOG_CLOSE = 1;
	
	/// <summary>
	/// Z given to the dimming background whenever a dialog opens. The pointer is placed at -1300.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -1200.0f;
	
	/// <summary>
	/// Step shown by HandlingTutorial. It starts at 0 (TUTORIALSTATUS_START) unless Unity has
	/// serialized another value.
	/// </summary>
	public int currentTutorial;
	
	public GameObject pointerObject;
	public GameObject tutorialStartObject;
	public GameObject tutorialEnd1Object;
	/// <summary>
	/// Each Finished flag is set only once that dialog's close has been requested. Update checks
	/// the flag, so a dialog is not destroyed merely because the step has reached the right value.
	/// </summary>
	private bool tutorialEnd1Finished = false;
	public GameObject tutorialDispCoinPresentObject;
	private bool tutorialDispCoinPresentFinished = false;
	public GameObject tutorialDispBoosterPresentObject;
	private bool tutorialDispBoosterPresentFinished = false;
	public GameObject tutorialDispDropPresentObject;
	private bool tutorialDispDropPresentFinished = false;
	
	public SpriteText presentTitleText;
	public SpriteText coinText;
	public SpriteText coinDescText;
	public SpriteText boosterText;
	public SpriteText boosterDescText;
	public SpriteText dropText;
	public SpriteText dropDescText;
	public SpriteText coinStatusText;
	public SpriteText boosterStatusText;
	public SpriteText dropStatusText;
	
	public GameObject blackBgWindowPrefab;
	/// <summary>
	/// Single live background instance, created on demand by displayBlackBg.
	/// </summary>
	private GameObject blackBgWindowObject = null;

	public GameObject tutorialStartArrowObject;
	public GameObject tutorialEnd1ArrowObject;
	public GameObject tutorialCoinPresentArrowObject;
	public GameObject tutorialBoosterPresentArrowObject;
	public GameObject tutorialDropPresentArrowObject;
	
	protected override void Initialize()
	{
	}
	
	public void startTutorial(){
		// Activates every overlay object before choosing a path. If the saved status already marks
		// the tutorial as done, it tears everything down; otherwise it localizes the texts and
		// shows the current step.
		dispHideAllObject(true);
		if(GameData.GetTutorialStatus() == UITutorial.TUTORIALSTATUS_CUSTOMIZEMENU){
			destroyAllObject();
		}else{
			localize();
			HandlingTutorial();
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The start dialog is destroyed as soon as the battle step is reached, without waiting for
		// its animation.
		if(currentTutorial == UITutorial.TUTORIALSTATUS_BATTLETUTORIAL && tutorialStartObject != null){
			Destroy(tutorialStartObject);
		}
		// Each present dialog is destroyed on the step after its own. The check repeats every
		// frame until its close animation stops playing.
		if(tutorialEnd1Object != null && currentTutorial == TUTORIALSTATUS_DISPCOINPRESENT){
			if(!tutorialEnd1Object.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") && tutorialEnd1Finished){
				Destroy(tutorialEnd1Object);
			}
		}
		if(tutorialDispCoinPresentObject != null && currentTutorial == TUTORIALSTATUS_DISPBOOSTERPRESENT){
			if(!tutorialDispCoinPresentObject.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") && tutorialDispCoinPresentFinished){
				Destroy(tutorialDispCoinPresentObject);
			}
		}
		if(tutorialDispBoosterPresentObject != null && currentTutorial == TUTORIALSTATUS_DISPDROPPRESENT){
			if(!tutorialDispBoosterPresentObject.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") && tutorialDispBoosterPresentFinished){
				Destroy(tutorialDispBoosterPresentObject);
			}
		}
		if(tutorialDispDropPresentObject != null && currentTutorial == TUTORIALSTATUS_BACK2MAIN1){
			if(!tutorialDispDropPresentObject.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close") && tutorialDispDropPresentFinished){
				Destroy(tutorialDispDropPresentObject);
			}
		}
	}

	// チュートリアルスタート画面の表示
	private void displayTutorialStart(){
		// Hides the pointer because the start dialog's own arrow takes its place. That arrow is
		// looped before it is played.
		pointerObject.SetActiveRecursively(false);
		animateMenuButtonContainer(tutorialStartObject,DIALOG_OPEN);
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		tutorialStartArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		tutorialStartArrowObject.GetComponent<Animation>().Play("PointerAnimation");
	}
	
	// チュートリアルスタート画面のタッチ
	public void tutorialStartWindowTouched(){
		// Starts the close animation first and then advances to step 1, which shows the pointer.
		// The background is removed last.
		animateMenuButtonContainer(tutorialStartObject,DIALOG_CLOSE);
		currentTutorial = TUTORIALSTATUS_SELECTMISSIONMENU;
		HandlingTutorial();
		destroyBlackBg();
	}
	
	//ミッション選択画面 ミッションメニューボタンの表示
	private void displayMissionMenu(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			pointerObject.SetActiveRecursively(true);
			// Hand-placed local position of the mission menu button. Each step below moves the
			// pointer to its own fixed coordinates.
			pointerObject.transform.localPosition = new Vector3(338f,115f,-1300f);
			pointerObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		}
	}
	
	//ミッション選択画面 ミッションメニューのタッチ
	public void goMissionButtonTutorial(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			currentTutorial = TUTORIALSTATUS_SELECTMISSIONBUTTON;
			HandlingTutorial();
		}
	}
	
	//ミッション選択画面 ミッションボタンの表示
	private void displayMissionButton(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			pointerObject.transform.localPosition = new Vector3(-218f,31f,-1300f);
		}
	}
	
	//バトルチュートリアル
	public void goBattleTutorial(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			// Sets the step without calling HandlingTutorial, so nothing new is displayed. The
			// next Update sees this step and destroys the start dialog.
			pointerObject.SetActiveRecursively(false);
			currentTutorial = TUTORIALSTATUS_BATTLETUTORIAL;
		}
	}
	
	//チュートリアルクリア３ボタン表示
	public void displayCustomizeMenuButton(){
		// Public and also reached through HandlingTutorial's CUSTOMIZEMENU case. It re-shows the
		// pointer that goBattleTutorial hid.
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			pointerObject.SetActiveRecursively(true);
			pointerObject.transform.localPosition = new Vector3(338f,-76f,-1300f);
		}
	}
	
	//武器リストボタン タッチ
	public void goWeaponListTutorial(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			currentTutorial = TUTORIALSTATUS_WEAPONLISTMENU;
			HandlingTutorial();
		}
	}

	//武器リストメニュー 表示
	private void displayWeaponListButton(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			pointerObject.transform.localPosition = new Vector3(248f,-55f,-1300f);
		}
	}
	
	//武器リストメニュー タッチ
	public void goWeaponEquiptTutorial(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			// Jumps to WEAPONEQUIPTED (10), skipping WEAPONEQUIPTING (9), which has no display
			// case.
			currentTutorial = TUTORIALSTATUS_WEAPONEQUIPTED;
			HandlingTutorial();
		}
	}

	//武器装着ボタン表示
	private void displayWeaponEquiptButton(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			pointerObject.transform.localPosition = new Vector3(174f,-122f,-1300f);
		}
	}
	
	//チュートリアル選択１終了
	public void goTutorialEnd1(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			currentTutorial = TUTORIALSTATUS_END1;
			HandlingTutorial();
		}
	}

	//チュートリアル終了１の表示
	private void displayTutorialEnd1(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			pointerObject.SetActiveRecursively(false);
			// Same pattern as the start dialog: the pointer is hidden, the dialog opens over the
			// dimming background, and its arrow loops.
			animateMenuButtonContainer(tutorialEnd1Object,DIALOG_OPEN);
			displayBlackBg(BLACKBG_WINDOW_ZPOS);
			tutorialEnd1ArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			tutorialEnd1ArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	//コインプレゼント表示
	public void goDisplayCoinPresent(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			// The close animation starts here, and the Finished flag lets Update destroy the
			// dialog once the step is 12 and the animation is over. The coin dialog opens in the
			// same call.
			animateMenuButtonContainer(tutorialEnd1Object,DIALOG_CLOSE);
			currentTutorial = TUTORIALSTATUS_DISPCOINPRESENT;
			HandlingTutorial();
			tutorialEnd1Finished = true;
			SoundPool.PlaySE("GET");
		}
	}
	
	//コインプレゼント表示
	private void displayCoinPresent(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			animateMenuButtonContainer(tutorialDispCoinPresentObject,DIALOG_OPEN);
			// Adds 5 to the saved coins every time this method runs. "{0:000}" pads to at least
			// three digits, so 7 shows as "007" and 1234 stays "1234".
			int coin = GameData.GetCoin() + 5;
			GameData.SetCoin(coin);
			coinStatusText.Text = string.Format("{0:000}",coin);
			tutorialCoinPresentArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			tutorialCoinPresentArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	
	//ブースターインベントリプレゼント閉
	public void goDisplayBoosterPresent(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			animateMenuButtonContainer(tutorialDispCoinPresentObject,DIALOG_CLOSE);
			currentTutorial = TUTORIALSTATUS_DISPBOOSTERPRESENT;
			HandlingTutorial();
			SoundPool.PlaySE("GET");
			tutorialDispCoinPresentFinished = true;
		}
	}
	
	//ブースターインベントリプレゼント表示
	private void displayBoosterPresent(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			animateMenuButtonContainer(tutorialDispBoosterPresentObject,DIALOG_OPEN);
			// Sets the booster count to exactly 1 rather than adding to it, and shows "001".
			GameData.SetBoost(1);
			boosterStatusText.Text = string.Format("{0:000}",1);
			tutorialBoosterPresentArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			tutorialBoosterPresentArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	
	//ドロップユニット閉
	public void goDisplayDropPresent(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			animateMenuButtonContainer(tutorialDispBoosterPresentObject,DIALOG_CLOSE);
			currentTutorial = TUTORIALSTATUS_DISPDROPPRESENT;
			HandlingTutorial();
			SoundPool.PlaySE("GET");
			tutorialDispBoosterPresentFinished = true;
		}
	}
	
	//ドロップユニットプレゼント表示
	private void displayDropPresent(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			animateMenuButtonContainer(tutorialDispDropPresentObject,DIALOG_OPEN);
			// Sets the drop count to exactly 1, the same way the booster is set.
			GameData.SetDrop(1);
			dropStatusText.Text = string.Format("{0:000}",1);
			tutorialDropPresentArrowObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			tutorialDropPresentArrowObject.GetComponent<Animation>().Play("PointerAnimation");
		}
	}
	
	
	//ドロップユニット閉　戻るボタン
	public void goBack2Main1(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			// Last present dialog closed. The background, created for the end-1 dialog and kept
			// through all three presents, is removed here.
			animateMenuButtonContainer(tutorialDispDropPresentObject,DIALOG_CLOSE);
			currentTutorial = TUTORIALSTATUS_BACK2MAIN1;
			HandlingTutorial();
			tutorialDispDropPresentFinished = true;
			destroyBlackBg();
		}
	}

	//戻るボタン
	private void displayBack2Main1(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			pointerObject.SetActiveRecursively(true);
			// Points at the back button. finishTutorial is expected on its touch.
			pointerObject.transform.localPosition = new Vector3(46f,176f,-1300f);
		}
	}
	
	//チュートリアル終了
	public void finishTutorial(){
		if(GameData.GetTutorialStatus() != TUTORIALSTATUS_CUSTOMIZEMENU){
			//チュートリアル状態を保存
			GameData.SetTutorialStatus(TUTORIALSTATUS_CUSTOMIZEMENU);
			currentTutorial = TUTORIALSTATUS_FINISHED;
			// Opens the stage at index 1 of the stage list and stores that status before the save.
			StageData data = EL_Singleton<StageDataList>.GetInstance().stageArray[1];
			data.setPlayStatus(StageData.IS_OPEN);
			EL_Singleton<GameData>.GetInstance().saveStageStatus(data);
			GameData.Save(false);
			Native.TrackPageView("TUTOLIAL");
			// Removes all overlay objects and this component, so no further step can run.
			destroyAllObject();
		}
	}
	
	//チュートリアル状態制御
	public void HandlingTutorial(){
		// Only display methods are called here; the step itself is always changed by the caller
		// before this runs.
		switch(currentTutorial){
		case TUTORIALSTATUS_START: //０
			displayTutorialStart();
			break;
		case TUTORIALSTATUS_SELECTMISSIONMENU: //１
			displayMissionMenu();
			break;
		case TUTORIALSTATUS_SELECTMISSIONBUTTON: //２
			displayMissionButton();
			break;
		case TUTORIALSTATUS_CUSTOMIZEMENU:
			displayCustomizeMenuButton();
			break;
		case TUTORIALSTATUS_WEAPONLISTMENU: //７
			displayWeaponListButton();
			break;
		case TUTORIALSTATUS_WEAPONEQUIPTED:
			displayWeaponEquiptButton();
			break;
		case TUTORIALSTATUS_END1: //１１
			displayTutorialEnd1();
			break;
		case TUTORIALSTATUS_DISPCOINPRESENT: //１２
			displayCoinPresent();
			break;
		case TUTORIALSTATUS_DISPBOOSTERPRESENT: //１３
			displayBoosterPresent();
			break;
		case TUTORIALSTATUS_DISPDROPPRESENT: //１４
			displayDropPresent();
			break;
		case TUTORIALSTATUS_BACK2MAIN1: //１５
			displayBack2Main1();
			break;
		}
	}
	
	// アニメーション　ダイアログオープン・クローズ
	private void animateMenuButtonContainer(GameObject menuButtonContainer, int openOrClose){
		// Both animations must exist on the container. Update's IsPlaying check uses the same
		// close clip name.
		Animation menuAnimation = menuButtonContainer.GetComponent<Animation>();
		if(openOrClose == DIALOG_OPEN){
			menuAnimation.Play("DroppedPartsListMenu_Open");
		}else{
			menuAnimation.Play("DroppedPartsListMenu_Close");
		}
	}
	
	// 文字列を現在の言語に対応した物に変更
	private void localize(){
		// Fills the present dialog texts from string keys for the current language.
		presentTitleText.Text = GameString.GetString("Presents");
		coinText.Text = GameString.GetString("PresentCoin");
		coinDescText.Text = GameString.GetString("PrecentCoinDesc");
		boosterText.Text = GameString.GetString("PresentBooster");
		boosterDescText.Text = GameString.GetString("PresentBoosterDesc");
		dropText.Text = GameString.GetString("PresentDrop");
		dropDescText.Text = GameString.GetString("PresentDropDesc");
	}
	
	public int getCurrentTutorial(){
		return currentTutorial;
	}
	
	/// <summary>
	/// Destroy(this) removes only this component, not its GameObject. Unity carries out each
	/// Destroy at the end of the frame.
	/// </summary>
	public void destroyAllObject(){
		Destroy(pointerObject);
		Destroy(tutorialStartObject);
		Destroy(tutorialEnd1Object);
		Destroy(tutorialDispCoinPresentObject);
		Destroy(tutorialDispBoosterPresentObject);
		Destroy(tutorialDispDropPresentObject);
		Destroy(this);
	}
	
	public void dispHideAllObject(bool dispHide){
		// SetActiveRecursively also applies to children. true shows the pointer and all five
		// dialogs; false hides them.
		pointerObject.SetActiveRecursively(dispHide);
		tutorialStartObject.SetActiveRecursively(dispHide);
		tutorialEnd1Object.SetActiveRecursively(dispHide);
		tutorialDispCoinPresentObject.SetActiveRecursively(dispHide);
		tutorialDispBoosterPresentObject.SetActiveRecursively(dispHide);
		tutorialDispDropPresentObject.SetActiveRecursively(dispHide);
	}
	
	public void displayBlackBg( float zpos ){
		// Unity's overloaded == treats a destroyed object as null, so after destroyBlackBg a fresh
		// instance is created here.
		if ( blackBgWindowObject == null ) {
			blackBgWindowObject = Instantiate( blackBgWindowPrefab ) as GameObject;
		}
		blackBgWindowObject.transform.position = new Vector3( 0.0f, 0.0f, zpos );
		// Sized at 1.5 times the screen so it covers the whole view with margin. For example,
		// 960x640 becomes 1440x960.
		blackBgWindowObject.GetComponent<UIButton>().SetSize( Screen.width * 1.5f, Screen.height * 1.5f ); 
	}
	
	public void destroyBlackBg() { 
		// The field is not cleared. The null test in displayBlackBg still works because a
		// destroyed object compares equal to null.
		if ( blackBgWindowObject != null )
			Destroy( blackBgWindowObject ); 
	}
}
