/*
 * Shows the stage-progress screen before a battle: the stage number as three digit images, one
 * face slot per stage enemy, defeat marks for battles already won, rare marks, and a marker that
 * animates to the current battle. Open uses a fixed layout for the stage at list position 0.
 * Otherwise it builds the layout from EnemySelectLogic's enemy array and crntBattle. Both branches
 * draw a black background that Close destroys. The drop-used image loops while GameData reports a
 * drop used, and tapping the screen closes the menu and starts play.
 */
using UnityEngine;
using System;

public class Menu_BattleStartMenu2 : Menu
{
	/// <summary>
	/// Depth passed to displayBlackBg in both Open branches.
	/// </summary>
	private const float BLACKBG_WINDOW_ZPOS = -150f;
	/// <summary>
	/// Rare threshold: an enemy whose rarity ratio is at or below 5 gets its rare icon.
	/// </summary>
	private const int RARELITY_RATIO = 5;
	public GameObject stageNum_hundreds;
	public GameObject stageNum_tenth;
	public GameObject stageNum_ones;
	public GameObject[] enemyFaceImages;
	public GameObject[] defeatIcons;
	public GameObject[] rareIcons;
	public GameObject rightHereIconImage;
	public GameObject dropUsedImage;
	
	private float mGcTimer;
	private Menu mSubMenu;
	
	///////////////////////////////////////////////////////////////////////////////
	
	public override void Open( GameObject iResumeObject, bool iIsAnimation )
	{
		base.Open(iResumeObject, iIsAnimation);
		
		mSubMenu = null;
		
		AssignLocalizedStrings();
		
		if(GameData.getIsDropUsed() == false){
			dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.Once;
			dropUsedImage.GetComponent<Animation>().Stop();
			dropUsedImage.SetActiveRecursively(false);
		}
		else{
			dropUsedImage.SetActiveRecursively(true);
			dropUsedImage.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			dropUsedImage.GetComponent<Animation>().Play();
		}
		// The marker's idle loop starts before the branch, and moveRightHereIcon later blends it
		// under a move clip.
		rightHereIconImage.GetComponent<Animation>().animation.wrapMode = WrapMode.Loop;
		rightHereIconImage.GetComponent<Animation>().animation.Play("newIconAnimation");
		
		setStageNumber();
		// The stage at list position 0 uses stage1Start, which shows only the current enemy in the
		// last slot. In this branch the BGM is left playing, unlike the other branch.
		if(EL_Singleton<StageDataList>.GetInstance().getStagePos(GameData.currentStageData.stage_id) == 0){
			stage1Start();
			displayBlackBg(BLACKBG_WINDOW_ZPOS);
		}
		else{
			// The marker is reset to the first slot before any move clip, so on the first battle
			// (crntBattle 0) it stays there.
			rightHereIconImage.transform.localPosition = new Vector3(-112f, -134f, 0f);
			initEnemyFaces();
			moveRightHereIcon();
			detectRareItem();
			detectDefeatStage();
			
			displayBlackBg(BLACKBG_WINDOW_ZPOS);
			SoundPool.StopBGM();
		}
	}
	
	public override void Close( bool iIsAnimation )
	{
		if (mSubMenu != null)
		{
			mSubMenu.Close(true);
			mSubMenu = null;
		}
		// The black background is removed before base.Close, matching the displayBlackBg call in
		// both Open branches.
		destroyBlackBg();
		base.Close(iIsAnimation);
	}
	
	///////////////////////////////////////////////////////////////////////////////
	
	private void AssignLocalizedStrings()
	{
	}
	
	private void setStageNumber(){
		StageData fightingStage = EL_Singleton<GameData>.GetInstance().GetStage();
		int stagePos = EL_Singleton<StageDataList>.GetInstance().getStagePos(fightingStage.stage_id);
		string nums = String.Format("{0:000}", stagePos+1);
		
		int firstInt = Convert.ToInt32(new string(nums[0],1));
		int secondtInt = Convert.ToInt32(new string(nums[1],1));
		int thirdInt = Convert.ToInt32(new string(nums[2],1));
		
		stageNum_hundreds.GetComponent<NumberImage>().setNumberImage(firstInt);
		stageNum_tenth.GetComponent<NumberImage>().setNumberImage(secondtInt);
		stageNum_ones.GetComponent<NumberImage>().setNumberImage(thirdInt);
		
	}
	private void initEnemyFaces(){
		EnemyData[] enemyArray = EnemySelectLogic.getInstance().getStageEnemyArray();
		for(int i=0; i<enemyArray.Length; ++i){
			EnemyData attackOrder = enemyArray[i];
			string textureName = AbstractPartsData.getTextureDirectory(attackOrder.head.getPartsType())+attackOrder.head.getPartsIconName();
			Util.changeTexture(enemyFaceImages[i], textureName);	
		}
	}
	
	/// <summary>
	/// crntBattle 2 or more plays gotoStage3, 1 plays gotoStage2, and 0 plays no move clip.
	/// </summary>
	private void moveRightHereIcon(){
		if(EL_Singleton<GameData>.GetInstance().crntBattle > 1){
			rightHereIconImage.GetComponent<Animation>().animation.wrapMode = WrapMode.Once;
			blendAnimation();
			rightHereIconImage.GetComponent<Animation>().animation.Play("gotoStage3");
		}
		//this is second battle!
		else if(EL_Singleton<GameData>.GetInstance().crntBattle > 0){
			rightHereIconImage.GetComponent<Animation>().animation.wrapMode = WrapMode.Once;
			blendAnimation();
			rightHereIconImage.GetComponent<Animation>().animation.Play("gotoStage2");
		}
	}
	
