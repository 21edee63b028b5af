using System;
using System.Text;
using UnityEngine;
using LitJson;
using CallaVio.UniCAE.Storage;

/// <summary>
/// Writes the offline show list to ShowCache.fl as the LitJson array of ATVShow that
/// ATVLoadShowCacheService reads back.
/// </summary>
public class ATVSaveShowCacheService : ATVAbstractFileService
{
    public ATVShowModel Model { get; set; }

    /// <summary>
    /// An empty model writes an empty list; any error, a null Model included, goes to OnFail.
    /// </summary>
    public override void Request(MonoBehaviour _shell)
    {
        try
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonMapper.ToJson(Model.ListAll()));
            CAECache.SaveFile(ATVConf.CacheDomain.History, ATVConst.ShowCacheFile, data);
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
}
