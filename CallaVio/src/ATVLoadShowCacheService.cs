/*
 * Loads the cached show list file from the History domain and maps its JSON array straight onto
 * ATVShow objects with LitJson. Each show is added to a model created fresh on every Request.
 * Failures store the exception message in Error and raise OnFail; success raises OnFinish.
 */
using UnityEngine;
using System;
using System.Text;
using Boomlagoon.JSON;
using System.Collections.Generic;
using LitJson;
using CallaVio.UniCAE.Storage;

public class ATVLoadShowCacheService : ATVAbstractFileService
{

    public ATVShowModel Model
    { get; private set; }

    public string Content
    { get; private set; }

    public override void Request(MonoBehaviour _shell)
    {
        // The model is created before the file check, so a caller gets an empty model, not null,
        // when the file is missing or the load fails.
        Model = new ATVShowModel();

        try
        {
            if (CAECache.HasFile(ATVConf.CacheDomain.History, ATVConst.ShowCacheFile))
            {
                CAECache.LoadFile(ATVConf.CacheDomain.History, ATVConst.ShowCacheFile, OnLoadFinish);
                return;
            }
        }
        catch (Exception _e)
        {
            this.Error = _e.Message;
        }

        if (OnFail != null)
            OnFail(this);

    }

    private void OnLoadFinish(byte[] _bitstream)
    {
        Content = Encoding.UTF8.GetString(_bitstream);
        //Convert Josn
        try
        {
            ParseJson(Content);
        }
        catch (Exception _e)
        {
            this.Error = _e.Message;
            if (OnFail != null)
                OnFail(this);
            return;
        }

        if (OnFinish != null)
            OnFinish(this);
    }


    private void ParseJson(string _json)
    {
        List<ATVShow> items = JsonMapper.ToObject<List<ATVShow>>(_json);

        items.ForEach(
            (ATVShow _item) =>
            {
                Model.Add(_item);
            }
        );
    }

}
