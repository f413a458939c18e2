using System.Collections.Generic;

/// <summary>
/// State machine for an owner of type T, with states identified by values of type U. States are
/// registered once; ChangeState exits the current state and enters the new one, and Update runs the
/// current state's Execute.
/// </summary>
public class FiniteStateMachine<T,U>
{
	private T mOwner;
	private Dictionary<U, FSMState<T,U>> mStates = new Dictionary<U, FSMState<T,U>>();
	private FSMState<T,U> mCurrentState;

	public FiniteStateMachine( T owner )
	{
		mOwner = owner;
	}

	/// <summary>
	/// Binds the state to the owner and files it under its StateID; a later state with the same id
	/// replaces it.
	/// </summary>
	public void RegisterState( FSMState<T,U> state )
	{
		state.RegisterState( mOwner );
		mStates[state.StateID] = state;
	}

	/// <summary>
	/// An id with no registered state throws KeyNotFoundException and leaves the current state as
	/// it was.
	/// </summary>
	public void ChangeState( U stateID )
	{
		FSMState<T,U> next = mStates[stateID];
		if ( mCurrentState != null )
		{
			mCurrentState.Exit();
		}
		mCurrentState = next;
		mCurrentState.Enter();
	}

	public void Update()
	{
		if ( mCurrentState != null )
		{
			mCurrentState.Execute();
		}
	}
}
