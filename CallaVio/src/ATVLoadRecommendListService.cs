using UnityEngine;
using System;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Logger;

/// <summary>
/// Same parsing as the new list, but it reads RcmdShowList.fl.
/// </summary>
public class ATVLoadRecommendListService : ATVLoadNewListService
{


    /// <summary>
    /// Overrides Request, so a call through the base type or ATVIService loads this list too.
    /// </summary>
    public override void Request(MonoBehaviour _shell)
    {
        try
        {
            if (CAECache.HasFile(ATVConf.CacheDomain.History, ATVConst.RcmdShowListFile))
            {
                CAECache.LoadFile(ATVConf.CacheDomain.History, ATVConst.RcmdShowListFile, OnLoadFinish);
                return;
            }
        }
        catch (Exception _e)
        {
            CAELog.LogException(this, _e);
        }

        if (OnFail != null)
            OnFail(this);
        

    }
}
