/*
 * Drives the result window shown after a battle that recorded a new dropped part. Open pauses the
 * game and reads the last entry of the dropped-item list into droppedPartsData. It then fills the
 * name, the stat texts, the defence or weapon-type panels and the drop-item marker, all of which
 * read that field. Pressing Next closes the window and either advances to the next battle through
 * BattleLogic or opens the stage clear window after the last battle.
 */
using UnityEngine;

public class Menu_BattleResultMenu : Menu {

	public const string NEXTBUTTON = "NextButton";
	private const float BLACKBG_WINDOW_ZPOS = -150f;

	private AbstractPartsData droppedPartsData;
	public GameObject partsImage;
	public GameObject dropAffectedImage;
	public SpriteText partsDataNameText;
	public SpriteText hpText;
	public SpriteText atkText;
	public SpriteText defText;
	public SpriteText barrierText;
	public SpriteText NextText;
	public SpriteText dropAffectedText;
	public BluntSlashDef slashDef;
	public BluntSlashDef bluntDef;
	public WeaponTypeDisplay weaponTypeDisp;
	
	//-----------
	//constructor
	public Menu_BattleResultMenu(){
	}

	//--------------
	//public methods
	public override void Open(GameObject iResumeObject,bool iIsAnimation){
		base.Open(iResumeObject,iIsAnimation);
		
		mSubMenu = null;
		
		EL_Singleton<GameSystem>.GetInstance().SetPause(true);
		
		// Must run before the text and panel setup below, because each of those steps reads
		// droppedPartsData.
		getLastlyDroppedItem();
		AssignLocalizedStrings();
		slashDef.setPartsData(droppedPartsData);
		bluntDef.setPartsData(droppedPartsData);
		displayBlackBg(BLACKBG_WINDOW_ZPOS);
		decideWeaponType();
		if(GameData.getIsDropUsed()) {
			dropAffectedImage.SetActiveRecursively(true);
			// BattleEnemyParts.setPartsData later reads this flag to decide whether to show its
			// drop-used popup.
			droppedPartsData.setGivenByDropItem(true);
		}
		else {
			dropAffectedImage.SetActiveRecursively(false);
			droppedPartsData.setGivenByDropItem(false);
		}
		SoundPool.PlaySE("GET");
	}
	
	/// <summary>
	/// Uses the last element of the list, which is the newest recorded drop. With an empty list,
	/// neither the field nor the image changes.
	/// </summary>
	public void getLastlyDroppedItem() {
		System.Collections.Generic.List<string> droppedItemList = EL_Singleton<GameData>.GetInstance().getDroppedItemList();
		if(droppedItemList.Count > 0) {
			droppedPartsData = BattleLogic.detectPartsDataFromPartsId(droppedItemList[droppedItemList.Count - 1]);
			string prefPath = AbstractPartsData.getTextureDirectory(droppedPartsData.getPartsType()) + droppedPartsData.getPartsIconName(); 
			Util.changeTexture(partsImage, prefPath);
		}
	}
	
	public override void Close(bool iIsAnimation){
		if(mSubMenu != null){
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		base.Close(iIsAnimation);
		// Removes the dark backdrop that Open placed at BLACKBG_WINDOW_ZPOS.
		destroyBlackBg();
	}
	
	private void AssignLocalizedStrings() {
		partsDataNameText.Text = droppedPartsData.nameEn;
		statusTextUpdate(hpText, GameString.GetString("PartsHP"), droppedPartsData.hp);
		statusTextUpdate(atkText, GameString.GetString("PartsATK"), droppedPartsData.atk);
		statusTextUpdate(defText, GameString.GetString("PartsDEF"), droppedPartsData.def);
		statusTextUpdate(barrierText, GameString.GetString("PartsBAR"), droppedPartsData.barrier);
		NextText.Text = GameString.GetString(NEXTBUTTON);
		dropAffectedText.Text = GameString.GetString("DropAffectedText");
	}
	
	private void statusTextUpdate(SpriteText stext, string format, int val) {
		// The localized string is the format, so a format such as "HP {0}" with val 120 gives "HP
		// 120".
		stext.Text = string.Format(format, val);
	}
	
	protected override bool OnMenuButtonPressed(EZGUI_Button iButton){
		bool result = false;
		if(iButton.name == NEXTBUTTON) {
			Close(true);
			SoundPool.PlaySE("SELECT");
			// crntBattle is zero-based, so with TOTAL_BATTLES of 3, indices 0 and 1 still have a
			// next battle and index 2 goes to stage clear.
			if(EL_Singleton<GameData>.GetInstance().crntBattle + 1 < GameData.TOTAL_BATTLES) {
				BattleLogic.getInstance().initForNextBattle();
				GUIManager.OpenMenu("BattleStartWindow2", null, true, false, true);
			}
			else {
				GUIManager.OpenMenu("StageClearWindow", null, true, false, true);
			}
		}
		return result;
	}
	
	private void decideWeaponType() {
		// Non-weapon parts show the slash and blunt defence panels. Weapons hide those panels and
		// fill the weapon-type display instead, which needs the data cast to WeaponData.
		if(droppedPartsData.getPartsType() != AbstractPartsData.PARTSTYPE_WEAPON) {
			slashDef.gameObject.SetActiveRecursively(true);
			bluntDef.gameObject.SetActiveRecursively(true);
			
			slashDef.setPartsData(droppedPartsData);
			bluntDef.setPartsData(droppedPartsData);
			
			weaponTypeDisp.gameObject.SetActiveRecursively(false);
		}
		else {
			slashDef.gameObject.SetActiveRecursively(false);
			bluntDef.gameObject.SetActiveRecursively(false);
			
			weaponTypeDisp.GetComponent<WeaponTypeDisplay>().setWeaponType((WeaponData)droppedPartsData);
		}		
	}
	
	private void OnUpgrade(Menu iMenu){
	}
	
	protected override void Update(){	
		base.Update();
		
		// Forces a generation-0 collection at most once every two seconds while the menu updates.
		if(Time.time - mGcTimer > 2.0f){
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}
		if(!IsControl()){
			return;
		}
	}

	public bool IsHavingSubMenu() {
		return false;
	}
	
	protected override void OnClose(Menu iMenu){
		// Only forget the sub menu if it is the one being closed.
		if(mSubMenu == iMenu){
			mSubMenu = null;
		}
		base.OnClose(iMenu);
	}
	
	//-----------
	//private var
	private float mGcTimer;
	private Menu mSubMenu;
}
