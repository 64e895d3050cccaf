/*
 * In Start, routes its UIButton's press to OnPressed. Presses on closed stages are ignored. Others
 * send OnPressMissionButton upward and play the select sound.
 */
using UnityEngine;

public class MissionButtonOnPress : MonoBehaviour {		
	private UIButton button;
	public MissionButton missionButton;	
	// Use this for initialization
	void Start () {
		button = GetComponent<UIButton> ();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnPressed";
	}

	protected void OnPressed() {
		if(missionButton.getStageData ().getPlayStatus() != StageData.IS_CLOSE) {
			SendMessageUpwards ("OnPressMissionButton", missionButton);
			SoundPool.PlaySE ("SELECT");
		}
	}
}
