/*
 * Main UI state: pairs a home UI controller with its mediator, forwards frame updates to them, and
 * moves to the state registered as "frontads" when the controller invokes OnPlayRecord.
 */
using UnityEngine;

public class ATVMainUIFSMState : ATVAbstractFSMState 
{
	private ATVHomeUIController controller;
	private ATVMainUIMediator mediator;
	
	private enum EventID {
		kGoFrontAds = 0,
	}
	
	internal override void Init()
	{
		this.mediator = new ATVMainUIMediator();
		this.mediator.Init();
		
		this.controller = new ATVHomeUIController();
		// Plain assignment, so this handler replaces any earlier one on the controller.
		this.controller.OnPlayRecord = OnPlayRecord;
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
		// Unlike the other states here, the mediator is also updated each frame, after the
		// controller.
		this.mediator.Update();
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
		// Looked up on each Enter; a missing "frontads" state binds null and makes OnPlayRecord
		// throw.
		var state = this.FsmSandbox.Find<ATVFrontAdsFSMState>("frontads");
		this.BindState(EventID.kGoFrontAds.GetHashCode(), state);
		
		this.mediator.Activate();
		this.controller.Activate();
	}
	
	internal override void Exit()
	{
		this.mediator.Deactivate();
		this.controller.Deactivate();
	}
	
	private void OnPlayRecord() 
	{
		this.TransitState(EventID.kGoFrontAds.GetHashCode());
	}
}
