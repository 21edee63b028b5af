/*
 * Abstract file service: Request starts the work given a MonoBehaviour, results are reported
 * through OnFinish or OnFail, and only subclasses can set Error.
 */
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Logger;
using UnityEngine;

public abstract class ATVAbstractFileService : ATVIService
{
	public delegate void OnFinishDelegate(ATVAbstractFileService _service);
	public ATVAbstractFileService.OnFinishDelegate OnFinish;
	
	public delegate void OnFailDelegate(ATVAbstractFileService _service);
	public ATVAbstractFileService.OnFailDelegate OnFail;

	public string Name { get; set; }
	
	public string Error { get; protected set; }
	
	public abstract void Request(MonoBehaviour _shell);
}
