using System.Collections;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Logger;
using System.Collections.Generic;
using UnityEngine;

public abstract class ATVAbstractHttpService : ATVIService
{
	protected string uri;
	protected WWW www;
	protected WWWForm form;
	protected Dictionary<string, string> paramMap = new Dictionary<string, string>();
	
	public delegate void OnFinishDelegate(ATVAbstractHttpService _service);
	public ATVAbstractHttpService.OnFinishDelegate OnFinish;
	
	public delegate void OnFailDelegate(ATVAbstractHttpService _service);
	public ATVAbstractHttpService.OnFailDelegate OnFail;

	public string Name { get; set; }
	
	public bool IsDone
	{
		get {
			if(www == null)
				return false;
			
			return www.isDone;
		}
	}
	
	public float Progress
	{ 
		get {
			if(www == null)
				return 0.0f;
			
			return www.progress;
		}
	}

	protected string errorString = string.Empty;
	/// <summary>
	/// Prefers the WWW's own error; before any request, or when WWW reports none, returns
	/// errorString, which starts empty.
	/// </summary>
	public string Error 
	{ 
		get {
			if(www == null || www.error == null)
				return this.errorString; 
			
			return www.error;
		}
	}
	
	/// <summary>
	/// The form is created on first use and kept, so fields from later calls accumulate and
	/// RequestPOST sends them all.
	/// </summary>
	public void AddField(string _key, string _value)
	{
		if(form == null) {
			form = new WWWForm(); 
		}
		
		form.AddField(_key, _value);
	}
	
	public void AddField(string _key, int _value)
	{
		if(form == null) {
			form = new WWWForm();
		}
		
		form.AddField(_key, _value);
	}

	protected System.Collections.IEnumerator RequestGET()
	{
		www = new WWW(uri + this.EncodeGETParams());
		yield return www;
		this.ParseResponse();
	}
	
	protected System.Collections.IEnumerator RequestPOST()
	{
		// An empty form is created when no field was added, so the POST constructor always
		// receives a form.
		if(form == null) {
			form = new WWWForm();
		}
		
		www = new WWW(uri, form);
		yield return www;
		this.ParseResponse();
	}

	private string EncodeGETParams()
	{
		string request = string.Empty;
		
		return request;
	}
	
	/// <summary>
	/// Returns false and fires OnFail right away when Unity reports no reachability; true only
	/// means some network path exists, not that uri will answer.
	/// </summary>
	protected bool NetworkIsValid()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			errorString = "NO Network";
			
			if(OnFail != null) {
				OnFail(this);
			}
			
			return false;
		}
		
		return true;
	}

	public abstract void Request(MonoBehaviour _shell);

	protected abstract void ParseResponse();
}
