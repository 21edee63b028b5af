/*
 * Base for finite state machine states run by ATVFSMSandbox. Subclasses bind integer event ids to
 * target states, then fire an event to leave. TransitState exits this state and hands the target
 * to the sandbox, which enters it.
 */
using UnityEngine;
using CallaVio.UniCAE.Logger;
using System.Collections.Generic;

public abstract class ATVAbstractFSMState : ATVIFSMState
{
	internal ATVFSMSandbox FsmSandbox { get; set; }

	/// <summary>
	/// Maps an event id to its target state; binding an id that is already present replaces its
	/// target.
	/// </summary>
	private Dictionary<int, ATVAbstractFSMState> eventpool = new Dictionary<int, ATVAbstractFSMState>();

	internal abstract void Init();
	
	internal abstract void Update();

	internal abstract void LateUpdate();
	
	internal abstract void Draw();

	internal abstract void Release();

	internal abstract void Enter();

	internal abstract void Exit();

	protected void BindState(int _event, ATVAbstractFSMState _state) 
	{
		if(this.eventpool.ContainsKey(_event)) {
			this.eventpool[_event] = _state;
		} else {
			this.eventpool.Add(_event, _state);
		}
	}
	
	protected void TransitState(int _event)
	{
		if(!this.eventpool.ContainsKey(_event)) {
			throw new System.ArgumentException("Event " + _event + " is not exists.");
		}
		
		var state = this.eventpool[_event];
		
		if(state == null) {
			throw new System.ArgumentException("Event " + _event + " is null.");
		}
		
		// Exit runs before the sandbox check, so a missing sandbox throws after this state has
		// already exited.
		Exit();
		
		if(this.FsmSandbox == null) {
			throw new System.ArgumentException("Fsm Sandbox is null.");
		}
		
		CAELog.LogTrace(this, "Transit state : " + state.ToString());
		
		this.FsmSandbox.ChangeState(state);
	}
}
