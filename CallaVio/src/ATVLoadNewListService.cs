/*
 * Reads the new-show list file from the History cache domain and decodes it as UTF-8 JSON. It
 * builds an ATVShowModel with one show per array element, plus an External entry that holds the
 * show's category. Request raises OnFail directly when the file is absent or the check throws.
 * Otherwise OnLoadFinish, passed as the load callback, raises OnFinish after parsing, or OnFail if
 * parsing throws.
 */
using UnityEngine;
using System;
using System.Text;
using Boomlagoon.JSON;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Logger;

public class ATVLoadNewListService : ATVAbstractFileService
{
	public ATVShowModel Model
    { get; private set; }

	public string Content
    { get; private set; }
	
	public override void Request(MonoBehaviour _shell)
	{
		try
		{
			if(CAECache.HasFile(ATVConf.CacheDomain.History, ATVConst.NewShowListFile))
          	{
               CAECache.LoadFile(ATVConf.CacheDomain.History, ATVConst.NewShowListFile, OnLoadFinish);
               return;
           	}
		}
		catch(Exception _e)
		{
            CAELog.LogException(this, _e);
		}

        if(OnFail != null)
            OnFail(this);
	}

    /// <summary>
    /// Protected so a derived loader can pass it as its own load callback and reuse the same
    /// parsing and events.
    /// </summary>
    protected void OnLoadFinish(byte[] _bitstream)
    {
       Content = Encoding.UTF8.GetString(_bitstream);
        //Convert Josn
        CAELog.LogDebug(this, Content);
         try
         {
             ParseJson(Content);
             
         }
         catch (Exception _e)
         {
            CAELog.LogException(this, _e);
            if(OnFail != null)
                OnFail(this);  
             return;  
         }
                     
        if(OnFinish != null)
            OnFinish(this); 
    }

    private void ParseJson(string _json)
    {
        JSONArray jsonRecords = JSONArray.Parse(_json);
        
        // A fresh model replaces any earlier one on each parse; if parsing throws partway, Model
        // holds only the shows added up to that point.
        Model = new ATVShowModel();
        foreach (JSONValue itemValue in jsonRecords)
        {
			JSONObject itemObject = itemValue.Obj;
            ATVShow item = new ATVShow();	
			item.id = itemObject.GetString("id");
			// Numeric fields arrive as JSON numbers and are cast to int, which drops any fraction,
			// so 12.7 becomes 12.
			item.characterID = (int)itemObject.GetNumber("characterID");
			item.comments = (int)itemObject.GetNumber("comments");
			item.description = itemObject.GetString("description");
            item.downloadurl = itemObject.GetString("downloadurl");
            item.index = (int)itemObject.GetNumber("index");
            item.likesdown = (int)itemObject.GetNumber("likesdown");
            item.likesup = (int)itemObject.GetNumber("likesup");
            item.name = itemObject.GetString("name");
            item.pictURL = itemObject.GetString("pictURL");
            item.sceneID = (int)itemObject.GetNumber("sceneID");
            item.sharePictUrl = itemObject.GetString("sharePictUrl");
            item.uploadtime = itemObject.GetString("uploadtime");
			item.size = (int)itemObject.GetNumber("size");
			item.duration = (int)itemObject.GetNumber("duration");

            Model.Add(item);

            JSONObject externalCatrgory = itemObject.GetObject("category");
            ATVShowModel.External ext;
            ext = new ATVShowModel.External();
            ext.category = new ATVCategory();
            ext.category.id = externalCatrgory.GetString("category_id");
            ext.category.name = ATVTextUtil.UnicodeToString(externalCatrgory.GetString("name"));
            ext.category.index = (int)externalCatrgory.GetNumber("index", 0);
            ext.category.color = externalCatrgory.GetString("color");

            // The category is keyed by show id; a repeated id keeps its first category because
            // AddExternal ignores duplicates.
            Model.AddExternal(item.id, ext);
        }
    }
}
