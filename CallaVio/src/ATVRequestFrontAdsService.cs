/*
 * Fetches the front-page image ad for one show and exposes it as a one-item ATVImageAdsModel.
 * Request posts show_id from param on the caller's MonoBehaviour. ParseResponse keeps the raw
 * reply and calls ParseJson, which checks result_code before filling Model. A parse error or
 * non-zero code goes to OnFail, and success goes to OnFinish.
 */
using UnityEngine;
using System;
using CallaVio.UniCAE.Web;
using CallaVio.UniCAE.Config;
using Boomlagoon.JSON;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Logger;

public class ATVRequestFrontAdsService : ATVAbstractHttpService
{
	
	
	public string Response
	{
		get;
		private set;
	}

    public ATVImageAdsModel Model
    { get; private set; }

	public struct Param
	{
		public string showID;
	}
	public Param param = new Param();

	/// <summary>
	/// Asks for the front-page image ad for the given show.
	/// </summary>
	public override void Request(MonoBehaviour _shell){
		
		if(null == _shell)
		{
			throw new System.ArgumentException("Shell is null");
		}
		
		this.uri = CAEConstant.Value.baseURL + ATVConf.Service.FrontAds;
        CAELog.LogDebug(this, "Request : " + uri);

        AddField("show_id", param.showID);

		_shell.StartCoroutine(RequestPOST());
	}
	
	protected override void ParseResponse()
	{
		
		// If OnFail is null, a network error is not stopped here, and the error reply is parsed as
		// JSON.
		if(www.error != null && OnFail != null)
		{
			OnFail(this);
			
			return;
		}
		
		this.Response = www.text;
		//Convert Josn
        try
        {
            ParseJson(www.text);

        }
        catch (Exception e)
        {
            // For example, result_code 2 leaves "Error Code : 2" here.
            this.errorString = e.Message;
            if (this.OnFail != null)
                this.OnFail(this);  
            return;
        }

		if(OnFinish != null)
			OnFinish(this);
	}
					
	private void ParseJson(string _json)
	{
        // Replaced before the code check, so after a failed reply Model is a new empty model and
        // the earlier ad is gone.
        Model = new ATVImageAdsModel();

        JSONObject jsonResponse = JSONObject.Parse(_json);
        
        int code = (int)jsonResponse.GetNumber("result_code");
        if (code != 0)
        {
            string desc = String.Format("Error Code : {0}", code);
            throw new Exception(desc);
        }

		// A single ad object is expected under "data", and its image URL is read from "x1".
		JSONObject data = jsonResponse.GetObject("data");
		ATVImageAds result = new ATVImageAds();
		result.id = data.GetString("id");
		// The cast truncates, so a duration of 4.9 becomes 4.
		result.duration = (int)data.GetNumber("duration");
		result.url = data.GetString("x1");
        Model.Add(result);
	}
}
