/*
 * Lists the parts dropped during play, reusing the inherited stage-clear layout, placement and
 * star methods with its own title and description text. init builds one prefab instance per id in
 * GameData's droppedPartsIdList, or shows the none text when that list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_DroppedItemListMenu : Menu_StageClearMenu
{
	public SpriteText droppedItemListTitleText;
	public SpriteText descText;
	///////////////////////////////////////////////////////////////////////////////
	
	protected override void AssignLocalizedStrings()
	{
		base.AssignLocalizedStrings();
		this.droppedItemListTitleText.Text = GameString.GetString("DroppedPartsList");
		this.descText.Text = GameString.GetString("DroppedPartsDesc");
	}
	
	protected override void init(){
		
		droppedPartsList = new List<GameObject>();
		List<string> idList = EL_Singleton<GameData>.GetInstance().droppedPartsIdList;
		
		//no parts dropped
		if(idList.Count == 0){
			noneText.gameObject.SetActiveRecursively(true);
			noneText.Text = noneString;
		}
		else{
			noneText.gameObject.SetActiveRecursively(false);
			foreach(string partsId in idList){
				AbstractPartsData tempData = BattleLogic.detectPartsDataFromPartsId(partsId);
				GameObject droppedPartsImage = Instantiate(enemyPartsImagePrefab) as GameObject;
				droppedPartsImage.GetComponent<BattleEnemyParts>().setPartsData(tempData, false);
				
				droppedPartsImage.GetComponent<BattleEnemyParts>().displayParts(tempData);
				
				// Each instance is parented under partsParent and kept in droppedPartsList for
				// placeDroppedPartsInOrder.
				droppedPartsImage.transform.parent = partsParent;
				
				droppedPartsList.Add(droppedPartsImage);
			}
			
		placeDroppedPartsInOrder();
		displayStars();
		}
	
	}
	
	protected override bool OnMenuButtonPressed( EZGUI_Button iButton )
	{
		bool isHandled = false;
		// The select sound plays for every button, but only SCREENTAPBUTTON closes the popup.
		SoundPool.PlaySE("SELECT");
		if(iButton.name == SCREENTAPBUTTON){
			GUIManager.CloseSecondaryPopUpMenu("DroppedItemListWindow", null, true);
		}
		return isHandled;
	}
}
