/*
 * Posts to the category endpoint, then parses the reply into an ATVCategoryModel built from the
 * entries under data.category. A non-zero result_code or any parse exception is reported through
 * OnFail, with the message stored in errorString. Otherwise OnFinish fires once the model is
 * built.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;
using CallaVio.UniCAE.Web;
using CallaVio.UniCAE.Config;
using CallaVio.UniCAE.Logger;


public class ATVRequestCategoryListService : ATVAbstractHttpService
{
	public string Response
	{
		get;
		private set;
	}

	public ATVCategoryModel Model
	{ get; private set; }

	public ATVRequestCategoryListService()
	{
	}

	public override void Request(MonoBehaviour _shell)
	{
		if(null == _shell)
		{
			throw new System.ArgumentException("_shell is null");
		}
		
		this.uri = CAEConstant.Value.baseURL + ATVConf.Service.Category;
        CAELog.LogDebug(this, "Request : " + uri);

        AddField("none", 0);

		_shell.StartCoroutine(RequestPOST());
	}
	
	protected override void ParseResponse()
	{
		
		if(www.error != null && OnFail != null)
		{
			OnFail(this);
			
			return;
		}
		
		// The raw reply text is stored in Response before parsing, so it is available even when
		// parsing fails.
		this.Response = www.text;
        //Convert Josn

        try
        {
            ParseJson(www.text);

        }
        catch (Exception e)
        {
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
		Model = new ATVCategoryModel();
		
		
        JSONObject jsonResponse = JSONObject.Parse(_json);

        int code = (int)jsonResponse.GetNumber("result_code");
        // For example, result_code 3 throws "Error Code : 3", which ParseResponse catches and
        // turns into OnFail.
        if (code != 0)
        {
            string desc = String.Format("Error Code : {0}", code);
            throw new Exception(desc);
        }

        JSONObject data = jsonResponse.GetObject("data");
        
        JSONArray categories = data.GetArray("category");
        
        foreach (JSONValue value in categories)
        {
            JSONObject item = value.Obj;
            ATVCategory category = new ATVCategory();

            category.id = item.GetString("category_id");
            category.index = (int)item.GetNumber("index");
            category.name = ATVTextUtil.UnicodeToString(item.GetString("name"));
            category.count = (int)item.GetNumber("count");
            category.color = item.GetString("color");
            // Removes every backslash from the picture URL, so an escaped a\/b becomes a/b.
            category.pictURL = item.GetString("pic_url").Replace("\\", string.Empty);
            Model.Add(category);
            
        }
        
        // Categories stay in the order they appear in the reply; Sort does not reorder them.
        Model.Sort();
	}
}
