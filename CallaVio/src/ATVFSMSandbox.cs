/*
 * Registry and driver for a finite state machine. States are created once under a name and looked
 * up by name. One current state receives the forwarded Update, LateUpdate and Draw calls.
 * SetStartState enters the first state; later moves come through ChangeState, called by a state's
 * TransitState after it has exited.
 */
using System.Collections.Generic;
using CallaVio.UniCAE.Logger;

public class ATVFSMSandbox 
{
	private ATVAbstractFSMState currentState;

	private Dictionary<string, ATVAbstractFSMState> status = new Dictionary<string, ATVAbstractFSMState>();
	
	public T Create<T>(string _name) where T : ATVAbstractFSMState, new() 
	{
		// A name in use yields null rather than a second instance.
		if(status.ContainsKey(_name)) {
			return null;
		}
		
		var state = new T();
		// Init runs before FsmSandbox is set, so a state's Init cannot reach the sandbox.
		state.Init();
		state.FsmSandbox = this;
		
		status.Add(_name, state);
		
		return state;
	}
	
	public T Find<T>(string _name) where T : ATVAbstractFSMState, new()
	{
		if(status.ContainsKey(_name)) {
			return status[_name] as T;
		}
		
		return null;
	}
	
	public void SetStartState(ATVAbstractFSMState _state)
	{
		if(_state == null) {
			return;
		}
		
		CAELog.LogTrace(this, "Transit state : " + _state.ToString());
		
		_state.Enter();
		
		this.currentState = _state;
	}
	
	public void Update()
	{
		if(currentState != null) {
			currentState.Update();
		}
	}
	
	public void LateUpdate()
	{
		if(currentState != null) {
			currentState.LateUpdate();
		}
	}
	
	public void Draw()
	{
		if(currentState != null) {
			currentState.Draw();
		}
	}
	
	/// <summary>
	/// Only enters the new state; exiting the old one is left to the caller.
	/// </summary>
	internal void ChangeState(ATVAbstractFSMState _state) 
	{
		currentState = null;
		currentState = _state;
		_state.Enter();
	}
}
