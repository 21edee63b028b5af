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
    /// This hides Request rather than overriding it, so a call through the base type loads the new
    /// list instead.
    /// </summary>
    public new void Request(MonoBehaviour _shell)
    {
        try
        {
            if (CAECache.HasFile("history", "RcmdShowList.fl"))
            {
                CAECache.LoadFile("history", "RcmdShowList.fl", OnLoadFinish);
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
