// Stand-in for the EZ GUI asset (Above and Beyond Software), global namespace: the members the game
// uses of SpriteText, UIButton, UIPanel, UIScrollList and their helper types. Nothing is drawn: a
// SpriteText keeps its text, a UIButton its state; a press (the player program's input) reaches
// scriptWithMethodToInvoke.methodToInvoke by name, as EZ GUI does after its own hit test.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the state EZ GUI controls hold without drawing anything: a press calls the named method on
/// the button's target through the engine's by-name invoke, and a panel's BringIn or Dismiss starts
/// a fixed 0.25-second transition that Update counts down, firing and clearing every temporary
/// delegate when it ends and deactivating the panel after a dismiss.
/// </summary>
public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	public string Text { get { return text; } set { text = value; } }
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
}

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float width;
	public float height;
	internal bool hidden;
	internal bool mControlIsEnabled = true;
	internal int mState;
	internal Color mColor = Color.white;
	internal Vector3 mOffset;
	internal Rect mUVs = new Rect(0f, 0f, 1f, 1f);
	private bool mHasStarted;

	public bool controlIsEnabled { get { return mControlIsEnabled; } set { mControlIsEnabled = value; } }
	public bool Started { get { return mHasStarted; } }
	public Color Color { set { mColor = value; } }

	protected virtual void Start() { mHasStarted = true; }

	public void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
	public void SetState(int s) { mState = s; }
	// The control's collider follows its size, as EZ GUI keeps it.
	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) { box.size = new Vector3(width, height, box.size.z); }
	}
	public void SetOffset(Vector3 offset) { mOffset = offset; }
	public Rect GetUVs() { return mUVs; }
	public void SetUVs(Rect uv) { mUVs = uv; }
	public void UpdateUVs() { }

	// The sprite's corners around its offset: top-left, bottom-left, bottom-right, top-right.
	public Vector3[] GetVertices()
	{
		float w = width / 2f, h = height / 2f;
		return new Vector3[] {
			new Vector3(mOffset.x - w, mOffset.y + h, 0f), new Vector3(mOffset.x - w, mOffset.y - h, 0f),
			new Vector3(mOffset.x + w, mOffset.y - h, 0f), new Vector3(mOffset.x + w, mOffset.y + h, 0f)
		};
	}

	// Whether a touch can reach the button: active, enabled, shown, and its collider (if any) on.
	public bool IsPressable()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		return gameObject.active && controlIsEnabled && !hidden && (box == null || box.enabled);
	}

	// A press, as EZ GUI delivers it.
	public bool Press()
	{
		if (!IsPressable()) { return false; }
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke)) {
			Engine.Invoke(scriptWithMethodToInvoke, methodToInvoke);
		}
		return true;
	}
}

public class EZTransition
{
	internal UIPanelBase mPanel;
	internal float mRemaining = -1f;
	internal bool IsRunning { get { return mRemaining >= 0f; } }
	public void End() { if (IsRunning) { mRemaining = 0f; mPanel.Step(0f); } }
}

public class UIPanelManager
{
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }
}

public class UIPanelBase : MonoBehaviour
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	public const float TRANSITION_LENGTH = 0.25f;
	private EZTransition[] mTransitions;
	private readonly List<TransitionCompleteDelegate> mTempDelegates = new List<TransitionCompleteDelegate>();
	private bool mControlIsEnabled = true;

	public bool controlIsEnabled { get { return mControlIsEnabled; } set { mControlIsEnabled = value; } }

	public EZTransition GetTransition(UIPanelManager.SHOW_MODE mode)
	{
		if (mTransitions == null) {
			mTransitions = new EZTransition[4];
			for (int i = 0; i < 4; i++) { mTransitions[i] = new EZTransition { mPanel = this }; }
		}
		return mTransitions[(int)mode];
	}

	public void BringIn()
	{
		gameObject.SetActiveRecursively(true);
		Run(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public void Dismiss() { Run(UIPanelManager.SHOW_MODE.DismissForward); }

	public void AddTempTransitionDelegate(TransitionCompleteDelegate del) { mTempDelegates.Add(del); }

	private void Run(UIPanelManager.SHOW_MODE mode)
	{
		foreach (EZTransition t in mTransitions ?? new EZTransition[0]) { t.mRemaining = -1f; }
		GetTransition(mode).mRemaining = TRANSITION_LENGTH;
	}

	private void Update() { Step(Time.deltaTime); }

	internal void Step(float dt)
	{
		if (mTransitions == null) { return; }
		for (int i = 0; i < mTransitions.Length; i++) {
			EZTransition t = mTransitions[i];
			if (!t.IsRunning) { continue; }
			t.mRemaining -= dt;
			if (t.mRemaining > 0f) { continue; }
			t.mRemaining = -1f;
			TransitionCompleteDelegate[] dels = mTempDelegates.ToArray();
			mTempDelegates.Clear();
			foreach (TransitionCompleteDelegate d in dels) { d(this, t); }
			if (i >= (int)UIPanelManager.SHOW_MODE.DismissForward) { gameObject.SetActiveRecursively(false); }
		}
	}
}

public class UIPanel : UIPanelBase { }

public class UIScrollList : MonoBehaviour
{
	private readonly List<GameObject> mItems = new List<GameObject>();

	public void AddItem(GameObject itemGO)
	{
		itemGO.transform.parent = transform;
		mItems.Add(itemGO);
	}

	public void ClearList(bool destroy)
	{
		foreach (GameObject item in mItems) {
			if (destroy) { Object.Destroy(item); } else { item.transform.parent = null; }
		}
		mItems.Clear();
	}
}
