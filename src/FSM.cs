/*
 * Generic state machine driving an entity of type T: ChangeState calls Exit on the old state and
 * Enter on the new one, while Update either applies a state queued by AutoChangeState or runs the
 * current state's Execute.
 */
using UnityEngine;

public class FSM<T> {
	private T fsmEntity;
	private IFSMState<T> currentState = null;		// 当前状态;
	private IFSMState<T> autoChangeState = null;	// 会自动切换状态。


	public FSM(T inst)
	{
		fsmEntity = inst;
	}

	public void SetCurrentState(IFSMState<T> state)
	{
		currentState = state;
	}

	public void SetPreviousState(IFSMState<T> state)
	{
		//do nothing.
	}

	public void AutoChangeState(IFSMState<T> state)
	{
		autoChangeState = state;
	}


	public void Update()
	{
		if(autoChangeState != null)
		{
			ChangeState(autoChangeState);
			autoChangeState = null;
			// Returning skips Execute, so a queued state first executes on the next Update.
			return;
		}

		if(currentState != null)
		{
			currentState.Execute(fsmEntity);
		}
	}

	public void ChangeState(IFSMState<T> state)
	{
		if(state == null)
		{
			Utilities.DebugLogError("The State is null!!!!");
			return;
		}
			
		if(currentState != null)
		{
			currentState.Exit(fsmEntity);
		}

		currentState = state;
		currentState.Enter(fsmEntity);
	}

	public void Dispose()
	{
		currentState = null;
	}
}
