/*
 * Reports a show share to the server as a POST. Request copies the four param fields into the form
 * and starts the post on the caller's MonoBehaviour. ParseResponse stores the reply and hands it
 * to ParseJson, which raises OnFinish itself once result_code is 0.
 */
using UnityEngine;
using System;
using CallaVio.UniCAE.Web;
using CallaVio.UniCAE.Config;
using CallaVio.UniCAE.Logger;
using Boomlagoon.JSON;

public class ATVRequestForwardShowService : ATVAbstractHttpService {
	
	
	public struct Param
	{		
		public string showID;
		
		public string userID;
		
		public string domain;
		
		public string result;
	}

    public string Response
    {
        get;
        private set;
    }
	
	/// <summary>
	/// Read only inside Request, so it must be set before that call.
	/// </summary>
	public Param param = new Param();
	
	/// <summary>
	/// Posts a share result. param.result is sent under the field name "value".
	/// </summary>
	public override void Request(MonoBehaviour _shell){
		if(null == _shell)
		{
			throw new System.ArgumentException("shell is null");
		}
		
		this.uri = CAEConstant.Value.baseURL+ATVConf.Service.ShowForward;
        CAELog.LogDebug(this, "Request : " + uri);

		AddField("show_id", param.showID);		
		AddField("user_id", param.userID);		
		AddField("domain", param.domain);		
		AddField("value", param.result);

		_shell.StartCoroutine(RequestPOST());
        
	}
	
	/// <summary>
	/// Unlike the other services, OnFinish is raised inside ParseJson, and only on success.
	/// </summary>
	protected override void ParseResponse()
	{
		
		// With no OnFail handler, a transport error falls through and its text is parsed.
		if(www.error != null && OnFail != null)
		{
			OnFail(this);
			
			return;
		}

		this.Response = www.text;

        try
        {
            ParseJson(www.text);
        }
        catch (Exception e)
        {
            // No return is needed, since nothing follows the catch and the throw has already
            // skipped OnFinish.
            this.errorString = e.Message;
            if (this.OnFail != null)
                this.OnFail(this);
        }
	}
	
    private void ParseJson(string _json)
    {
        JSONObject jsonResponse = JSONObject.Parse(_json);
        
        int code = (int)jsonResponse.GetNumber("result_code");
        if (code != 0)
        {
            string desc = String.Format("Error Code : {0}", code);
            throw new Exception(desc);
        }

        // OnFinish runs inside ParseResponse's try block, so an exception thrown by an OnFinish
        // handler is caught there and also reported through OnFail.
        if (this.OnFinish != null)
            OnFinish(this);
    }
}
