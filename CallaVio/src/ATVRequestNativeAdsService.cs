/*
 * Requests the native ad tied to a show by HTTP POST and parses the reply into an
 * ATVNativeAdsModel holding one ATVNativeAds entry. Request posts param.showID, and ParseResponse
 * keeps the raw text and runs ParseJson. OnFinish is called only if ParseJson returns without an
 * exception; otherwise errorString is set and OnFail is called.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ATVRequestNativeAdsService : ATVAbstractHttpService {

	public struct Param {
		public string showID;
	}
	public Param param = new Param();
	private ATVNativeAdsModel mNativeAdsModel = null;
	private string mResponse;

	public string Response { get { return this.mResponse; } private set { } }
	public ATVNativeAdsModel Model { get { return this.mNativeAdsModel; } private set {} }

	public override void Request(MonoBehaviour _shell) {
		if (null == _shell) {
			throw new System.ArgumentException("Shell is null");
		}
		this.uri = CallaVio.UniCAE.Config.CAEConstant.Value.baseURL +
					ATVConf.Service.NativeAds;
		CallaVio.UniCAE.Logger.CAELog.LogDebug(this, "Request : " + this.uri);
		this.AddField("show_id", this.param.showID);
		_shell.StartCoroutine(this.RequestPOST());
	}

	protected override void ParseResponse() {
		if ( null != this.www.error && null != OnFail) {
			OnFail(this);
			return ;
		}
		this.mResponse = this.www.text;
		try {
			this.ParseJson(this.www.text);
		} catch( System.Exception _e) {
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

	private void ParseJson(string _json) {
		// The model is replaced before any check, so a failed parse leaves Model empty or partly
		// filled.
		this.mNativeAdsModel = new ATVNativeAdsModel();
		
		JSONObject parser = JSONObject.Parse(_json);
		int resultCode     = (int)parser.GetNumber ("result_code");
		if (resultCode != 0) {
			throw new System.Exception("Error Code : " + resultCode.ToString());
		}
		JSONObject data	= parser.GetObject("data");
		ATVNativeAds nativeAds = new ATVNativeAds();
		nativeAds.id = data.GetString("id");
		nativeAds.url = data.GetString("url");
		JSONArray characterIDJsonArray = data.GetArray("character_id");
		// characterID stays 0 when the character_id array is empty. Otherwise each element
		// overwrites it, so [3, 7] yields 7.
		nativeAds.characterID = 0;
		foreach (JSONValue it in characterIDJsonArray) {
			nativeAds.characterID = (int)it.Number;
		}
		// The scene id is read after the array loop, and the entry is added to the model only once
		// every field has been read.
		nativeAds.sceneID = (int)data.GetNumber("scene_id");
		this.mNativeAdsModel.Add(nativeAds);
	}
}
