using UnityEngine;
using Boomlagoon.JSON;
/// <summary>
/// ATVRequestShowDetailService.
/// </summary>
public class ATVRequestShowDetailService : ATVAbstractHttpService {

	#region private member : 

	private string mResponse = null;
	
	private ATVShowModel mShowsModel = null;
	private ATVCommentModel mCommentModel = null;
	#endregion
	#region param
	public struct Param {
		public string showID;
	}
	public Param param = new Param();
	#endregion
	#region Public function
	public string Response { get { return this.mResponse; } private set { } }
	public ATVShowModel ShowModel { get { return this.mShowsModel; } private set { } }
	public ATVCommentModel CommentModel { get { return this.mCommentModel; } private set { } }
	
	public ATVRequestShowDetailService() : base() {
	}
	
	/// <summary>
	/// Posts a show ID to show/detail; the parse step reads nothing, so ShowModel and CommentModel
	/// are never filled in.
	/// </summary>
	public override void Request(MonoBehaviour _shell) {
		if (null == _shell) {
			throw new System.ArgumentException("shell is null");
		}
		
		this.uri = CallaVio.UniCAE.Config.CAEConstant.Value.baseURL + 
					"show/detail" ;
		CallaVio.UniCAE.Logger.CAELog.LogDebug(this, "Request : " + this.uri);
		this.AddField("show_id", this.param.showID);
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
		// Neither path calls OnFinish, so callers only hear back when the request fails.
		errorString = _e.Message;
			if (null != OnFail) {
				OnFail(this);
			}
		}
	}
	#endregion
	
	#region Local function
	private void ParseJson(string _json) {
		
	}
	#endregion
}
