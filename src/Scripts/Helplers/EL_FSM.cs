/*
 * Two generic state machines that run states on behalf of a target object. EL_FSM binds each state
 * to the machine and its ID through Initialize, while EL_FSM2 keeps the IDs itself and passes
 * itself into every state callback. Both keep one current state and one previous state.
 * ChangeState runs Exit on the current state, moves it to previous, then runs Enter on the new
 * state. Execute forwards each call to the current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class EL_FSM<T_ID, T_CLASS>
{
	private	Dictionary<T_ID, EL_FSMState<T_ID, T_CLASS>>	mStateMap;
	private T_CLASS											mTarget;
	private EL_FSMState<T_ID, T_CLASS>						mCurrent;
	private EL_FSMState<T_ID, T_CLASS>						mPrevious;

	public EL_FSM( T_CLASS iTarget )
	{
		mStateMap = new Dictionary<T_ID, EL_FSMState<T_ID, T_CLASS>>();
		mTarget = iTarget;
		mCurrent = null;
		mPrevious = null;
	}

	public void	AddState<T_STATE>( T_ID iID ) where T_STATE : EL_FSMState<T_ID, T_CLASS>, new()
	{
		// Initialize returns the state itself, so the stored state is already bound to this
		// machine and ID; adding an ID again replaces the older state.
		mStateMap[ iID ] = ( new T_STATE() ).Initialize( this, iID );
	}
	public void	ChangeState( T_ID iID )
	{
		if( mCurrent != null ) { mCurrent.Exit(); }

		mPrevious = mCurrent;
		// The indexer throws when iID was never added, after Exit has already run and mPrevious
		// has already moved.
		mCurrent = mStateMap[ iID ];

		if( mCurrent != null ) { mCurrent.Enter(); }
	}
	public T_ID GetCurrentState()
	{
		// Before any ChangeState this is default(T_ID), such as 0 for an int or enum ID.
		return ( mCurrent != null )? mCurrent.GetID() : default( T_ID );
	}
	public void	RevertToPreviousState()
	{
		// Reverting goes through ChangeState, so the state being left becomes the new previous
		// one, and reverting twice returns to the starting state.
		if( mPrevious != null ) { ChangeState( mPrevious.GetID() ); }
	}
	public void	Execute()
	{
		if( mCurrent != null ) { mCurrent.Execute(); }
	}

	public T_CLASS	GetTarget() { return mTarget; }
}




public class EL_FSM2<T_ID, T_CLASS>
{
	private	Dictionary<T_ID, EL_FSMState2<T_ID, T_CLASS>>	mStateMap;
	private T_CLASS											mTarget;
	private T_ID											mCurrentID;
	private EL_FSMState2<T_ID, T_CLASS>						mCurrent;
	private T_ID											mPreviousID;
	private EL_FSMState2<T_ID, T_CLASS>						mPrevious;

	public EL_FSM2( T_CLASS iTarget ) : this( iTarget, new Dictionary<T_ID, EL_FSMState2<T_ID, T_CLASS>>() )
	{
	}
	/// <summary>
	/// The dictionary is kept by reference, so states added here also appear in the caller's map.
	/// </summary>
	public EL_FSM2( T_CLASS iTarget, Dictionary<T_ID, EL_FSMState2<T_ID, T_CLASS>> iStateMap )
	{
		mStateMap = iStateMap;
		mTarget = iTarget;

		mCurrentID = default( T_ID );
		mCurrent = null;
		mPreviousID = default( T_ID );
		mPrevious = null;
	}

	public void	AddState<T_STATE>( T_ID iID ) where T_STATE : EL_FSMState2<T_ID, T_CLASS>, new()
	{
		// The new state is not handed this machine; its callbacks receive the machine as their
		// argument instead.
		mStateMap[ iID ] = System.Activator.CreateInstance<T_STATE>();
	}
	public void	ChangeState( T_ID iID )
	{
		if( mCurrent != null ) { mCurrent.Exit( this ); }

		mPrevious = mCurrent;
		mPreviousID = mCurrentID;
		// An unknown ID leaves no current state but is still recorded, so GetCurrentState reports
		// it while Execute and Exit do nothing.
		mCurrent = ( mStateMap.ContainsKey( iID ) )? mStateMap[ iID ] : null;
		mCurrentID = iID;

		if( mCurrent != null ) { mCurrent.Enter( this ); }
	}
	public T_ID GetCurrentState()
	{
		return mCurrentID;
	}
	public T_ID GetPreviousState()
	{
		return mPreviousID;
	}
	public void	RevertToPreviousState()
	{
		// Needs a previous state object, so a previous ID that had no registered state is not
		// reverted to.
		if( mPrevious != null ) { ChangeState( mPreviousID ); }
	}
	public void	Execute()
	{
		if( mCurrent != null ) { mCurrent.Execute( this ); }
	}

	public T_CLASS	GetTarget() { return mTarget; }
}




public abstract class EL_FSMState<T_ID, T_CLASS>
{
	private EL_FSM<T_ID, T_CLASS>	mFSM;
	private T_ID					mID;

	public abstract void Enter();
	public abstract void Execute();
	public abstract void Exit();

	public EL_FSMState()
	{
		mFSM = null;
		mID = default( T_ID );
	}

	public EL_FSMState<T_ID, T_CLASS>	Initialize( EL_FSM<T_ID, T_CLASS> iFSM, T_ID iID )
	{
		mFSM = iFSM;
		mID = iID;
		return this;
	}
	public T_ID	GetID() {return mID;}

	protected EL_FSM<T_ID, T_CLASS>	GetFSM() {return mFSM;}
}




public abstract class EL_FSMState2<T_ID, T_CLASS>
{
	private EL_FSM2<T_ID, T_CLASS>	mFSM;

	public abstract void Enter( EL_FSM2<T_ID, T_CLASS> iFSM );
	public abstract void Execute( EL_FSM2<T_ID, T_CLASS> iFSM );
	public abstract void Exit( EL_FSM2<T_ID, T_CLASS> iFSM );

	public EL_FSMState2()
	{
		mFSM = null;
	}

	/// <summary>
	/// The parameterless Enter, Execute and Exit wrappers pass the machine stored here to the
	/// abstract overloads.
	/// </summary>
	public void	SetFSM( EL_FSM2<T_ID, T_CLASS> iFSM ) { mFSM = iFSM; }
	public void Enter() { Enter( mFSM ); }
	public void Execute() { Execute( mFSM ); }
	public void Exit() { Exit( mFSM ); }
}
