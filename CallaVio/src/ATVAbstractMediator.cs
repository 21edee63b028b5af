/*
 * Abstract mediator holding an optional view; ShowView and HideView do nothing while view is null,
 * and subclasses supply the lifecycle.
 */
using UnityEngine;

public abstract class ATVAbstractMediator : ATVIMediator
{
	public ATVAbstractView view { get; set; }
	
	public void ShowView() 
	{
		if(this.view == null) {
			return;
		}

		this.view.Show();
	}
	
	public void HideView() 
	{
		if(this.view == null) {
			return;
		}
		
		this.view.Hide();
	}

	public abstract void Init();

	public abstract void Activate();

	public abstract void Update();

	public abstract void Deactivate();

	public abstract void Release();
}
