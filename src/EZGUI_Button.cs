/*
 * Wraps a UIButton so its presses reach the nearest ancestor EZGUI_Controller, and exposes
 * switches for enable, collider, hide and highlight, plus one untyped parameter slot. Awake walks
 * up the parent chain to find the controller. Only when one is found does it point the UIButton at
 * OnPressed, so a button with no controller above it never forwards presses. SystemButtonID tells
 * controllers such as menus and dialogs which standard role the button plays.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]

public class EZGUI_Button : MonoBehaviour
{
	/// <summary>
	/// Standard roles read by EZGUI_Menu and EZGUI_Dialog to decide how a press is handled.
	/// </summary>
	public enum SystemID
	{
		NONE	= 0,	//システム登録無し
		BACK,			//戻る(Escape)
		
		OK,				//決定
		CANCEL,			//キャンセル
		YES,			//YES
		NO,				//NO
		OK_ONLY,		//決定(1つだけ)
	}

	public bool useClickSound;
	public string ClickSoundName = string.Empty;
	public EZGUI_Button.SystemID SystemButtonID;
	
	private UIButton mButton;
	private BoxCollider mCollider;
	private EZGUI_Controller mController;
	private object mParameter;
		
	public void SetEnable(bool iEnable)
	{
		this.mButton.controlIsEnabled = iEnable;
	}
	
	public bool IsEnable()
	{
		return this.mButton.controlIsEnabled;
	}
	
	/// <summary>
	/// Toggles input through the BoxCollider rather than the UIButton state; EZGUI_Menu.SetEnable
	/// calls this for every child button.
	/// </summary>
	public void SetControl(bool iEnable)
	{
		this.GetCollider().enabled = iEnable;
	}
	
	public bool IsControl()
	{
		return this.GetCollider().enabled;
	}
	
	public void SetHide(bool iIsHide)
	{
		this.mButton.Hide(iIsHide);
	}
	
	public bool IsHidden()
	{
		return this.mButton.IsHidden();
	}
	
	public UIButton GetButton()
	{
		return this.mButton;
	}
	
	public bool IsParameterType<T_TYPE>()
	{
		return (this.mParameter != null && this.mParameter is T_TYPE);
	}
	
	public void SetParameter<T_TYPE>(T_TYPE iParameter)
	{
		this.mParameter = iParameter;
	}
	
	/// <summary>
	/// Unchecked cast; call IsParameterType first when the stored type is uncertain.
	/// </summary>
	public T_TYPE GetParameter<T_TYPE>()
	{
		return (T_TYPE)this.mParameter;
	}
	
	// ハイライト＆アンハイライト(ColorFilter)用
	public void SetHighlight(){
		gameObject.renderer.material.SetColor ("_Color", Color.white);
	}
	public void UnsetHightlight(){
		// Dims the material colour to half grey; SetHighlight restores full white.
		gameObject.renderer.material.SetColor ("_Color", new Color(0.5f, 0.5f, 0.5f, 1f));
	}
	
	private void Awake()
	{
		this.mButton        = this.GetComponent<UIButton>();
		this.mCollider      = this.GetComponent<BoxCollider>();
		this.mController    = null;
		this.mParameter     = null;

		// コントローラを保持
		for (Transform t = this.transform.parent; t != null; t = t.parent) {
			this.mController = t.GetComponent<EZGUI_Controller>();
			if (this.mController != null) {
				break;
			}
		}

		// 登録されていたらSendMessage登録
		if (this.mController != null) {
			// UIButton invokes OnPressed by its name string, so renaming that method breaks the
			// link.
			this.mButton.scriptWithMethodToInvoke = this;
			this.mButton.methodToInvoke           = "OnPressed";
		}
	}
	
	private BoxCollider GetCollider()
	{
		// The lazy fetch covers calls that arrive before Awake has cached the collider.
		if (this.mCollider == null) {
			this.mCollider = this.GetComponent<BoxCollider>();
		}
		return this.mCollider;
	}

	private void OnPressed()
	{
		this.mController.OnButtonPressed(this);
	}

	/// <summary>
	/// Takes the same path as a real press, for scripted input; it needs a controller ancestor,
	/// because mController is otherwise null.
	/// </summary>
	public void PressSimulate()
	{
		this.mController.OnButtonPressed(this);
	}
}
