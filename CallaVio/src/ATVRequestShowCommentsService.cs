/*
 * Fetches one page of comments for a show by HTTP POST and builds an ATVCommentModel from the
 * reply. Request posts the show id and paging values from param. ParseResponse keeps the raw text
 * and calls ParseJson. Any exception is reported through OnFail with errorString set; otherwise
 * OnFinish is called. Comments are not parsed one by one in a try block, so a single bad comment
 * fails the whole page.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ATVRequestShowCommentsService :	ATVAbstractHttpService {

	private string mResponse = null;
	private ATVCommentModel mCommentModel = null;
	#region param
	/// <summary>
	/// Posted as "show_id", "index" and "offset"; set them before Request.
	/// </summary>
	public struct Param {
		public string showID;
		public int index;
		public int offset;
	}
	public Param param = new Param();
	#endregion
	#region Public function
	public string Response { get { return this.mResponse; } private set { } }
	public ATVCommentModel Model { get { return this.mCommentModel; } private set { } }
	
	public ATVRequestShowCommentsService() : base() {
	}
	
	public override void Request(MonoBehaviour _shell) {
		if (null == _shell) {
			throw new System.ArgumentException("shell is null");
		}
		
		this.uri = CallaVio.UniCAE.Config.CAEConstant.Value.baseURL + 
					ATVConf.Service.ShowComments ;
		CallaVio.UniCAE.Logger.CAELog.LogDebug(this, "Request : " + this.uri);
		this.AddField("show_id", param.showID);
		this.AddField("index", param.index);
		this.AddField("offset", param.offset);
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
		// This branch always returns, so OnFinish runs only after a parse that succeeded.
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
	
	#region Local function
	private void ParseJson(string _json) {
		// The model is recreated before result_code is checked, so a rejected page leaves Model
		// empty.
		this.mCommentModel = new ATVCommentModel();
		
		JSONObject parser = JSONObject.Parse(_json);
		int resultCode     = (int)parser.GetNumber ("result_code");
		if (resultCode != 0) {
			throw new System.Exception("Error Code : " + resultCode.ToString());
		}
		JSONObject data	= parser.GetObject("data");
		JSONArray comments = data.GetArray("comments");
		foreach(JSONValue itcomment in comments) {
			JSONObject comment = itcomment.Obj;
			ATVComment currentComment = new ATVComment();
			// The number is truncated to int before ToString, so 42.9 becomes "42". That string is
			// then the key passed to AddExternal.
			currentComment.id 		= ((int)comment.GetNumber("comment_id")).ToString();
			currentComment.content 	= ATVTextUtil.UnicodeToString(comment.GetString("content"));
			currentComment.time		= comment.GetString("date");
			
			JSONObject user = comment.GetObject("user");
			ATVCommentModel.External external = new ATVCommentModel.External();
			// A missing user object leaves external.user null, yet the external is still
			// registered for the comment.
			if (null != user) {
				external.user 			= new ATVUser();
				external.user.id 		= user.GetString("id");
				external.user.nickname 	= ATVTextUtil.UnicodeToString(user.GetString("nickname"));
				external.user.headURL 	= user.GetString("pict").Replace("\\", string.Empty);
			}
			this.mCommentModel.AddExternal(currentComment.id, external);
			this.mCommentModel.Add(currentComment);
		}
		// Sorting runs after every comment has been added.
		this.mCommentModel.Sort();
	}
	#endregion
}
