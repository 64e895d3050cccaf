/*
 * Routes presses of the attached UIButton to OnPressed, which sends
 * OnPartsDetailWindowButtonPressed with that button up the hierarchy; the wiring happens in Start,
 * not Awake.
 */
using UnityEngine;

public class PartsDetailWindowButtons : MonoBehaviour {
	private UIButton uiButton;

	// Use this for initialization
	void Start () {
		uiButton = GetComponent<UIButton>();
		uiButton.scriptWithMethodToInvoke = this;
		uiButton.methodToInvoke = "OnPressed";
	}
	
	private void OnPressed() {
        SendMessageUpwards("OnPartsDetailWindowButtonPressed", uiButton);
	}
}
