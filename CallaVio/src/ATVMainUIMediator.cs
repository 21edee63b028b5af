using System;
using System.Collections.Generic;

using CallaVio.UniCAE;
using Logger = CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Util;

public class ATVMainUIMediator:ATVAbstractMediator
{
    /// <summary>
    /// Every handler reads this property when its event fires, not when Activate runs. It can be
    /// set after Activate, but it must be non-null before any GUI event arrives, or the handler
    /// throws NullReferenceException.
    /// </summary>
    public ATVHomeUIController controller
    {
        get;
        set;
    }
#region LifeCycle
    public ATVMainUIMediator()
    {

    }

    public override void Init()
    {
        
    }

    public override void Activate()
    {
        // Each handler is assigned with = rather than +=. This replaces whatever handler the field
        // held, so calling Activate twice leaves one handler per event, not two.
        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestNew = 
            (System.Object _params)=>
            {
                controller.RefreshLatestNew();
            };

        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyNew = 
            (System.Object _params) => {
                controller.RefreshEarlyNew();
            };

        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestHot = 
            (System.Object _params) => {
                controller.RefreshLatestHot();
            };

        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyHot = 
            (System.Object _params) => {
                controller.RefreshEarlyHot();
            };
        
        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestIlk = 
            (System.Object _params) =>
            {
                // The payload is cast to string. A null payload passes through as a null id, but a
                // non-string payload throws InvalidCastException inside the event call.
                controller.RefreshLatestIlk((string)_params);
            };
        
        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyIlk = 
            (System.Object _params) =>
            {
                controller.RefreshEarlyIlk((string)_params);
            };
        
        // EventIlkRefresh is routed to RefreshLatestIlk, the same target as EventRefreshLatestIlk,
        // so both events reload a category from its first page.
        CAEMono<V3_GUIEvent>.Obj.EventIlkRefresh = 
            (System.Object _params) => {
                controller.RefreshLatestIlk((string)_params);
            };

        CAEMono<V3_GUIEvent>.Obj.EventCacheRefresh = 
            (System.Object _params) => {
                // Reloading the cache and cleaning it are separate events. Cleaning also writes
                // the emptied list back to file on the controller side.
                controller.RefreshCache();
            };

        CAEMono<V3_GUIEvent>.Obj.EventCleanCache = 
            (System.Object _params) => {
                controller.CleanCache();
            };

        // load first page of comments
        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestComments = 
            (System.Object _params) =>{
                controller.RefreshLatestComments((string)_params);
            };

        // load more comments
        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyComments = 
            (System.Object _params) => {
                controller.RefreshEarlyComments((string)_params);
            };
            
        CAEMono<V3_GUIEvent>.Obj.EventLike = 
            (System.Object _parms) => {
                controller.Like((string)_parms);
            };

        CAEMono<V3_GUIEvent>.Obj.EventUnLike = 
            (System.Object _params) => {
                controller.UnLike((string)_params);
            };

        CAEMono<V3_GUIEvent>.Obj.EventSubmitComment =
            (System.Object _params) => {
                // The comment payload must be a Dictionary<string,string>. Any other type throws
                // InvalidCastException.
                controller.SubmitComment((Dictionary<string,string>)_params);
            };

        CAEMono<V3_GUIEvent>.Obj.EventLogin =
            (System.Object _params) => {
                controller.Login();
            };

        CAEMono<V3_GUIEvent>.Obj.EventLogout =
            (System.Object _params) => {
                controller.Logout();
            };

        // This event is bound to the private PlayShow method as a method group, not to a lambda.
        // Deactivate clears it the same way as the others.
        CAEMono<V3_GUIEvent>.Obj.EventPlayShow =
            PlayShow;
    }

    public override void Update()
    {

    }

