/*
 * Abstract lifecycle for controllers: init, activate, per-frame update and late update, deactivate
 * and release, plus a MonoBehaviour reference.
 */
using UnityEngine;

public abstract class ATVAbstractController : ATVIController
{
	public abstract void Init();

	public abstract void Activate();
	
	public abstract void Update();

	public abstract void LateUpdate();
	
	public abstract void Deactivate();

	public abstract void Release();

	public MonoBehaviour shell;
}
