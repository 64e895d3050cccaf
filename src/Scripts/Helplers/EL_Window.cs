/*
 * Runs a window's open and close sequence through its Animation clips. Awake picks the clips whose
 * names end in None, Open, Idle or Close. Open and Close start a clip and set flags. Update waits
 * until that clip stops playing, then switches to Idle or None, messages the resume object and
 * calls the FinishOpen or FinishClose hook. Without animation, the clip is moved to its end and
 * Update runs at once.
 */
using UnityEngine;

[RequireComponent( typeof( Animation ) )]
public class EL_Window : MonoBehaviour
{
	public const string	ANIMATION_SUFFIX_NONE = "None";
	public const string	ANIMATION_SUFFIX_OPEN = "Open";
	public const string	ANIMATION_SUFFIX_IDLE = "Idle";
	public const string	ANIMATION_SUFFIX_CLOSE = "Close";
	private const string	MESSAGE_ON_OPEN = "OnOpen";
	private const string	MESSAGE_ON_OPEN_FINISH = "OnOpened";
	private const string	MESSAGE_ON_CLOSE = "OnClose";
	private const string	MESSAGE_ON_CLOSE_FINISH = "OnClosed";
	private Animation	mAnimation;
	private string		mAnimationName_None;
	private string		mAnimationName_Open;
	private string		mAnimationName_Idle;
	private string		mAnimationName_Close;
	/// <summary>
	/// Receives the OnOpen, OnOpened, OnClose and OnClosed messages with this window as the
	/// argument; it is cleared once closing finishes.
	/// </summary>
	private GameObject	mResumeObject;
	private bool		mIsOpen;
	private bool		mIsOpening;
	private bool		mIsClosing;

	public void	SetAnimation_None( string iName ) { mAnimationName_None = iName; }
	public void	SetAnimation_Open( string iName ) { mAnimationName_Open = iName; }
	public void	SetAnimation_Idle( string iName ) { mAnimationName_Idle = iName; }
	public void	SetAnimation_Close( string iName ) { mAnimationName_Close = iName; }
	public bool	IsOpen() { return mIsOpen; }
	public bool	IsOpening() { return mIsOpening; }
	public bool	IsClosing() { return mIsClosing; }

	public virtual void	Open( GameObject iResumeObject, bool iIsAnimation )
	{
		// Ignored while the window is open, which includes while it is still opening or closing.
		if( mIsOpen ) { return; }
		mResumeObject = iResumeObject;
		mIsOpen = true;
		mIsOpening = true;
		PlayAnimation( mAnimationName_Open );
		if( !iIsAnimation ) 
		{
			foreach( AnimationState state in mAnimation ) 
			{
				// Moves the Open clip to its end so that the direct Update call below checks
				// whether the clip is still playing.
				if( state.name == mAnimationName_Open ) { state.time = state.length; }
			}
		}
		CallbackMessage( MESSAGE_ON_OPEN );
		if( !iIsAnimation ) { Update(); }
	}
	public void	Close( GameObject iResumeObject, bool iIsAnimation )
	{
		// The resume object is replaced even when Close is then refused by IsControl.
		mResumeObject = iResumeObject;
		Close( iIsAnimation );
	}
	public virtual void	Close( bool iIsAnimation )
	{
		// Closing is allowed only when the window is fully open and idle; requests made while it
		// is opening or closing are dropped.
		if( !IsControl() ) { return; }
		mIsClosing = true;
		PlayAnimation( mAnimationName_Close );
		if( !iIsAnimation ) 
		{
			foreach( AnimationState state in mAnimation )
			{
				if( state.name == mAnimationName_Close ) { state.time = state.length; }
			}
		}
		CallbackMessage( MESSAGE_ON_CLOSE );
		if( !iIsAnimation ) { Update(); }
	}
	public virtual bool	IsControl() { return mIsOpen && !mIsOpening && !mIsClosing; }

	protected virtual void	FinishOpen()
	{}
	protected virtual void	FinishClose()
	{}
	protected virtual void	Awake()
	{
		mAnimation = GetComponent<Animation>();
		mAnimationName_None = null;
		mAnimationName_Open = null;
		mAnimationName_Idle = null;
		mAnimationName_Close = null;
		mResumeObject = null;
		mIsOpen = false;
		mIsOpening = false;
		mIsClosing = false;
		foreach( AnimationState state in mAnimation ) 
		{
			CheckAnimationName( ref mAnimationName_None, state, ANIMATION_SUFFIX_NONE );
			CheckAnimationName( ref mAnimationName_Open, state, ANIMATION_SUFFIX_OPEN );
			CheckAnimationName( ref mAnimationName_Idle, state, ANIMATION_SUFFIX_IDLE );
			CheckAnimationName( ref mAnimationName_Close, state, ANIMATION_SUFFIX_CLOSE );
		}
	}
	protected virtual void	Start()
	{
		// Shows the None clip only if Open was not called before Start ran.
		if( !mIsOpen ) { PlayAnimation( mAnimationName_None ); }
	}
	protected virtual void	Update()
	{
		if( !mIsOpen ) { return; }
		if( mIsOpening && !mAnimation.IsPlaying( mAnimationName_Open ) )
		{
			mIsOpening = false;
			PlayAnimation( mAnimationName_Idle );
			CallbackMessage( MESSAGE_ON_OPEN_FINISH );
			FinishOpen();
		}
		if( mIsClosing && !mAnimation.IsPlaying( mAnimationName_Close ) )
		{
			mIsClosing = false;
			mIsOpen = false;
			PlayAnimation( mAnimationName_None );
			CallbackMessage( MESSAGE_ON_CLOSE_FINISH );
			FinishClose();
			// Cleared after FinishClose so that the hook can still use it.
			mResumeObject = null;
		}
	}

	protected void	CallbackMessage( string iFunction ) { CallbackMessage( iFunction, this ); }
	protected void	CallbackMessage( string iFunction, object iParameter )
	{
		if( mResumeObject == null ) { return; }
		// DontRequireReceiver means a resume object without a matching method is skipped silently.
		mResumeObject.SendMessage( iFunction, iParameter, SendMessageOptions.DontRequireReceiver );
	}

	/// <summary>
	/// A null name means no clip with that suffix was found, and then nothing new is played.
	/// </summary>
	private void	PlayAnimation( string iName ) { if( iName != null ) { mAnimation.Play( iName ); } }
	private void	CheckAnimationName( ref string oName, AnimationState iTarget, string iSuffix )
	{
		string	name = iTarget.name;
		if( name.Length < iSuffix.Length ) { return; }
		// A case-sensitive suffix match: "WindowOpen" and "Open" both match Open. Because Awake
		// checks every state, a later match replaces an earlier one.
		if( name.Substring( name.Length - iSuffix.Length ) != iSuffix ) { return; }
		oName = iTarget.name;
	}
}
