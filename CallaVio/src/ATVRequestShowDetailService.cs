/*
 * Posts one show ID and turns the reply into two models: the show itself with its category, and
 * that show's comments. Request sets the address and the single field, then starts the POST
 * coroutine on the given MonoBehaviour. Once the reply is in www, ParseResponse routes it to
 * OnFail or OnFinish. ShowModel, CommentModel and Response are meant to be read after OnFinish.
 */
using UnityEngine;
using Boomlagoon.JSON;
/// <summary>
/// ATVRequestShowDetailService.
/// </summary>
public class ATVRequestShowDetailService : ATVAbstractHttpService {

	#region private member : 

	/// <summary>
	/// Holds the raw reply text; it is set before parsing, so it is kept even when parsing fails.
	/// </summary>
	private string mResponse = null;
	
	private ATVShowModel mShowsModel = null;
	private ATVCommentModel mCommentModel = null;
	#endregion
	#region param
	public struct Param {
		public string showID;
	}
	/// <summary>
	/// showID is sent exactly as given; nothing here checks it.
	/// </summary>
	public Param param = new Param();
	#endregion
	#region Public function
	public string Response { get { return this.mResponse; } private set { } }
	public ATVShowModel ShowModel { get { return this.mShowsModel; } private set { } }
	public ATVCommentModel CommentModel { get { return this.mCommentModel; } private set { } }
	
	public ATVRequestShowDetailService() : base() {
	}
	
	/// <summary>
	/// Posts a show ID to show/detail; the reply's data.show fills ShowModel and its data.comments
	/// fill CommentModel.
	/// </summary>
	public override void Request(MonoBehaviour _shell) {
		if (null == _shell) {
			throw new System.ArgumentException("shell is null");
		}
		
		this.uri = CallaVio.UniCAE.Config.CAEConstant.Value.baseURL + 
					ATVConf.Service.ShowDetail ;
		CallaVio.UniCAE.Logger.CAELog.LogDebug(this, "Request : " + this.uri);
		this.AddField("show_id", this.param.showID);
		_shell.StartCoroutine(this.RequestPOST());
	}
	#endregion

	#region Override
	protected override void ParseResponse() {
		// A transport error skips parsing only when OnFail is set; with no handler, the error
		// reply is still parsed.
		if(null != this.www.error && null != OnFail) {
			OnFail(this);
			return;
		}
		this.mResponse = this.www.text;
		try { 
			this.ParseJson(this.www.text);
		} catch ( System.Exception _e) {
		// A parse failure goes to OnFail only, and OnFinish does not follow it.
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
	/// <summary>
	/// Reads the show with the fields of the list replies and the comments as the comments reply
	/// does; a non-zero result_code or a bad shape throws.
	/// </summary>
	private void ParseJson(string _json) {
		JSONObject parser = JSONObject.Parse(_json);
		int resultCode = (int)parser.GetNumber("result_code");
		// The code is checked before any model is built, so after a non-zero code both models keep
		// their earlier values, which are null on a first call.
		if (resultCode != 0) {
			throw new System.Exception("Error Code : " + resultCode.ToString());
		}
		JSONObject data = parser.GetObject("data");
		
		this.mShowsModel = new ATVShowModel();
		// There is no per-show try, so any missing show field throws and fails the whole reply.
		JSONObject show = data.GetObject("show");
		ATVShow currentShow = new ATVShow();
		currentShow.id = show.GetString("show_id");
		JSONObject category = show.GetObject("category");
		ATVShowModel.External external = new ATVShowModel.External();
		external.category       = new ATVCategory();
		external.category.id    = category.GetString("category_id");
		external.category.name  = ATVTextUtil.UnicodeToString(category.GetString("name"));
		external.category.index = (int)category.GetNumber("index", 0);
		external.category.color = category.GetString("color");
		// The category is stored before the remaining fields are read, so a later failure leaves a
		// ShowModel with a category but no show.
		this.mShowsModel.AddExternal(currentShow.id, external);
		currentShow.name = ATVTextUtil.UnicodeToString(show.GetString("name"));
		foreach (JSONValue itpict in show.GetArray("pict")) {
			if (itpict.Str.Contains("x3:")) {
				currentShow.pictURL = itpict.Str.Replace("\\", string.Empty).Replace("x3:", string.Empty);
			}
		}
		// Every entry overwrites the last, so only the final URL is kept.
		foreach (JSONValue itUrl in show.GetArray("url")) {
			currentShow.downloadurl = itUrl.Str.Replace("\\", string.Empty);
		}
		currentShow.comments = (int)show.GetNumber("comments", 0);
		currentShow.likesup = (int)show.GetNumber("likes_up", 0);
		currentShow.likesdown = (int)show.GetNumber("likes_down", 0);
		currentShow.sceneID = (int)show.GetNumber("scene_id", 0);
		currentShow.characterID = (int)show.GetNumber("presenter_id", 0);
		currentShow.sharePictUrl = show.GetString("share_pict").Replace("\\", string.Empty);
		currentShow.uploadtime = show.GetString("date");
		// Unlike the counters above, size and duration get no default value.
		currentShow.size = (int)show.GetNumber("show_size");
		currentShow.duration = (int)show.GetNumber("show_duration");
		this.mShowsModel.Add(currentShow);
		
		// This model is built only after the show has parsed, so a show failure leaves
		// CommentModel from the previous reply.
		this.mCommentModel = new ATVCommentModel();
		foreach (JSONValue itcomment in data.GetArray("comments")) {
			JSONObject comment = itcomment.Obj;
			ATVComment currentComment = new ATVComment();
			// The number is turned into a string key, so 42 becomes "42".
			currentComment.id 		= ((int)comment.GetNumber("comment_id")).ToString();
			currentComment.content 	= ATVTextUtil.UnicodeToString(comment.GetString("content"));
			currentComment.time		= comment.GetString("date");
			JSONObject user = comment.GetObject("user");
			ATVCommentModel.External commentExternal = new ATVCommentModel.External();
			// With no user object, the comment still gets an entry whose user is left unset.
			if (null != user) {
				commentExternal.user 			= new ATVUser();
				commentExternal.user.id 		= user.GetString("id");
				commentExternal.user.nickname 	= ATVTextUtil.UnicodeToString(user.GetString("nickname"));
				commentExternal.user.headURL 	= user.GetString("pict").Replace("\\", string.Empty);
			}
			this.mCommentModel.AddExternal(currentComment.id, commentExternal);
			this.mCommentModel.Add(currentComment);
		}
		this.mCommentModel.Sort();
	}
	#endregion
}