	/// <summary>
	/// Puts the idle loop on layer 5 in blend mode, limited to the marker's own transform. This
	/// keeps it running while the move clip plays on the default layer.
	/// </summary>
	private void blendAnimation(){
		rightHereIconImage.GetComponent<Animation>().animation["newIconAnimation"].layer = 5;
		rightHereIconImage.GetComponent<Animation>().animation["newIconAnimation"].wrapMode = WrapMode.Loop;
		rightHereIconImage.GetComponent<Animation>().animation["newIconAnimation"].blendMode = AnimationBlendMode.Blend;
		rightHereIconImage.GetComponent<Animation>().animation["newIconAnimation"].AddMixingTransform(rightHereIconImage.transform);
		rightHereIconImage.GetComponent<Animation>().animation["newIconAnimation"].enabled = true;
	}
	
	private void detectRareItem(){
		string enemyID = GameData.currentStageData.enemy_encounter;
		EnemyEncounter encounter = EL_Singleton<EnemyEncounterList>.GetInstance().getEnemyEncounterById(enemyID);
		EnemyData[] enemyArray = EnemySelectLogic.getInstance().getStageEnemyArray();
		
		// Every enemy except the last is checked against the encounter's rarity ratio. For
		// example, ratio 3 shows its icon and ratio 10 hides it.
		for(int i=0; i<enemyArray.Length-1; ++i){
			EnemyData attackOrder = enemyArray[i];
			int rarelity = encounter.getEnemyRarelityRatio(attackOrder.id);
			activateRarelityIcons(rarelity, i);
		}
		// 999 is above RARELITY_RATIO, so the third rare icon is always hidden.
		activateRarelityIcons(999, 2);
		
	}
	
	private void detectDefeatStage(){
		// After two wins, the older defeat mark is reset to its start pose and stopped, and only
		// the newest one plays its animation once.
		if(EL_Singleton<GameData>.GetInstance().crntBattle > 1){
			defeatIcons[0].SetActiveRecursively(true);
			defeatIcons[0].GetComponent<Animation>().animation["defeatAnimation"].time = 0f;
			defeatIcons[0].transform.rotation = Quaternion.identity;
			defeatIcons[0].transform.localScale = new Vector3(1f, 1f, 1f);
			defeatIcons[0].GetComponent<Animation>().Stop();
			defeatIcons[1].SetActiveRecursively(true);
			defeatIcons[1].GetComponent<Animation>().wrapMode = WrapMode.Once;
			defeatIcons[1].GetComponent<Animation>().animation["defeatAnimation"].time = 0f;
			defeatIcons[1].GetComponent<Animation>().Play("defeatAnimation");
			defeatIcons[2].SetActiveRecursively(false);
		}
		
		//this is second battle!
		else if(EL_Singleton<GameData>.GetInstance().crntBattle > 0){
			defeatIcons[0].SetActiveRecursively(true);
			defeatIcons[0].GetComponent<Animation>().wrapMode = WrapMode.Once;
			defeatIcons[0].GetComponent<Animation>().animation["defeatAnimation"].time = 0f;
			defeatIcons[0].GetComponent<Animation>().Play("defeatAnimation");
			defeatIcons[1].SetActiveRecursively(false);
			defeatIcons[2].SetActiveRecursively(false);
		}
		//this is first battle!
		else{
			defeatIcons[0].SetActiveRecursively(false);
			defeatIcons[1].SetActiveRecursively(false);
			defeatIcons[2].SetActiveRecursively(false);
		}
	}
	
	private void activateRarelityIcons(int rarelity, int stageIndex){
		// The comparison is inclusive, so a ratio of exactly 5 still counts as rare.
		if(rarelity <= RARELITY_RATIO){
			rareIcons[stageIndex].SetActiveRecursively(true);
		}
		else{
			rareIcons[stageIndex].SetActiveRecursively(false);
		}
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHandled = false;
		if (iButton.name == "ScreenTapButton")
		{
			Close(true);
			EL_Singleton<GameSystem>.GetInstance().PlayGame();
		}
		return isHandled;
	}
	
	private void stage1Start(){
		string textureName = AbstractPartsData.getTextureDirectory(GameData.currentEnemyData.head.getPartsType())+GameData.currentEnemyData.head.getPartsIconName();
		// Only face slot 2 is filled. Defeat marks 0 and 1 are shown at once, and the marker is
		// placed at the third slot's position.
		Util.changeTexture(enemyFaceImages[2], textureName);
		defeatIcons[0].SetActiveRecursively(true);
		defeatIcons[1].SetActiveRecursively(true);
		defeatIcons[2].SetActiveRecursively(false);
		for(int i=0; i<3; ++i) rareIcons[i].SetActiveRecursively(false);
		rightHereIconImage.transform.localPosition = new Vector3(194f, -134f, -10f);
	}
	
	private void OnUpgrade(Menu iMenu)
	{
	}
		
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
