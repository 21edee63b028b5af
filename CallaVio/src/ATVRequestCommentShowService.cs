/*
 * Sends a comment on a show to the server as a POST and reports the outcome through the inherited
 * OnFinish and OnFail callbacks. Request builds the form from param and starts RequestPOST on the
 * caller's MonoBehaviour. The ParseResponse override then reads the reply held in www, stores the
 * raw text, and lets ParseJson decide success from result_code.
 */
using UnityEngine;
using System;
using CallaVio.UniCAE.Web;
using CallaVio.UniCAE.Config;
using Boomlagoon.JSON;
using CallaVio.UniCAE.Logger;

public class ATVRequestCommentShowService : ATVAbstractHttpService
{
	public string Response
	{
		get;
		private set;
	}

	
	public struct Param
	{
		public string showID;
		
		public string userID;
		
		public string nickname;
		
		public string pict;
		
		public string content;
	}

	/// <summary>
	/// Fields are read only inside Request, so they must be filled before that call.
	/// </summary>
	public Param param = new Param();
	
	public ATVRequestCommentShowService()
	{
		
	}


	/// <summary>
	/// Posts one comment with the commenter's id, nickname and picture.
	/// </summary>
	public override void Request(MonoBehaviour _shell){
		if(null == _shell)
		{
			throw new System.ArgumentException("shell is null");
		}
		
		this.uri = CAEConstant.Value.baseURL + ATVConf.Service.ShowComment;
        // Logs every field, including the comment content and user details.
        CAELog.LogDebug(this, string.Format("Request: {0}?show_id:{1}&user_id:{2}&user_nickname:{3}&user_pict:{4}&content:{5}", uri, param.showID, param.userID, param.nickname, param.pict, param.content ));

		// These form names are the ones the server reads, and some differ from the param names,
		// for example nickname goes out as user_nickname.
		AddField("show_id", param.showID);				
		AddField("user_id", param.userID);				
		AddField("user_nickname", param.nickname);		
		AddField("user_pict", param.pict);				
		AddField("content", param.content);
		
		_shell.StartCoroutine(RequestPOST());
	}
	
	protected override void ParseResponse()
	{
		
		// Without an OnFail handler, a network error is not reported here, and the error reply
		// goes on to be parsed.
		if(www.error != null && OnFail != null)
		{
			OnFail(this);
			
			return;
		}
		
		// Set before parsing, so the raw reply is still available after a non-zero result_code
		// leads to OnFail.
		this.Response = www.text;

        try
        {
            ParseJson(www.text);
        }
        catch (Exception e)
        {
            // For result_code 3 this holds "Error Code : 3". A body that is not JSON gives the
            // parser's message instead.
            this.errorString = e.Message;
            if (this.OnFail != null)
                this.OnFail(this);

            return;
        }
		
		if(OnFinish != null)
			OnFinish(this);
	}

    /// <summary>
    /// The body carries no data to keep. Only result_code 0 counts as success.
    /// </summary>
    private void ParseJson(string _json)
    {
        JSONObject jsonResponse = JSONObject.Parse(_json);
        
        int code = (int)jsonResponse.GetNumber("result_code");
        if (code != 0)
        {
            string desc = String.Format("Error Code : {0}", code);
            throw new Exception(desc);
        }
    }
}
