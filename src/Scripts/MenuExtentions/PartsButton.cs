/*
 * Routes presses of the attached UIButton to OnPressed, which sends OnPressPartsButton with that
 * button to handlers on this object and its parents.
 */
using UnityEngine;

public class PartsButton : MonoBehaviour {
	private UIButton uiButton;
	public PartsButtonParent partsButtonParent;

	// Use this for initialization
	void Awake () {
        uiButton = GetComponent<UIButton>();
        uiButton.scriptWithMethodToInvoke = this;
        uiButton.methodToInvoke = "OnPressed";
	}

    public void OnPressed() {
        SendMessageUpwards("OnPressPartsButton", uiButton);
	}
}