    /// <summary>
    /// Nulling every field that Activate set means V3_GUIEvent no longer holds delegates that
    /// capture this mediator. Events raised after this point reach no handler here.
    /// </summary>
    public override void Deactivate()
    {
        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestNew = null;
        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyNew = null;
        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestHot = null;
        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyHot = null;
        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestIlk = null;
        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyIlk = null;
        CAEMono<V3_GUIEvent>.Obj.EventIlkRefresh = null;
        CAEMono<V3_GUIEvent>.Obj.EventCacheRefresh = null;
        CAEMono<V3_GUIEvent>.Obj.EventCleanCache = null;
        CAEMono<V3_GUIEvent>.Obj.EventRefreshLatestComments = null;
        CAEMono<V3_GUIEvent>.Obj.EventRefreshEarlyComments = null;
        CAEMono<V3_GUIEvent>.Obj.EventLike = null;
        CAEMono<V3_GUIEvent>.Obj.EventUnLike = null;
        CAEMono<V3_GUIEvent>.Obj.EventSubmitComment = null;
        CAEMono<V3_GUIEvent>.Obj.EventLogin = null;
        CAEMono<V3_GUIEvent>.Obj.EventLogout = null;
        CAEMono<V3_GUIEvent>.Obj.EventPlayShow = null;
    }

    public override void Release()
    {

    }
#endregion

#region GUI call methods
    public void ShowScreen()
    {
        // The main screen uses ShowScreenP, while the front-ads mediator uses ShowScreenL.
        CAEMono<V3_GuiAppearance>.Obj.ShowScreenP();
    }

    public void EscapeTap()
    {
        CAEMono<V3_GuiAppearance>.Obj.EscapeTap();

    }
#endregion

#region Public Method
    /// <summary>
    /// The recommend list is pushed both after the saved file is read and after a fresh network
    /// response, each time as the whole model.
    /// </summary>
    public void UpdateRecommendList(ATVShowModel _model)
    {
        Logger.CAELog.LogDebug(this,"Update Recommend List");
        CAEMono<V3_GuiAppearance>.Obj.UpdateRecommend(_model);
    }

    public void UpdateNewList(ATVShowModel _model)
    {
        Logger.CAELog.LogDebug(this,"Update New List");
        CAEMono<V3_GuiAppearance>.Obj.UpdateNew(_model);
    }

    public void UpdateHotList(ATVShowModel _model)
    {
        Logger.CAELog.LogDebug(this,"Update New List");
        CAEMono<V3_GuiAppearance>.Obj.UpdateHot(_model);
    }

    // update a group of ilk list
    public void UpdateCategoryList(ATVCategoryModel _model)
    {
        Logger.CAELog.LogDebug(this,"Update Category List");
        CAEMono<V3_GuiAppearance>.Obj.UpdateCategory(_model);
    }

    // update a ilk list
    public void UpdateIlkList(ATVShowModel _model)
    {
        Logger.CAELog.LogDebug(this,"Update Ilk List");
        CAEMono<V3_GuiAppearance>.Obj.UpdateIlk(_model);
    }

    /// <summary>
    /// This pushes the offline-cache show list to the GUI. ShowSubController calls it after a cache
    /// file load, after a cache save and after a download finishes, always with the model
    /// registered under ATVConf.Model.ShowCache.
    /// </summary>
    public void RefreshCahce(ATVShowModel _model)
    {
        Logger.CAELog.LogDebug(this,"Update Cache List");
        CAEMono<V3_GuiAppearance>.Obj.UpdateCache(_model);
    }

    public void UpdateComments(ATVCommentModel _model)
    {
        Logger.CAELog.LogDebug(this,"Update comment List");
        CAEMono<V3_GuiAppearance>.Obj.UpdateComments(_model);
    }

    /// <summary>
    /// Only forwards the user object to the GUI. Nothing about the user is stored on this mediator.
    /// </summary>
    public void UpdateUserProfile(ATVUser _user)
    {
        Logger.CAELog.LogDebug(this,"Update user profile");
        CAEMono<V3_GuiAppearance>.Obj.UpdateUserProfile(_user);
    }

#endregion

#region Private Method
    // play show
    void PlayShow(System.Object _params)
    {
        // The payload is taken as the show id string. A non-string payload throws
        // InvalidCastException before the controller is called.
        string id = (string)_params;
        controller.PlayShow(id);
    }
#endregion
}
