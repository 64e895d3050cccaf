/*
 * Base receiver for button presses: it rebroadcasts each press with SendMessage to every script on
 * its own GameObject, and ignores presses that arrive while a dispatch is still running.
 */
using UnityEngine;

public class EZGUI_Controller : MonoBehaviour
{
	// ボタン押したメッセージを伝播させているかどうか
	// → メニューが開いている時に、背景メニューを選択できないようにするために必要処理
	// → 伝搬していたら、ボタン押下を無効にする
	private bool mIsDispachMessage;

	public virtual void OnButtonPressed(EZGUI_Button iButton)
	{
		if (!this.mIsDispachMessage) {
			this.mIsDispachMessage = true;
			this.gameObject.SendMessage("OnButtonPressed", iButton);
			this.mIsDispachMessage = false;
		}
	}

	protected virtual void Awake()
	{
		this.mIsDispachMessage = false;
	}
}
