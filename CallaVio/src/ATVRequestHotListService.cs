/*
 * Fetches one page of the hot show list by HTTP POST and turns the JSON reply into an
 * ATVShowModel. Request builds the endpoint and form fields from param and starts RequestPOST as a
 * coroutine on the given MonoBehaviour. When that finishes, ParseResponse keeps the raw text in
 * Response and calls ParseJson, which rebuilds Model from scratch. A reply whose result_code is
 * not 0 throws inside ParseJson and is reported through OnFail with errorString set. A single
 * malformed show is logged and skipped, so the rest of the list still loads.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ATVRequestHotListService :	ATVAbstractHttpService {

	private string mResponse = null;
	private ATVShowModel mShowsModel = null;
	
	#region param
	/// <summary>
	/// Paging values sent as the "index" and "offset" form fields; they are read when Request runs,
	/// so set them before calling it.
	/// </summary>
	public struct Param {
		public int index;
		public int offset;
	}
	public Param param = new Param();

	#endregion
	#region Public function
	public string Response { get { return this.mResponse; } private set { } }
	public ATVShowModel Model { get { return this.mShowsModel; } private set { } }

	public ATVRequestHotListService() : base() {
	}
	
	public override void Request(MonoBehaviour _shell) {
		if (null == _shell) {
			throw new System.ArgumentException("shell is null");
		}
		
		// The endpoint is the configured base URL plus the hot-list path, and it must be set
		// before the coroutine starts.
		this.uri = CallaVio.UniCAE.Config.CAEConstant.Value.baseURL + 
					ATVConf.Service.ListHot ;
		CallaVio.UniCAE.Logger.CAELog.LogDebug(this, "Request : " + this.uri);
		this.AddField("index"	, this.param.index);
		this.AddField("offset"	, this.param.offset);
		_shell.StartCoroutine(this.RequestPOST());
	}
	#endregion

	#region Override
	protected override void ParseResponse() {
		if(null != this.www.error && null != OnFail) {
			OnFail(this);
			return;
		}
		// The raw text is stored before parsing, so Response holds it even when ParseJson throws.
		this.mResponse = this.www.text;
		try { 
			this.ParseJson(this.www.text);
		} catch ( System.Exception _e) {
			this.errorString = _e.Message;
			if (null != OnFail) {
				OnFail(this);
				return;
			}
		}
		if(null != OnFinish) {
			OnFinish(this);
		}
	}
	#endregion
	
	#region Local function
	private void ParseJson(string _json) {
		// The model is replaced before the result_code check, so after a rejected reply Model is
		// an empty model rather than the previous page.
		this.mShowsModel = new ATVShowModel();
		
		JSONObject parser = JSONObject.Parse(_json);
		int resultCode     = (int)parser.GetNumber ("result_code");
		if (resultCode != 0) {
			throw new System.Exception("Error Code : " + resultCode.ToString());
		}
		
		JSONObject data	= parser.GetObject("data");
		JSONArray shows = data.GetArray("shows");
		// Each show is parsed in its own try block, so an exception is logged and the loop moves
		// on to the next show. The category external is registered before the later fields are
		// read, so it stays in the model even if a later read throws.
		foreach (JSONValue itshow in shows) {
			try {
				JSONObject show = itshow.Obj;
				ATVShow currentShow = new ATVShow();
				currentShow.id = show.GetString("show_id");
				
				JSONObject category = show.GetObject("category");
				ATVShowModel.External external = new ATVShowModel.External();
				external.category       = new ATVCategory();
				external.category.id    = category.GetString("category_id");
				external.category.name  = ATVTextUtil.UnicodeToString(category.GetString("name"));
				external.category.index = (int)category.GetNumber("index", 0);
				external.category.color = category.GetString("color");
				this.mShowsModel.AddExternal(currentShow.id, external);
				
				currentShow.name = ATVTextUtil.UnicodeToString(show.GetString("name"));
				
				JSONArray pict = show.GetArray("pict");
				foreach (JSONValue itpict in pict) {
					if (itpict.Str.Contains("x3:")) {
						currentShow.pictURL = 
							itpict.Str.Replace("\\", string.Empty).Replace("x3:", string.Empty);
					}
				}
				
				JSONArray url = show.GetArray("url");
				foreach (JSONValue itUrl in url) {
					// Each entry overwrites downloadurl, so only the last URL in the array is
					// kept.
					currentShow.downloadurl = itUrl.Str.Replace("\\", string.Empty);
				}
				
				currentShow.comments = (int)show.GetNumber("comments", 0);
				currentShow.likesup = (int)show.GetNumber("likes_up", 0);
				currentShow.likesdown = (int)show.GetNumber("likes_down", 0);
				currentShow.sceneID = (int)show.GetNumber("scene_id", 0);
				currentShow.characterID = (int)show.GetNumber("presenter_id", 0);
				
				currentShow.sharePictUrl = 
					show.GetString("share_pict").Replace("\\", string.Empty);
				currentShow.uploadtime = show.GetString("date");
				// Unlike the counters above, size and duration are read without a fallback
				// argument.
				currentShow.size	=  (int)show.GetNumber("show_size");
				currentShow.duration = (int)show.GetNumber("show_duration");
				this.mShowsModel.Add(currentShow);
			} catch (System.Exception e) {
				CallaVio.UniCAE.Logger.CAELog.LogError(ToString(), "Show Data error : " + e.Message);
			}
		}
		// Sorting runs once, after every show that parsed has been added.
		this.mShowsModel.Sort();
	}
	#endregion
}
