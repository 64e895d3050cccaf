/*
 * Sets up one parts slot on the battle screen from a single AbstractPartsData. The slot shows the
 * part's icon only once the player has unlocked it, a looping bonus marker for special slots, and
 * a looping popup for parts flagged as given by a drop item. displayParts shows an icon whether or
 * not the part is owned.
 */
using UnityEngine;

public class BattleEnemyParts : MonoBehaviour {
	
	public GameObject knownPartsObject;
	public GameObject imageUIButtonObject;
	public GameObject bonusObject;
	public GameObject dropUsedPopupObject;
	public SpriteText dropUsedText;
	
	private AbstractPartsData partsData;
	
	public void setPartsData(AbstractPartsData partsData, bool isSpecial) {
		this.partsData = partsData;
		// Locked parts leave the button's current texture untouched. The icon path is the part
		// type's texture directory joined with the icon name.
		if(playerHasTheParts()) {
			string prefPath = AbstractPartsData.getTextureDirectory(partsData.getPartsType()) + partsData.getPartsIconName(); 
			Util.changeTexture(imageUIButtonObject, prefPath);
		}
		
		if(!isSpecial) {
			bonusObject.SetActiveRecursively(false);
			bonusObject.GetComponent<Animation>().animation.Stop();
		}
		else {
			bonusObject.SetActiveRecursively(true);
			bonusObject.GetComponent<Animation>().animation.wrapMode = WrapMode.Loop;
		}

		// Special slots never show the popup, even for a part that came from a drop item. The else
		// branch resets the wrap mode and stops the animation before hiding the object.
		if(partsData.getGivenByDropItem() && !isSpecial) {
			dropUsedPopupObject.SetActiveRecursively(true);
			dropUsedPopupObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			dropUsedPopupObject.GetComponent<Animation>().Play();
		}
		else {
			dropUsedPopupObject.GetComponent<Animation>().wrapMode = WrapMode.Once;
			dropUsedPopupObject.GetComponent<Animation>().Stop();
			dropUsedPopupObject.SetActiveRecursively(false);
		}
		localizeText();
	}
	
	private void localizeText() {
		dropUsedText.Text  = GameString.GetString("DropUsedGetItemText");
	}
	
	private bool playerHasTheParts() {
		AbstractPartsData partsDataFromParts = BattleLogic.detectPartsDataFromPartsId(partsData.id);
		if(partsDataFromParts != null && partsDataFromParts.getCollectStatus() != AbstractPartsData.IS_LOCKED) {
			return true;
		}
		return false;
	}
	
	public void displayParts(AbstractPartsData partsData) {
		string prefPath = AbstractPartsData.getTextureDirectory(partsData.getPartsType()) + partsData.getPartsIconName(); 
		Util.changeTexture(imageUIButtonObject, prefPath);		
	}

	public float getWidth() {
		return knownPartsObject.GetComponent<UIButton>().width;
	}
	
	public float getHeight() {
		return knownPartsObject.GetComponent<UIButton>().height;
	}
}
