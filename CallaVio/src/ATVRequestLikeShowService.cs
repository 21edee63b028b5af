/*
 * Sends a like value for one show and user by HTTP POST and reports the outcome through OnFinish
 * or OnFail. Request posts the three param fields to the show-like endpoint. ParseResponse stores
 * the raw reply, and ParseJson only checks that result_code is 0, so no model is built.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ATVRequestLikeShowService : ATVAbstractHttpService {

	private string mResponse;
	#region param
	/// <summary>
	/// Values posted as "show_id", "user_id" and "like"; fill them in before calling Request.
	/// </summary>
	public struct Param {
		public string showID;
		public string userID;
		public int likeValue;
	}
	public Param param = new Param();
	#endregion
	#region Override function
	public string Response { get { return this.mResponse; } private set { } }
	
	public ATVRequestLikeShowService() : base() {
	}
	
	public override void Request(MonoBehaviour _shell) {
		if (null == _shell) {
			throw new System.ArgumentException("shell is null");
		}
		
		this.uri = CallaVio.UniCAE.Config.CAEConstant.Value.baseURL + 
					ATVConf.Service.ShowLike ;
		CallaVio.UniCAE.Logger.CAELog.LogDebug(this, "Request : " + this.uri);
		this.AddField("show_id"	, this.param.showID);
		this.AddField("user_id"	, this.param.userID);
		this.AddField("like"	, param.likeValue);
		_shell.StartCoroutine(this.RequestPOST());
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
			// This path always returns, so OnFinish runs only when ParseJson returned without an
			// exception.
			errorString = _e.Message;
			if (null != OnFail) {
				OnFail(this);
			}
			return;
		}
		if(null != OnFinish) {
			OnFinish(this);
		}
	}
	#endregion
	
	private void ParseJson(string _json) {
		JSONObject parser = JSONObject.Parse(_json);
		// The number is cast to int, and any value other than 0 becomes an exception carrying the
		// code in its message.
		int resultCode = (int)parser.GetNumber("result_code");
		if(resultCode != 0) {
			throw new System.Exception("Error Code : " + resultCode.ToString());
		}
	}
}
