/*
 * Drives one entry in a parts list, which has four state visuals: new, opened, equipped and
 * locked. Each activate method shows one of these four child objects and hides the other three. It
 * then tints the icon and records the state in flag, which getFlag returns. setPartsData loads the
 * icon texture and localizes the labels. Start links the touch button's PartsButton back to this
 * object, so a press can reach getPartsData.
 */
using UnityEngine;

public class PartsButtonParent : MonoBehaviour {
	/// <summary>
	/// Values stored in flag. flag starts at 0, the same value as PARTSBUTTON_LOCKED, until an
	/// activate method runs.
	/// </summary>
	public const int PARTSBUTTON_LOCKED = 0;
	public const int PARTSBUTTON_NEW = 1;
	public const int PARTSBUTTON_OPENED = 2;
	public const int PARTSBUTTON_EQUIPPED = 3;
	
	public GameObject newButton;
	public GameObject openedButton; 
	public GameObject equippedButton;
	public GameObject lockedButton;
	/// <summary>
	/// Carries the PartsButton component that Start links back to this object.
	/// </summary>
	public GameObject touchDetectButton;
	
	public GameObject imageUIButtonObject;
	
	private AbstractPartsData partsData;
	
	private int flag;
	
	public SpriteText equippedIconText;
	public SpriteText newIconText;

	// Use this for initialization
	void Start () {
		// This link must exist before PartsDetailWindow.setPartsButton reads partsButtonParent.
		touchDetectButton.GetComponent<PartsButton>().partsButtonParent=this;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void setPartsData(AbstractPartsData partsData){
		this.partsData=partsData;
		
		// Texture path is the directory for the part's type followed by its icon name.
		string filePath = AbstractPartsData.getTextureDirectory(partsData.getPartsType())+partsData.getPartsIconName();
		Util.changeTexture(imageUIButtonObject , filePath);
		
		localizeTexts();
		
	}
	
	private void localizeTexts(){
		equippedIconText.Text = GameString.GetString("EquippedIconText");
		newIconText.Text = GameString.GetString("NewIconText");
	}
	
	public void activateNewButton(){
		openedButton.SetActiveRecursively(false);
		newButton.SetActiveRecursively(true);
		equippedButton.SetActiveRecursively(false);
		lockedButton.SetActiveRecursively(false);
		
		// The NEW badge animation is set to loop.
		Animation animation = newButton.transform.Find("NewIcon").gameObject.GetComponent<Animation>();
		animation.animation.wrapMode = WrapMode.Loop;
		
		//通常時、黒枠部分は見えないように色を変える
		imageUIButtonObject.GetComponent<UIButton>().Color = new Color(255,255,255,255);
		
		//flagを変える
		flag=PARTSBUTTON_NEW;
	}
	
	public void activateOpenButton(){
		openedButton.SetActiveRecursively(true);
		newButton.SetActiveRecursively(false);
		equippedButton.SetActiveRecursively(false);
		lockedButton.SetActiveRecursively(false);
		
		//通常時、黒枠部分は見えないように色を変える
		imageUIButtonObject.GetComponent<UIButton>().Color = new Color(255,255,255,255);
		
		//flagを変える
		flag=PARTSBUTTON_OPENED;
	}
	
	public void activateEquippedButton(){
		openedButton.SetActiveRecursively(false);
		newButton.SetActiveRecursively(false);
		equippedButton.SetActiveRecursively(true);
		lockedButton.SetActiveRecursively(false);
		
		//通常時、黒枠部分は見えないように色を変える
		imageUIButtonObject.GetComponent<UIButton>().Color = new Color(255,255,255,255);
		
		//flagを変える
		flag=PARTSBUTTON_EQUIPPED;
	}
	
	/// <summary>
	/// Unlike the other three states, this tints the icon with zero RGB instead of equal high RGB
	/// values.
	/// </summary>
	public void activateLockedButton(){
		
		openedButton.SetActiveRecursively(false);
		newButton.SetActiveRecursively(false);
		equippedButton.SetActiveRecursively(false);
		lockedButton.SetActiveRecursively(true);
		
		//黒枠部分を含んだ色に変える
		imageUIButtonObject.GetComponent<UIButton>().Color = new Color(0,0,0,255);
		
		//flagを変える
		flag=PARTSBUTTON_LOCKED;
	}
	
	public int getFlag(){
		return flag;
	}
	
	/// <summary>
	/// Returns null until setPartsData has been called.
	/// </summary>
	public AbstractPartsData getPartsData(){
		return partsData;
	}

}
