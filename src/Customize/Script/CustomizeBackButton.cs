/*
 * Routes presses of the attached UIButton to OnPressed, which sends OnCustomCategoryButtonPressed
 * with that button to this object and its ancestors.
 */
using UnityEngine;

public class CustomizeBackButton : MonoBehaviour {
	private UIButton uiButton;

	// Use this for initialization
	void Awake () {
        uiButton = GetComponent<UIButton>();
        uiButton.scriptWithMethodToInvoke = this;
        uiButton.methodToInvoke = "OnPressed";
	}

    public void OnPressed() {
        SendMessageUpwards("OnCustomCategoryButtonPressed", uiButton);
	}
}
