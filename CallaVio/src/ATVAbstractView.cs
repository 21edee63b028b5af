/*
 * Abstract view shown or hidden by toggling its root GameObject active; root must be set before
 * Show or Hide.
 */
using UnityEngine;

public abstract class ATVAbstractView : ATVIView
{
	public GameObject root;

	public void Show()
	{
		this.root.SetActive(true);
	}
	
	public void Hide() 
	{
		this.root.SetActive(false);
	}

	public abstract void Init();
	
	public abstract void Activate(); 
	
	public abstract void Draw();

	public abstract void Deactivate();

	public abstract void Release();
}
