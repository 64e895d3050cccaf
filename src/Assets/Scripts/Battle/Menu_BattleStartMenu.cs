/*
 * Shows the pre-battle screen: the stage number as three digit images, the battle count as current
 * over total, and the current enemy's parts and face. Open fills every display from the GameData
 * and StageDataList singletons and keeps the drop-used image hidden. Tapping the screen closes the
 * menu and then starts play through GameSystem. Update forces a generation-0 collection at most
 * every two seconds while the menu is updated.
 */
using UnityEngine;
using System;

public class Menu_BattleStartMenu : Menu
{
	public GameObject battleNum_crnt;
	public GameObject battleNum_total;
	public GameObject slash;
	public GameObject stageNum_hundreds;
	public GameObject stageNum_tenth;
	public GameObject stageNum_ones;
	public GameObject enemyHeadParts;
	public GameObject enemyBodyParts;
	public GameObject enemyArmParts;
	public GameObject enemyLegParts;
	public GameObject enemyWeaponParts;
	public GameObject enemyFaceImageObject;
	public GameObject dropUsedImage;
	
	private float mGcTimer;
	private Menu mSubMenu;
	
	///////////////////////////////////////////////////////////////////////////////
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{
		base.Open(iResumeObject, iIsAnimation);
		
		// The sub-menu reference is reset on each Open. Close closes it if one is set, and OnClose
		// drops the reference when that sub-menu closes on its own.
		mSubMenu = null;
		
		AssignLocalizedStrings();
		
		setStageNumber();
		slash.GetComponent<NumberImage>().setSlash();
		// crntBattle is counted from zero, so battle 0 is shown as 1.
		int resultBattle = EL_Singleton<GameData>.GetInstance().crntBattle + 1;
		battleNum_crnt.GetComponent<NumberImage>().setNumberImage(resultBattle);
		battleNum_total.GetComponent<NumberImage>().setNumberImage(GameData.TOTAL_BATTLES);
		initEnemyPartsButtons();
		
		//this should be hidden
		dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.Once;
		dropUsedImage.GetComponent<Animation>().Stop();
		dropUsedImage.SetActiveRecursively(false);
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
	
	///////////////////////////////////////////////////////////////////////////////
	
	private void AssignLocalizedStrings()
	{
	}
	
	private void setStageNumber(){
		StageData fightingStage = EL_Singleton<GameData>.GetInstance().GetStage();
		int stagePos = EL_Singleton<StageDataList>.GetInstance().getStagePos(fightingStage.stage_id);
		// Pads the one-based position to three digits. For example, position 6 gives "007", which
		// splits into hundreds 0, tens 0 and ones 7 for the digit images.
		string nums = String.Format("{0:000}", stagePos+1);
		
		int firstInt = Convert.ToInt32(new string(nums[0],1));
		int secondtInt = Convert.ToInt32(new string(nums[1],1));
		int thirdInt = Convert.ToInt32(new string(nums[2],1));
		
		stageNum_hundreds.GetComponent<NumberImage>().setNumberImage(firstInt);
		stageNum_tenth.GetComponent<NumberImage>().setNumberImage(secondtInt);
		stageNum_ones.GetComponent<NumberImage>().setNumberImage(thirdInt);
	}
	
	private void initEnemyPartsButtons(){
		
		enemyHeadParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.head, false);
		enemyBodyParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.body, false);
		enemyArmParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.arm, false);
		enemyLegParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.leg, false);
		enemyWeaponParts.GetComponent<BattleEnemyParts>().setPartsData(GameData.currentEnemyData.weapon, false);
		
		// The face texture path is the head part's texture directory joined with its icon name.
		string textureName = AbstractPartsData.getTextureDirectory(GameData.currentEnemyData.head.getPartsType())+GameData.currentEnemyData.head.getPartsIconName();
		Util.changeTexture(enemyFaceImageObject, textureName);
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHandled = false;
		if (iButton.name == "ScreenTapButton")
		{
			// The menu is closed before PlayGame, so play starts with this screen already closing.
			Close(true);
			EL_Singleton<GameSystem>.GetInstance().PlayGame();
		}
		return isHandled;
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	protected override void Update()
	{
		base.Update();
		
		// GC.Collect here!
		// GC揃え打ち回避
		if (Time.time - mGcTimer > 2.0f)
		{
			System.GC.Collect(0);
			mGcTimer = Time.time;
		}
		
		if (!IsControl())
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
		if (mSubMenu == iMenu)
		{
			mSubMenu = null;
		}
		
		base.OnClose(iMenu);
	}
}
