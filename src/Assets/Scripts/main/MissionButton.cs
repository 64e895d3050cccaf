/*
 * Fills one stage-select button from a StageData: a three-digit stage number taken from the
 * stage's position in the stage list, the boss's head icon as the button texture, and one of three
 * looks chosen by play status. An open (unplayed) stage hides the stars and loops the "new"
 * animation. A closed stage hides the stars and tints the boss icon black. Any other status shows
 * the stars for the stage's star count. setStageData must run first, because the other methods
 * read the stageData it stores.
 */
using UnityEngine;

/// <summary>
/// ミッションボタンクラス
/// </summary>
public class MissionButton : MonoBehaviour {
	private StageData stageData;
	
	////////////////////////////////////
	// UIパーツ
	
	private UIButton mButton; // ボタンそのもの
	public SpriteText stageText;
	public GameObject bossImage;
	public GameObject starContainerObject;	
	public GameObject star1Object;
	public GameObject star2Object;
	public GameObject star3Object;
	public GameObject newObject;
	
	////////////////////////////////////
	
	public void setStageData(StageData stageData) {
		this.stageData = stageData;
		// The list position is zero-based, so one is added: position 4 is shown as "005". Numbers
		// above 999 print in full.
		stageText.Text = string.Format ("{0:000}",
			( EL_Singleton<StageDataList>.GetInstance ().getStagePos (stageData.stage_id) + 1));
		string headIconPath = getBossHeadIconPath ();
		Util.changeTexture (bossImage, headIconPath);
		
		// The last branch covers every status other than IS_OPEN and IS_CLOSE.
		if(stageData.getPlayStatus () == StageData.IS_OPEN) {
			//　まだ未プレイのステージ
			
			starContainerObject.SetActiveRecursively(false);
		
			newObject.SetActiveRecursively(true);
			// The wrap mode is set before Play so that the new icon repeats until a later call
			// stops it.
			newObject.GetComponent<Animation>().animation.wrapMode = WrapMode.Loop;
			newObject.GetComponent<Animation>().animation.Play("newIconAnimation");
			
			bossImage.GetComponent<UIButton>().Color = new Color(255, 255, 255, 255);
		} else if(stageData.getPlayStatus () == StageData.IS_CLOSE) {
			//　未プレイではないが、プレイできないステージ
			
			starContainerObject.SetActiveRecursively(false);
			newObject.SetActiveRecursively(false);
			newObject.GetComponent<Animation>().animation.Stop();
			bossImage.GetComponent<UIButton>().Color = new Color(0, 0, 0, 255);
		} else {
			//　通常のステージ
			
			starContainerObject.SetActiveRecursively(true);		
			newObject.SetActiveRecursively(false);
			newObject.GetComponent<Animation>().animation.Stop();
			bossImage.GetComponent<UIButton>().Color = new Color(255, 255, 255, 255);
			detectStarNum();
		}
	}
	
	/// <summary>
	/// A count from 0 to 3 turns on that many stars, in order. Any other count leaves the stars as
	/// they were.
	/// </summary>
	private void detectStarNum() {
		if(stageData.getStarNum () == 0) {
			star1Object.active = false;
			star2Object.active = false;
			star3Object.active = false;
		} else if(stageData.getStarNum () == 1) {
			star1Object.active = true;
			star2Object.active = false;
			star3Object.active = false;
		} else if(stageData.getStarNum () == 2) {
			star1Object.active = true;
			star2Object.active = true;
			star3Object.active = false;
		} else if(stageData.getStarNum () == 3) {
			star1Object.active = true;
			star2Object.active = true;
			star3Object.active = true;
		}
	}
	
	/// <summary>
	/// Follows boss id to enemy data, then to the enemy's head part, then joins that part type's
	/// texture directory with its icon name.
	/// </summary>
	private string getBossHeadIconPath() {
		string enemyId = stageData.getBossId ();
		EnemyData enemyData = EL_Singleton<EnemyDataList>.GetInstance().getEnemyDataById(enemyId);
		HeadPartsData headPartsData = EL_Singleton<HeadPartsDataList>.GetInstance().getParts(enemyData.headparts_id);
		string headIconPath = AbstractPartsData.getTextureDirectory(headPartsData.getPartsType()) + headPartsData.getPartsIconName();
		return headIconPath;
	}
	
	/// <summary>
	/// Clears both the target script and the method name, so a press has nothing to invoke.
	/// </summary>
	public void disable(){
		mButton.scriptWithMethodToInvoke = null;
		mButton.methodToInvoke = string.Empty;
	}
	
	public StageData getStageData() {
		return stageData;
	}
	
	public UIButton getUIButton () {
		return mButton;	
	}
}
