/*
 * Runs the detail popup for one selected part. setPartsButton reads the part from the pressed list
 * button and shows its name and icon. It also shows either the slash and blunt defense grades or
 * the weapon type. updateDifferences shows the player's current totals beside the totals with this
 * part swapped in. Start sets the localized equip label and places a black backdrop. On Equip, the
 * window resets the same-type equipped button on the visible page, saves the outgoing and incoming
 * part statuses, stores the new part id and refreshes the main menu. Both buttons then start the
 * close animation, and Update destroys menuBackground once that clip stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartsDetailWindow : MonoBehaviour {
	/// <summary>
	/// These values select the clip in animateDetailWindowContainer, and any value other than
	/// DETAILWINDOW_OPEN plays the close clip.
	/// </summary>
	public const int DETAILWINDOW_OPEN = 0;
	public const int DETAILWINDOW_CLOSE = 1;
	
	/// <summary>
	/// These are matched against the pressed button's GameObject name in
	/// OnPartsDetailWindowButtonPressed.
	/// </summary>
	private const string BACK_BUTTON="BackButton";
	private const string EQUIP_BUTTON="EquipButton";
	
	/// <summary>
	/// Z position that Start passes to displayBlackBg for the backdrop.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -1200f;
	
	private UIButton partsButton;
	private AbstractPartsData partsData;
	
	public GameObject partsImageObject;
	public BluntSlashDef slashDefObject;
	public BluntSlashDef bluntDefObject;
	public GameObject weaponTypeObject;
	public GameObject menuBackground;
	
	/// <summary>
	/// Each string takes the old value as {0} and the new value as {1}. The new value gets one
	/// color tag when it is higher and another when it is lower. When the values are equal, it
	/// stays in the first color.
	/// </summary>
	private string increase = "[#3B2213]{0} -> [#FF0000]{1}";
	private string decrease = "[#3B2213]{0} -> [#0000FF]{1}";
	private string noDifference = "[#3B2213]{0} -> {1}";
	
	private GameObject partsListContainerObject;
	
	public SpriteText HPDifferenceText;
	public SpriteText ATKDifferenceText;
	public SpriteText DEFDifferenceText;
	public SpriteText BARDifferenceText;
	public SpriteText partsTitleText;
	
	private GameObject parentWindow;
	
	/// <summary>
	/// Set by either button, and polled every frame by Update.
	/// </summary>
	private bool isClosing=false;
	
	public SpriteText equipButtonText;
	
	public GameObject blackBgWindowPrefab;
	/// <summary>
	/// A single backdrop instance per window, created on first use by displayBlackBg.
	/// </summary>
	private GameObject blackBgWindowObject;
	
	// Use this for initialization
	public void Start () {
		applyLocalize();
		
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
	}
	
	// Update is called once per frame
	public void Update () {
		if(isClosing){
			
			// While closing, each frame checks whether the close clip is still playing, and
			// menuBackground is destroyed once it has stopped.
			if(!menuBackground.GetComponent<Animation>().IsPlaying("DroppedPartsListMenu_Close")){
				//animation遷移がCloseになっていれば
				Destroy(menuBackground);						
			}
		
		}
	}
	
	/// <summary>
	/// The button must carry a PartsButton whose partsButtonParent has been linked, which
	/// PartsButtonParent.Start does. The part read here drives every later method, including the
	/// totals, the equip path and decideWeaponType.
	/// </summary>
	public void setPartsButton(UIButton uiButton){//どのパーツを選択したか設定する
		partsButton=uiButton;
		partsData = uiButton.GetComponent<PartsButton>().partsButtonParent.getPartsData();
		
		partsTitleText.Text = partsData.nameEn;
		
		//パーツ画像をセットする
		string filePath = AbstractPartsData.getTextureDirectory(partsData.getPartsType())+partsData.getPartsIconName();
		Util.changeTexture(partsImageObject, filePath);
		
		//防御力を表示する
		decideWeaponType();
	}
	
	public void setPartsListContainer(GameObject partsListContainerObject){
		this.partsListContainerObject=partsListContainerObject;
	}
	
	//ステータスの差分を表示する
	public void updateDifferences(){
		// Compares each current player stat with the total computed as if this part replaced the
		// equipped part in its slot.
		setStatusDifference(HPDifferenceText,GameData.currentPlayerData.hp,getTotalHP());
		setStatusDifference(ATKDifferenceText,GameData.currentPlayerData.atk,getTotalAtk());
		setStatusDifference(DEFDifferenceText,GameData.currentPlayerData.def,getTotalDef());
		setStatusDifference(BARDifferenceText,GameData.currentPlayerData.barrier,getTotalBarrier());
	}
	
	/// <summary>
	/// For example, old 40 and new 55 uses the increase format, giving "40 -&gt; 55" with the
	/// second value in the higher-value color.
	/// </summary>
	private void setStatusDifference(SpriteText spText, int oldPoint, int newPoint){
		if(newPoint>oldPoint){
			spText.Text=string.Format(increase,oldPoint,newPoint);
		}else if(newPoint<oldPoint){
			spText.Text=string.Format(decrease,oldPoint,newPoint);
		}else{
			spText.Text=string.Format(noDifference,oldPoint,newPoint);
		}
	}
	
	public void OnPartsDetailWindowButtonPressed(UIButton uiButton) {
        if (uiButton.name == BACK_BUTTON)
        {
            // Until the tutorial is finished, Back does nothing, with no sound, no close and no
            // backdrop removal.
            if(GameData.GetTutorialStatus()!=GameData.TUTORIAL_FINISH){
                return;
            }
            
            SoundPool.PlaySE("CANCEL");
            isClosing=true;
            animateDetailWindowContainer(menuBackground,DETAILWINDOW_CLOSE);
            
            
        
            
            destroyBlackBg();
        
        }else if (uiButton.name == EQUIP_BUTTON)
        {
            // Order matters here. The same-type equipped button on this page is demoted to opened
            // first. activateEquippedButton then marks the selected button. If the selected part
            // was already equipped, it would otherwise be left showing as opened.
            List<GameObject> currentList = partsListContainerObject.GetComponent<PartsListContainer>().getCurrentPartsButtonList();
            updateCurrentPagePartsButtons(currentList);
            
            // Runs before updatePlayerStatus, so the part it reads from currentPlayerData is the
            // one being taken off, before the slot ids change.
            updatePartsStatus();//装備パーツのプレイヤーステータス更新
            partsButton.GetComponent<PartsButton>().partsButtonParent.activateEquippedButton();//今使っているパーツの状態更新
            updatePlayerStatus();//複数の装備状態の更新
            
            // Reloads the main menu parameters after updatePlayerStatus has saved the new
            // equipment.
            updateMainMenuInfo();
            parentWindow.GetComponent<Menu_MainMenu>().changePlayerEquipment();
            
            isClosing=true;
            animateDetailWindowContainer(menuBackground,DETAILWINDOW_CLOSE);
            
            
            // Advances the tutorial once an equip has happened.
            EL_Singleton<UITutorial>.GetInstance().goTutorialEnd1();
            
            SoundPool.PlaySE("EQUIP");
            
            destroyBlackBg();
		}
		
	}
	
	
	/// <summary>
	/// Only buttons on the current page of the list are checked. Each EQUIPPED button of the same
	/// part type is switched to opened, and its part is saved as IS_OPENED.
	/// </summary>
	private void updateCurrentPagePartsButtons(List<GameObject> partsButtonList){
	
	    //装備を変更した開始設定する
		foreach (GameObject partsObject in partsButtonList){
			PartsButtonParent pbp = partsObject.GetComponent<PartsButtonParent>();
			AbstractPartsData data = pbp.getPartsData();
			
			// The type test keeps the equipped parts of other slots untouched.
			if(pbp.getFlag()==PartsButtonParent.PARTSBUTTON_EQUIPPED && partsData.getPartsType() == data.getPartsType()){
				pbp.activateOpenButton();
				data.setCollectStatus(AbstractPartsData.IS_OPENED);
				EL_Singleton<GameData>.GetInstance().savePartsStatus(data);
			}
		}
	
	}

	
	
	//セーブデータでのパーツ状況を更新設定する
	private void updatePartsStatus(){
		// Takes the part currently in the slot matching the selected part's type. Any type other
		// than head, body, arm or leg falls to the weapon slot.
		AbstractPartsData equippedPartsData=null;
		
		switch(partsData.getPartsType()){
			case AbstractPartsData.PARTSTYPE_HEAD :
				equippedPartsData = GameData.currentPlayerData.head;
				break;
			case AbstractPartsData.PARTSTYPE_BODY :
				equippedPartsData = GameData.currentPlayerData.body;
				break;
			case AbstractPartsData.PARTSTYPE_ARM :
				equippedPartsData = GameData.currentPlayerData.arm;
				break;
			case AbstractPartsData.PARTSTYPE_LEG :
				equippedPartsData = GameData.currentPlayerData.leg;
				break;
			default: //WeaponData
				equippedPartsData = GameData.currentPlayerData.weapon;;
				break;
		}//装備を変更した際に外される現在のパーツ
		
		
		// If the slot is empty, neither status is changed and only an error is logged. In that
		// case the new part is not saved as IS_EQUIPPED.
		if(equippedPartsData!=null){
			equippedPartsData.setCollectStatus(AbstractPartsData.IS_OPENED);
			EL_Singleton<GameData>.GetInstance().savePartsStatus(equippedPartsData);
			Debug.Log("set "+equippedPartsData.id+" to IS_OPENED");
			
			partsData.setCollectStatus(AbstractPartsData.IS_EQUIPPED);
			EL_Singleton<GameData>.GetInstance().savePartsStatus(partsData);
			Debug.Log("set "+partsData.id+" to IS_EQUIPPED");
		}else{
			Debug.Log("ERROR! equipting parts is null!!");
		}
		
	}
	
	
	/*
	 * 装備変更にどのパーツが装備されたか設定する
	 * 
	 * */
	private void updatePlayerStatus(){
		// Writes the selected id into the matching slot id, then calls setEquipments and saves the
		// player data. The weapon slot again acts as the default for any other type.
		switch(partsData.getPartsType()){
			case AbstractPartsData.PARTSTYPE_HEAD :
				GameData.currentPlayerData.headparts_id=partsData.id;
				Debug.Log("head parts changed: "+partsData.id);
				break;
			case AbstractPartsData.PARTSTYPE_BODY :
				GameData.currentPlayerData.bodyparts_id=partsData.id;
				Debug.Log("body parts changed: "+partsData.id);
				break;
			case AbstractPartsData.PARTSTYPE_ARM :
				GameData.currentPlayerData.armparts_id=partsData.id;
				Debug.Log("arm parts changed: "+partsData.id);
				break;
			case AbstractPartsData.PARTSTYPE_LEG :
				GameData.currentPlayerData.legparts_id=partsData.id;
				Debug.Log("leg parts changed: "+partsData.id);
				break;
			default: //WeaponData
				Debug.Log("weapon parts changed: "+partsData.id);
				GameData.currentPlayerData.weaponparts_id=partsData.id;
				break;
		}
	
		GameData.currentPlayerData.setEquipments();
		GameData.SavePlayerData();
	}
	
	
	private void updateCurrentList(){
	}
	
	private void updateMainMenuInfo(){
		parentWindow.GetComponent<Menu_MainMenu>().loadPlayerParameters();
	}
	
	
	/// <summary>
	/// Any value other than DETAILWINDOW_OPEN plays the close clip.
	/// </summary>
	public void animateDetailWindowContainer(GameObject detailWindow, int openOrClose){
		Animation animation = detailWindow.GetComponent<Animation>();
		if(openOrClose == PartsDetailWindow.DETAILWINDOW_OPEN){
			animation.Play("DroppedPartsListMenu_Open");
		}else{
			animation.Play("DroppedPartsListMenu_Close");
		}
		
	}
	
	
	//黒背景窓を出現させる
	public void displayBlackBg(float zpos){
        // Created only once, so later calls just move and resize the existing backdrop.
        if (blackBgWindowObject == null) {
			blackBgWindowObject = Instantiate(blackBgWindowPrefab) as GameObject;
		}
		
		blackBgWindowObject.transform.position = new Vector3(0.0f, 0.0f,zpos);
		
		Debug.Log("displayBlackBg: "+Screen.width+", "+Screen.height);
		// Sized to 1.5 times the screen in each direction, so a 1280×720 screen gives 1920×1080.
		blackBgWindowObject.GetComponent<UIButton>().SetSize(Screen.width*1.5f, Screen.height*1.5f);
	}
	
	//黒背景の窓を閉じる
	public void destroyBlackBg(){
		if(blackBgWindowObject!=null){
			Destroy(blackBgWindowObject);
		}
	}
	
	
	//武器にブラントやスラッシュの属性が置かれていればブラント／スラッシュの文字を表示し、
	//武器種表記を消す
	private void decideWeaponType(){
		// Non-weapon parts show both defense grade rows and hide the weapon type. Weapon parts
		// hide the grade rows and pass the part to WeaponTypeDisplay, which requires a weapon-type
		// part to be a WeaponData instance or the cast throws.
		if(partsData.getPartsType()!=AbstractPartsData.PARTSTYPE_WEAPON){
			slashDefObject.gameObject.SetActiveRecursively(true);
			bluntDefObject.gameObject.SetActiveRecursively(true);
			
			slashDefObject.setPartsData(partsData);
			bluntDefObject.setPartsData(partsData);
			
			weaponTypeObject.SetActiveRecursively(false);
		}else{
			slashDefObject.gameObject.SetActiveRecursively(false);
			bluntDefObject.gameObject.SetActiveRecursively(false);
			
			weaponTypeObject.GetComponent<WeaponTypeDisplay>().setWeaponType((WeaponData)partsData);
			
		}
			
	}
	
	//装備変更後のステータス計算（ダメージ計算から）TotalHP,Atk,Def,Barrier毎
	private int getTotalHP(){
		// Sums the five slots of currentPlayerData, using the selected part's value in place of
		// the slot that matches its class. For example, a head part with hp 30 plus body 20, arm
		// 10, leg 15 and weapon 5 gives 80. The slot is chosen by runtime class, not getPartsType.
		// A part of none of these classes gives 0. The four non-replaced slots must be non-null.
		int retVal=0;
		if(partsData is HeadPartsData){
			retVal = partsData.hp+GameData.currentPlayerData.body.hp+GameData.currentPlayerData.arm.hp+GameData.currentPlayerData.leg.hp+GameData.currentPlayerData.weapon.hp;
		}else if(partsData is BodyPartsData){
			retVal = GameData.currentPlayerData.head.hp+partsData.hp+GameData.currentPlayerData.arm.hp+GameData.currentPlayerData.leg.hp+GameData.currentPlayerData.weapon.hp;
		}else if(partsData is ArmPartsData){
			retVal = GameData.currentPlayerData.head.hp+GameData.currentPlayerData.body.hp+partsData.hp+GameData.currentPlayerData.leg.hp+GameData.currentPlayerData.weapon.hp;
		}else if(partsData is LegPartsData){
			retVal = GameData.currentPlayerData.head.hp+GameData.currentPlayerData.body.hp+GameData.currentPlayerData.arm.hp+partsData.hp+GameData.currentPlayerData.weapon.hp;
		}else if(partsData is WeaponData){
			retVal = GameData.currentPlayerData.head.hp+GameData.currentPlayerData.body.hp+GameData.currentPlayerData.leg.hp+GameData.currentPlayerData.arm.hp+partsData.hp;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Same substitution as getTotalHP, applied to atk.
	/// </summary>
	private int getTotalAtk(){
		int retVal=0;
		if(partsData is HeadPartsData){
			retVal = partsData.atk+GameData.currentPlayerData.body.atk+GameData.currentPlayerData.arm.atk+GameData.currentPlayerData.leg.atk+GameData.currentPlayerData.weapon.atk;
		}else if(partsData is BodyPartsData){
			retVal = GameData.currentPlayerData.head.atk+partsData.atk+GameData.currentPlayerData.arm.atk+GameData.currentPlayerData.leg.atk+GameData.currentPlayerData.weapon.atk;
		}else if(partsData is ArmPartsData){
			retVal = GameData.currentPlayerData.head.atk+GameData.currentPlayerData.body.atk+partsData.atk+GameData.currentPlayerData.leg.atk+GameData.currentPlayerData.weapon.atk;
		}else if(partsData is LegPartsData){
			retVal = GameData.currentPlayerData.head.atk+GameData.currentPlayerData.body.atk+GameData.currentPlayerData.arm.atk+partsData.atk+GameData.currentPlayerData.weapon.atk;
		}else if(partsData is WeaponData){
			retVal = GameData.currentPlayerData.head.atk+GameData.currentPlayerData.body.atk+GameData.currentPlayerData.leg.atk+GameData.currentPlayerData.arm.atk+partsData.atk;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Same substitution as getTotalHP, applied to def.
	/// </summary>
	private int getTotalDef(){
		int retVal=0;
		if(partsData is HeadPartsData){
			retVal = partsData.def+GameData.currentPlayerData.body.def+GameData.currentPlayerData.arm.def+GameData.currentPlayerData.leg.def+GameData.currentPlayerData.weapon.def;
		}else if(partsData is BodyPartsData){
			retVal = GameData.currentPlayerData.head.def+partsData.def+GameData.currentPlayerData.arm.def+GameData.currentPlayerData.leg.def+GameData.currentPlayerData.weapon.def;
		}else if(partsData is ArmPartsData){
			retVal = GameData.currentPlayerData.head.def+GameData.currentPlayerData.body.def+partsData.def+GameData.currentPlayerData.leg.def+GameData.currentPlayerData.weapon.def;
		}else if(partsData is LegPartsData){
			retVal = GameData.currentPlayerData.head.def+GameData.currentPlayerData.body.def+GameData.currentPlayerData.arm.def+partsData.def+GameData.currentPlayerData.weapon.def;
		}else if(partsData is WeaponData){
			retVal = GameData.currentPlayerData.head.def+GameData.currentPlayerData.body.def+GameData.currentPlayerData.leg.def+GameData.currentPlayerData.arm.def+partsData.def;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Same substitution as getTotalHP, applied to barrier.
	/// </summary>
	private int getTotalBarrier(){
		int retVal=0;
		if(partsData is HeadPartsData){
			retVal = partsData.barrier+GameData.currentPlayerData.body.barrier+GameData.currentPlayerData.arm.barrier+GameData.currentPlayerData.leg.barrier+GameData.currentPlayerData.weapon.barrier;
		}else if(partsData is BodyPartsData){
			retVal = GameData.currentPlayerData.head.barrier+partsData.barrier+GameData.currentPlayerData.arm.barrier+GameData.currentPlayerData.leg.barrier+GameData.currentPlayerData.weapon.barrier;
		}else if(partsData is ArmPartsData){
			retVal = GameData.currentPlayerData.head.barrier+GameData.currentPlayerData.body.barrier+partsData.barrier+GameData.currentPlayerData.leg.barrier+GameData.currentPlayerData.weapon.barrier;
		}else if(partsData is LegPartsData){
			retVal = GameData.currentPlayerData.head.barrier+GameData.currentPlayerData.body.barrier+GameData.currentPlayerData.arm.barrier+partsData.barrier+GameData.currentPlayerData.weapon.barrier;
		}else if(partsData is WeaponData){
			retVal = GameData.currentPlayerData.head.barrier+GameData.currentPlayerData.body.barrier+GameData.currentPlayerData.leg.barrier+GameData.currentPlayerData.arm.barrier+partsData.barrier;
		}
		
		return retVal;
	}
	
	private void applyLocalize(){
		equipButtonText.Text = GameString.GetString("Equip");
	}
	
	public GameObject getParentWindow() {
		return parentWindow;
	}

	/// <summary>
	/// The parent window must carry Menu_MainMenu, because the equip path calls
	/// loadPlayerParameters and changePlayerEquipment on it.
	/// </summary>
	public void setParentWindow(GameObject parentWindow) {
		this.parentWindow=parentWindow;
	}
}
