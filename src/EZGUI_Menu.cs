/*
 * Base menu on an EZ GUI UIPanel that tracks a boot state and reports each stage to a resume
 * object through SendMessage. Boot brings the panel in and Terminate dismisses it. Each registers
 * a one-shot transition delegate, and OnTransitionComplete compares the finished transition with
 * the cached bring-in and dismiss transitions to fire OnBringInFinish or OnDismissFinish. A menu
 * opened with BootChild names its parent as its resume object, so the parent's OnBringIn disables
 * the parent's controls and its OnDismissFinish enables them again. Escape or a BACK button closes
 * the menu while its panel is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]

public class EZGUI_Menu : EZGUI_Controller
{
	private const string MESSAGE_ON_BRING_IN         = "OnBringIn";
	private const string MESSAGE_ON_BRING_IN_FINISH  = "OnBringInFinish";
	private const string MESSAGE_ON_DISMISS          = "OnDismiss";
	private const string MESSAGE_ON_DISMISS_FINISH   = "OnDismissFinish";
	
	public bool DismissOnAwake;
	public bool DismissOnStart;
	private UIPanel     mPanel		= null;
	private EZTransition mBringIn     = null;
	private EZTransition mDismiss     = null;
	private bool         mIsBoot;
	private GameObject   mResumeObject= null;
	private EZGUI_Menu   mChild		  = null;
	
	public EZGUI_Menu (){

	}
	
    /// <summary>
    /// mIsBoot turns true at once, not when the transition ends; the resume object is stored before
    /// CallbackMessage so that OnBringIn reaches it.
    /// </summary>
    public virtual void Boot(GameObject iResumeObject)
    {
		this.mIsBoot = true;
		this.mResumeObject = iResumeObject;
		this.mPanel.BringIn();
		this.mPanel.AddTempTransitionDelegate(new UIPanelBase.TransitionCompleteDelegate(this.OnTransitionComplete));
		
		this.CallbackMessage(EZGUI_Menu.MESSAGE_ON_BRING_IN);
    }
	
	/// <summary>
	/// Replaces the resume object first, so the dismiss messages go to the new target; null
	/// silences them.
	/// </summary>
	public void Terminate(GameObject iResumeObject)
	{
		this.mResumeObject = iResumeObject;
		this.Terminate();
	}
	
	public virtual void Terminate()
	{
		// A booted child is closed first and this menu's controls are enabled again, since the
		// child's OnBringIn had disabled them.
		if (this.mChild != null) {
			this.mChild.Terminate();
			this.mChild = null;
			this.SetEnable(true);
		}
		this.mPanel.Dismiss();
		this.mPanel.AddTempTransitionDelegate(new UIPanelBase.TransitionCompleteDelegate(this.OnTransitionComplete));
		this.CallbackMessage(EZGUI_Menu.MESSAGE_ON_DISMISS);
	}

	public bool IsBoot()
	{
		return this.mIsBoot;
	}
	
	/// <summary>
	/// Returns early when called before Awake has fetched the panel.
	/// </summary>
	public void SetEnable(bool iEnable)
	{
		if(this.mPanel==null) {
			return;
		}
		this.mPanel.controlIsEnabled = iEnable;

		foreach(EZGUI_Button iButton in this.GetComponentsInChildren<EZGUI_Button>()) {
			iButton.SetControl (iEnable);
		}
	}
	
	public override void OnButtonPressed(EZGUI_Button iButton)
	{
		// This replaces the base broadcast: only BACK is acted on, and other IDs are dropped
		// unless a subclass handles them.
		switch (iButton.SystemButtonID)
			{
			case EZGUI_Button.SystemID.BACK:
				this.Terminate();
				break;
			default:
				return;
			}
	}
	
	public void BootChild(EZGUI_Menu iMenu)
	{
		// Only one child is tracked; the old child is dismissed with a null resume object, so its
		// dismiss messages do not reach this menu.
		if (this.mChild != null) {
			this.mChild.Terminate(null);
		}
		iMenu.Boot(this.gameObject);
		this.mChild = iMenu;
	}
		
	protected virtual void OnBootFinish()
	{
		this.CallbackMessage(EZGUI_Menu.MESSAGE_ON_BRING_IN_FINISH);
	}
	
	protected virtual void OnTerminateFinish()
	{
		this.mIsBoot = false;
		this.CallbackMessage(EZGUI_Menu.MESSAGE_ON_DISMISS_FINISH);
	}

	protected virtual void OnBringIn(EZGUI_Menu iMenu)
	{
		this.SetEnable(false);
	}

	protected virtual void OnBringInFinish(EZGUI_Menu iMenu)
	{
	}

	protected virtual void OnDismiss(EZGUI_Menu iMenu)
	{
	}

	/// <summary>
	/// mChild is cleared only when the finished menu is the tracked one, but controls are enabled
	/// again either way.
	/// </summary>
	protected virtual void OnDismissFinish(EZGUI_Menu iMenu)
	{
		if (this.mChild == iMenu) {
			this.mChild = null;
		}
		this.SetEnable(true);
	}

	protected void CallbackMessage(string iFunction)
	{
		this.CallbackMessage(iFunction, this);
	}
	
	protected void CallbackMessage(string iFunction, object iParameter)
	{
		// No message is sent without a resume object, which is the case for a menu booted with
		// null.
		if (this.mResumeObject == null) {
			return;
		}
		this.mResumeObject.SendMessage(iFunction, iParameter, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Example: ("Item12", "Item") returns "12"; a string that equals the prefix, is shorter, or
	/// does not start with it returns null.
	/// </summary>
	protected string GetValueFromPrefix(string iString, string iPrefix)
	{
		if (iString.Length > iPrefix.Length && iString.Substring(0, iPrefix.Length) == iPrefix) {
			return iString.Substring(iPrefix.Length);
		}
		return null;
	}
	
	protected GameObject GetResumeObject()
	{
		return this.mResumeObject;
	}

	protected override void Awake()
	{
		base.Awake();
		this.mPanel  = this.GetComponent<UIPanel>();
		// Cached so that OnTransitionComplete can tell the two transitions apart by reference.
		this.mBringIn  = this.mPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward);
		this.mDismiss  = this.mPanel.GetTransition(UIPanelManager.SHOW_MODE.DismissForward);
		// Menus start booted; DismissOnAwake or DismissOnStart hides them at once, with End
		// finishing the dismiss transition immediately.
		this.mIsBoot   = true;
		this.mResumeObject = null;
		this.mChild        = null;
		if (this.DismissOnAwake) {
			this.mPanel.Dismiss();
			this.mDismiss.End();
			this.mIsBoot = false;
		}
	}
	
	public void Update()
	{
		// Escape acts only while the panel accepts input, so a parent disabled by an open child
		// ignores it and only the child closes.
		if ((this.mPanel.controlIsEnabled) && (Input.GetKeyDown(KeyCode.Escape))) {
			this.Terminate();
		}
	}
	
	protected virtual void Start()
	{
		if (this.DismissOnStart) {
			this.mPanel.Dismiss();
			this.mDismiss.End();
			this.mIsBoot = false;
		}
	}

	private void OnTransitionComplete(UIPanelBase iPanel, EZTransition iTransition)
	{
		if (iTransition == this.mBringIn) {
			this.OnBootFinish();
		}
		else if (iTransition == this.mDismiss) {
			this.OnTerminateFinish();
		}
	}
}
