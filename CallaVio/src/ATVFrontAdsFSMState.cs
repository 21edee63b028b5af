/*
 * Front-ads state: runs an ads controller with its mediator and moves to the state registered as
 * "show" when the controller signals OnPlayFinish.
 */
using UnityEngine;

public class ATVFrontAdsFSMState : ATVAbstractFSMState 
{
	private ATVFrontAdsController controller;
	private ATVFrontAdsUIMediator mediator;
	
	private enum EventID {
		kGoRecord = 0,
	}
	
	internal override void Init()
	{
		this.mediator = new ATVFrontAdsUIMediator();
		this.mediator.Init();
		
		this.controller = new ATVFrontAdsController();
		// Subscribed once in Init, so the handler stays attached across every Enter and Exit.
		this.controller.OnPlayFinish += OnPlayFinish;
		this.controller.mediator = this.mediator;
		this.controller.Init();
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
		// Looked up on each Enter, so "show" must exist by then; if it is missing, Find returns
		// null, BindState stores it, and the transition later throws.
		var state = this.FsmSandbox.Find<ATVShowFSMState>("show");
		this.BindState(EventID.kGoRecord.GetHashCode(), state);
		
		this.mediator.Activate();
		this.controller.Activate();
	}
	
	internal override void Exit()
	{
		this.mediator.Deactivate();
		this.controller.Deactivate();
	}
	
	private void OnPlayFinish() 
	{
		this.TransitState(EventID.kGoRecord.GetHashCode());
	}
}
