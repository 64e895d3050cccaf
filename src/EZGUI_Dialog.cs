/*
 * Modal dialog built on EZGUI_Menu. Boot with a ButtonType shows only the matching system buttons,
 * resets the result to CANCEL and brings the panel in. A press on any role button records its
 * Result and dismisses the dialog. When the dismiss transition finishes, OnFinishDialog is sent to
 * the resume object with the dialog as its parameter, so the caller can read GetResult there. The
 * message text is written to a child named Message.
 */
using UnityEngine;

public class EZGUI_Dialog : EZGUI_Menu
{
	public enum ButtonType
	{
		OK,
		YESNO,
		OKCANCEL
	}
	public enum Result
	{
		OK,
		CANCEL,
		YES,
		NO
	}

	private const string MESSAGE_ON_FINISH_DIALOG = "OnFinishDialog";
	
	private SpriteText               mMessage;
	private EZGUI_Button[]           mButtons;
	private EZGUI_Dialog.Result     mResult;
	
	public void SetMessage(string iMessage)
	{
		this.mMessage.Text = iMessage;
	}
	
	public EZGUI_Dialog.Result GetResult()
	{
		return this.mResult;
	}

	/// <summary>
	/// Example: YESNO leaves visible only the buttons whose SystemButtonID is YES or NO; a
	/// ButtonType matching no case leaves visibility as it was.
	/// </summary>
	public void Boot(GameObject iResumeObject, EZGUI_Dialog.ButtonType iButtonType)
	{
		switch (iButtonType) {
		case EZGUI_Dialog.ButtonType.OK:
			this.SetupButtons(new EZGUI_Button.SystemID[] { EZGUI_Button.SystemID.OK_ONLY });
			break;
		case EZGUI_Dialog.ButtonType.YESNO:
			this.SetupButtons(new EZGUI_Button.SystemID[] { EZGUI_Button.SystemID.YES, EZGUI_Button.SystemID.NO });
			break;
		case EZGUI_Dialog.ButtonType.OKCANCEL:
			this.SetupButtons(new EZGUI_Button.SystemID[] { EZGUI_Button.SystemID.OK, EZGUI_Button.SystemID.CANCEL });
			break;
		}
		this.Boot(iResumeObject);
	}
	
	public override void Boot(GameObject iResumeObject)
	{
		// This is the default result, so a dialog closed by Escape or a BACK button reports
		// CANCEL.
		this.mResult = EZGUI_Dialog.Result.CANCEL;
		base.Boot(iResumeObject);
	}
	
	public override void Terminate()
	{
		base.Terminate();
	}

	public override void OnButtonPressed(EZGUI_Button iButton)
	{
		switch (iButton.SystemButtonID) {
		case EZGUI_Button.SystemID.OK:
			this.mResult = EZGUI_Dialog.Result.OK;
			this.Terminate();
			break;
		case EZGUI_Button.SystemID.CANCEL:
			this.mResult = EZGUI_Dialog.Result.CANCEL;
			this.Terminate();
			break;
		case EZGUI_Button.SystemID.YES:
			this.mResult = EZGUI_Dialog.Result.YES;
			this.Terminate();
			break;
		case EZGUI_Button.SystemID.NO:
			this.mResult = EZGUI_Dialog.Result.NO;
			this.Terminate();
			break;
		case EZGUI_Button.SystemID.OK_ONLY:
			this.mResult = EZGUI_Dialog.Result.OK;
			this.Terminate();
			break;
		default:
			base.OnButtonPressed(iButton);
			break;
		}
	}

	protected override void OnTerminateFinish()
	{
		base.OnTerminateFinish();
		// Sent after the base dismiss-finish message, so the result is already final when the
		// caller receives it.
		this.CallbackMessage(EZGUI_Dialog.MESSAGE_ON_FINISH_DIALOG);
	}

	protected override void Awake()
	{
		base.Awake();
		this.mMessage = null;
		this.mButtons = this.GetComponentsInChildren<EZGUI_Button>();
		this.mResult  = EZGUI_Dialog.Result.CANCEL;
		// Only a child named exactly Message is used; when several match, the last one in the
		// search order wins, and when none match, mMessage stays null.
		UnityEngine.Transform[] tmpTransforms = this.GetComponentsInChildren<Transform>();
		for (int i = 0; i < tmpTransforms.Length; ++i)
        {
			if (tmpTransforms[i].name == "Message")
            {
				this.mMessage = tmpTransforms[i].GetComponent<SpriteText>();
			}
		}
	}
	
	private void SetupButtons(params EZGUI_Button.SystemID[] iEnableIDs)
	{
		for (int i = 0; i < this.mButtons.Length; ++i) {
			// Set when the button's ID is in iEnableIDs; the button is then shown, because SetHide
			// receives the negation.
			bool tmpSetHide = false;
			for (int j = 0; j < iEnableIDs.Length; ++j) {
				if (this.mButtons[i].SystemButtonID == iEnableIDs[j]) {
					tmpSetHide = true;
					break;
				}
			}
			this.mButtons[i].SetHide(!tmpSetHide);
		}
	}
}
