/*
 * Show state: drives a zone controller and mediator and leaves on OnGoBackMainUI, to the "mainui"
 * state, or on OnGoSelf, which re-enters this same state.
 */
using UnityEngine;

public class ATVShowFSMState : ATVAbstractFSMState
{
	private ATVZoneController controller;
	private ATVZoneMediator mediator;
	
	private enum EventID {
		kGoMainUI = 0,
		kGoVote = 1,
		kGoNativeAds = 2,
		kGoSelf = 3,
	}
	
	internal override void Init()
	{
		this.mediator = new ATVZoneMediator();
		this.mediator.Init();
		
		this.controller = new ATVZoneController();
		this.controller.mediator = this.mediator;
		this.controller.Init();
		
		//绑定跳出事件
		this.controller.OnGoBackMainUI = OnGoBackMainUI;
		this.controller.OnGoSelf = OnGoSelf;
	}
	
	internal override void Release()
	{
		this.mediator.Release();
		this.controller.Release();
	}
	
	internal override void Update()
	{
		this.controller.Update();
	}
	
	internal override void LateUpdate()
	{
		this.controller.LateUpdate();
	}
	
	internal override void Draw()
	{
	}
	
	internal override void Enter() 
	{
		//绑定所有回调事件
		var state = this.FsmSandbox.Find<ATVMainUIFSMState>("mainui");
		// Rebinding on each Enter just replaces the earlier target for the same id.
		this.BindState(EventID.kGoMainUI.GetHashCode(), state);
		// Binding to itself makes OnGoSelf run Exit then Enter on this same object, restarting
		// mediator and controller without a new instance.
		this.BindState(EventID.kGoSelf.GetHashCode(), this);
		
		this.mediator.Activate();
		this.controller.Activate();
	}
	
	internal override void Exit()
	{
		this.mediator.Deactivate();
		this.controller.Deactivate();
	}
	
	private void OnGoBackMainUI() 
	{
		this.TransitState(EventID.kGoMainUI.GetHashCode());
	}
	
	private void OnGoSelf() 
	{
		this.TransitState(EventID.kGoSelf.GetHashCode());
	}
}
