/*
 * Checks for an app update with an HTTP GET and parses the reply into an ATVUpdateModel holding a
 * version string and a list of changelog entries. Unlike the other services, the URI is
 * ATVConf.Service.Update on its own, with no base URL prefix, and no form fields are sent.
 * ParseJson reads no result_code. Any exception while parsing goes to OnFail with errorString set.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ATVRequestUpdateService : ATVAbstractHttpService {

	#region private member : 

	private string mResponse = null;
	private ATVUpdateModel mUpdateModel = null;
	#endregion

	#region Public function
	public string Response { get { return this.mResponse; } private set { } }
	public ATVUpdateModel Model { get { return this.mUpdateModel; } private set { } }

	public ATVRequestUpdateService() : base() {
	}
	
	public override void Request(MonoBehaviour _shell) {
		if (null == _shell) {
			throw new System.ArgumentException("Shell is null");
		}
		// The update URI is used as is, without CAEConstant's base URL in front.
		this.uri = ATVConf.Service.Update;
		CallaVio.UniCAE.Logger.CAELog.LogDebug(this, "Request : " + this.uri);
		_shell.StartCoroutine(this.RequestGET());
	}
	#endregion

	#region Override
	protected override void ParseResponse() {
		if(null != this.www.error && null != OnFail) {
			OnFail(this);
			return;
		}
		this.mResponse = this.www.text;
		try { 
			this.ParseJson(this.www.text);
		} catch ( System.Exception _e) {
			// A parse failure goes to OnFail only; OnFinish runs after a parse that succeeded, so
			// an exception of its handler is not taken for a failure.
			this.errorString = _e.Message;
			if (null != OnFail) {
				OnFail(this);
			}
			return;
		}
		if (null != OnFinish) {
			OnFinish(this);
		}
	}
	#endregion
	
	private void ParseJson(string _json) {
		// Each parse starts from a new model, so changelogs never pile up across calls.
		this.mUpdateModel = new ATVUpdateModel();
		JSONObject parser = JSONObject.Parse(_json);
		// This relies on the new model's Item being non-null; if it is not, the resulting
		// exception is reported through OnFail.
		this.mUpdateModel.Item.version = parser.GetString("version");
		
		JSONArray changelogs = parser.GetArray("changelogs");
		// Entries are appended in the order they appear in the array.
		foreach(JSONValue itchangelog in changelogs) {
			JSONObject changelog = itchangelog.Obj;
			ATVChangelog log = new ATVChangelog();
			log.version = changelog.GetString("version");
			log.context = changelog.GetString("context");
			this.mUpdateModel.AddChangeLog(log);
		}
	}
}
