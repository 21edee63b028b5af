/*
 * Holds the home screen's show lists for a parent ATVHomeUIController: new, hot, recommend, and
 * one list per category id. Each list is filled by a service created by name from
 * ATVServiceManager. Every load or request follows the same steps: create the service, return
 * quietly if Create gives null, set OnFinish and OnFail, then call Request. Each callback destroys
 * the service under the same name it was created with. Results go to the GUI through
 * parent.mediator. The offline cache model is registered in ATVModelManager by Init and looked up
 * again by the cache load, save, clean and download paths.
 */
using System.Collections.Generic;

using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Logger;

using UnityEngine;

public class ShowSubController
{
    /// <summary>
    /// Supplies the mediator that receives every list update and the shell passed to most Request
    /// calls. It must hold a mediator before any callback fires.
    /// </summary>
    ATVHomeUIController parent;

    /// <summary>
    /// Stays null until a new-list file load or network response completes. The paging methods
    /// check for this before reading Last.
    /// </summary>
    ATVShowModel newShowModel;
    ATVShowModel hotShowModel;
    /// <summary>
    /// Keyed by category id. An entry appears only after the first response for that category has
    /// arrived.
    /// </summary>
    Dictionary<string,ATVShowModel> categoryShowModel = new Dictionary<string, ATVShowModel>();
    /// <summary>
    /// Replaced wholesale by each file load or network response. Recommend lists are never paged.
    /// </summary>
    ATVShowModel recommendModel;


#region Public Method

    public ShowSubController(ATVHomeUIController _parent)
    {
        parent = _parent;
    }

    /// <summary>
    /// Registers an empty model under ATVConf.Model.ShowCache. The cache load callback appends to
    /// it without a null check, so Init must run before LoadShowCacheListFile finishes.
    /// </summary>
    public void Init()
    {
        
        CAELog.LogDebug(this,"Init Show Sub Controller");

        ATVShowModel m = new ATVShowModel();
        ATVModelManager.Instance.Cache(ATVConf.Model.ShowCache,m);
    }

    public void Update()
    {

    }
    
    // from file , wait for response
    public void LoadNewShowList()
    {
        LoadNewShowListFile();
    }

    // from file , wait for response
    public void LoadRecommendShowList()
    {
        LoadRecommendShowListFile();
    }

    public void Like(string _showID)
    {
        RequestLike(_showID,true);
    }

    public void UnLike(string _showID)
    {
        RequestLike(_showID,false);
    }

    public void RefreshLatestNewShows()
    {
        RequestNewShowList(0);
    }

    /// <summary>
    /// Requests the page after the last show held. For example, if the last show has index 20, the
    /// request asks for 10 shows from index 20 and the response is appended. With no model or an
    /// empty one, it falls back to 0, which replaces the list.
    /// </summary>
    public void RefreshEarlyNewShows()
    {
        if(newShowModel!=null && newShowModel.Last!=null){
            RequestNewShowList(newShowModel.Last.index);
        }else{
            RequestNewShowList(0);
        }
    }

    public void RefreshLatestHotShows()
    {
        RequestHotShowList(0);
    }

    public void RefreshEarlyHotShows()
    {
        if(hotShowModel!=null && hotShowModel.Last!=null){
            RequestHotShowList(hotShowModel.Last.index);
        }else{
            RequestHotShowList(0);
        }
    }

    public void RefreshLatestIlkShows(string _categoryID)
    {
        RequestCategoryShowList(_categoryID,0);
    }

    /// <summary>
    /// Does nothing for a category id that has no entry yet, so RefreshLatestIlkShows must have
    /// completed once for that id first.
    /// </summary>
    public void RefreshEarlyIlkShows(string _categoryID)
    {
        if(categoryShowModel.ContainsKey(_categoryID)){
            ATVShowModel m = categoryShowModel[_categoryID];
            ATVShow s = m.Last;
            if(s!=null){
                RequestCategoryShowList(_categoryID,s.index);
            }else{
                RequestCategoryShowList(_categoryID,0);
            }
        }
    }

    public void RefreshRecommendShows()
    {
        RequestRecommendShowList();
    }

    /// <summary>
    /// Same effect as RefreshCache: both reload the cache file and append its contents to the
    /// registered cache model.
    /// </summary>
    public void RefreshShowCacheList()
    {
        LoadShowCacheListFile();
    }

    public void RefreshCache()
    {
        LoadShowCacheListFile();
    }

    /// <summary>
    /// The steps run in order: clear the stored show domain, empty the in-memory cache model, reset
    /// offline status, then save. The save writes the now-empty model, and its OnFinish pushes that
    /// empty list to the GUI.
    /// </summary>
    public void CleanCache()
    {
        CAECache.ClearDomain(ATVConf.CacheDomain.Show);
        ATVShowModel m = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;

        if(m!=null)
            m.Clean();
        
        // clean status
        CAEMono<ATVShowCacheStatusMgr>.Obj.CleanOffline();

        SaveShowCacheListFile();
    }

    // search show model by _show id, and prepare to download
    public void DownloadShow(string _showID)
    {
        CAELog.LogTrace(this,"Ready Download show , the showID is " + _showID);
        ATVShow s = FindShow(_showID);
        if(s==null){
            CAELog.LogError(this,"Want to download a invalid show : "+_showID);
            return;
        }

        InvokeDownloadShow(s);
    }

    /// <summary>
    /// Builds a temporary model by appending the new, hot and recommend lists, then every category
    /// list, and searches it by id. The cache model is not included, so a show known only from the
    /// cache is not found.
    /// </summary>
    public ATVShow FindShow(string _showID)
    {
        ATVShowModel newModel = new ATVShowModel();
        newModel.Append(newShowModel);
        newModel.Append(hotShowModel);
        newModel.Append(recommendModel);
        foreach (ATVShowModel m in categoryShowModel.Values)
        {
            newModel.Append(m);
        }

        // find
        return newModel.FindByID(_showID);
    }
#endregion


#region Private Method

    void LoadNewShowListFile()
    {
        ATVLoadNewListService s = ATVServiceManager.Instance.Create<ATVLoadNewListService>("ATVLoadNewListService");

        if(s==null){
            return;
        }

        // Contents read from file are treated as the first page, so requestIndex is reset to 0
        // before the GUI is updated.
        s.OnFinish = (ATVAbstractFileService _service)=>
        {
            newShowModel = (_service as ATVLoadNewListService).Model;

            CAELog.LogTrace(this,"Load New Show file success");
            
            ATVServiceManager.Instance.Destory("ATVLoadNewListService");

            newShowModel.requestIndex = 0;
            parent.mediator.UpdateNewList(newShowModel);
        };

        s.OnFail = (ATVAbstractFileService _service)=>
        {
            CAELog.LogWarning(this,"Load New Show File Fail : "+_service.Error);
            ATVServiceManager.Instance.Destory("ATVLoadNewListService");
        };

        s.Request(parent.shell);
    }

    /// <summary>
    /// Writes the current newShowModel to file. It is called after every new-list network response,
    /// so the file holds the appended list including any later pages.
    /// </summary>
    void SaveNewShowListFile()
    {
        ATVSaveNewShowListService s = ATVServiceManager.Instance.Create<ATVSaveNewShowListService>("ATVSaveNewShowListService");
        if(s==null){
            return;
        }

        s.OnFinish = (ATVAbstractFileService _service)=>
        {
            ATVServiceManager.Instance.Destory("ATVSaveNewShowListService");
            CAELog.LogTrace(ToString(),"Save new file success");
        };

        s.OnFail = (ATVAbstractFileService _service)=>
        {
            CAELog.LogError(ToString(),"Save new file fail : " + _service.Error);
            ATVServiceManager.Instance.Destory("ATVSaveNewShowListService");
        };

        s.Model = newShowModel;
        s.Request(parent.shell);
    }

    void LoadRecommendShowListFile()
    {
        ATVLoadRecommendListService s = ATVServiceManager.Instance.Create<ATVLoadRecommendListService>("ATVLoadRecommendListService");
        if(s==null){
            return;
        }

        s.OnFinish = (ATVAbstractFileService _service)=>
        {
            recommendModel = (_service as ATVLoadRecommendListService).Model;
            CAELog.LogTrace(ToString(),"Load recommend Show file success");
            
            ATVServiceManager.Instance.Destory("ATVLoadRecommendListService");

            parent.mediator.UpdateRecommendList(recommendModel);
        };

        s.OnFail = (ATVAbstractFileService _service)=>
        {
            CAELog.LogError(ToString(),"Load recommend Show File Fail : "+_service.Error);
            ATVServiceManager.Instance.Destory("ATVLoadRecommendListService");
        };

        s.Request(parent.shell);
    }

    void SaveRecommendShowListFile()
    {
        ATVSaveRecommendListService s = ATVServiceManager.Instance.Create<ATVSaveRecommendListService>("ATVSaveRecommendListService");
        if(s==null){
            return;
        }

        s.OnFinish = (ATVAbstractFileService _service)=>
        {
            ATVServiceManager.Instance.Destory("ATVSaveRecommendListService");
            CAELog.LogTrace(this,"Save recommend file success");
        };

        s.OnFail = (ATVAbstractFileService _service)=>
        {
            CAELog.LogError(this,"Save recommend file fail : " + _service.Error);
            ATVServiceManager.Instance.Destory("ATVSaveRecommendListService");
        };

        s.Model = recommendModel;
        s.Request(parent.shell);
    }

    /// <summary>
    /// Loaded cache shows are appended to the model registered by Init rather than replacing it.
    /// Every show in the merged model is then marked OFFLINE before the GUI is refreshed.
    /// </summary>
    void LoadShowCacheListFile()
    {
        ATVLoadShowCacheService service = ATVServiceManager.Instance.Create<ATVLoadShowCacheService>("ATVLoadShowCacheService");
        if(service==null){
            return;
        }

        service.OnFinish = (ATVAbstractFileService _service)=>
        {
            ATVLoadShowCacheService p = _service as ATVLoadShowCacheService;
            CAELog.LogTrace(this,"Show Cache Content : "+p.Content);

            ATVShowModel m = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;
            // Reads Model through the captured service variable, which is the same object as p.
            // The lookup result m is used without a null check.
            m.Append(service.Model);

            ATVServiceManager.Instance.Destory("ATVLoadShowCacheService");

            // make state is offline
            foreach(ATVShow s in m.ListAll()){
                CAEMono<ATVShowCacheStatusMgr>.Obj.SetState(s.id,ATVShowCacheStatusMgr.Status.OFFLINE);
            }


            parent.mediator.RefreshCahce(m);
        };

        service.OnFail = (ATVAbstractFileService _servie)=>
        {
            CAELog.LogError(this, _servie.Error);
            ATVServiceManager.Instance.Destory("ATVLoadShowCacheService");
        };

        service.Request(parent.shell);
    }

    void SaveShowCacheListFile()
    {
        // The cache model is looked up before the save starts. OnFinish pushes that same object to
        // the GUI, even if the registry entry changes meanwhile.
        ATVShowModel cacheModel = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;
        ATVSaveShowCacheService s = ATVServiceManager.Instance.Create<ATVSaveShowCacheService>("ATVSaveShowCacheService");
        if(s==null){
            return;
        }

        s.OnFinish = (ATVAbstractFileService _service)=>
        {
            CAELog.LogTrace(this,"Save Show Cache File finish");
            
            ATVServiceManager.Instance.Destory("ATVSaveShowCacheService");
            parent.mediator.RefreshCahce(cacheModel);
        };

        s.OnFail = (ATVAbstractFileService _service)=>
        {
            CAELog.LogWarning(this,"Save Show Cache File Fail : "+_service.Error);
            ATVServiceManager.Instance.Destory("ATVSaveShowCacheService");
        };

        s.Model = cacheModel;
        s.Request(parent.shell);
    }

    void InvokeDownloadShow(ATVShow _show)
    {
        // The service name includes the show id, so downloads of different shows each get their
        // own service entry and are destroyed separately.
        string serviceName = "ATVInvokeDownloadShowService" + _show.id;

        ATVInvokeDownloadShowService service = ATVServiceManager.Instance.Create<ATVInvokeDownloadShowService>(serviceName);
        if(service==null){
            return;
        }
        // set parameters
        service.param.show = _show;
        // set call back
        service.OnFinish = (ATVAbstractFileService _service)=>
        {
            ATVServiceManager.Instance.Destory(serviceName);
            // refresh cachelist
            ATVShowModel m = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;
            parent.mediator.RefreshCahce(m);
        };

        service.OnFail = (ATVAbstractFileService _service)=>
        {
            ATVServiceManager.Instance.Destory(serviceName);
        };

        // Unlike the list requests, this one runs on the App object from CAEMono<App>.Obj, not on
        // parent.shell.
        service.Request(CAEMono<App>.Obj);
    }

    void RequestNewShowList(int _index)
    {
        ATVRequestNewListService s = ATVServiceManager.Instance.Create<ATVRequestNewListService>("ATVRequestNewListService");
        if(s==null){
            return;
        }

        s.OnFinish = (ATVAbstractHttpService _service)=>
        {
            ATVRequestNewListService p = _service as ATVRequestNewListService;
            // Index 0 replaces the whole list. Any other index appends the page to the existing
            // newShowModel, which RefreshEarlyNewShows ensures exists before sending a nonzero
            // index.
            if(p.param.index==0){
                newShowModel = p.Model;
            }else{
                newShowModel.Append(p.Model);
            }

            CAELog.LogTrace(this,string.Format("Response[{0}]: {1}",ATVConf.Service.ListNew,p.Response));
            ATVServiceManager.Instance.Destory("ATVRequestNewListService");

            // _index is captured from the call and always equals p.param.index here. The GUI can
            // read it from the model to tell a first page from a later one.
            newShowModel.requestIndex = _index;
            parent.mediator.UpdateNewList(newShowModel);

            SaveNewShowListFile();
        };

        s.OnFail = (ATVAbstractHttpService _service)=>
        {
            CAELog.LogError(this,_service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestNewListService");
        };

        s.param.index = _index;
        // Pages of the new list hold 10 shows. The next page starts at the index of the last show
        // held.
        s.param.offset = 10;

        s.Request(parent.shell);
    }

    void RequestHotShowList(int _index)
    {
        ATVRequestHotListService s = ATVServiceManager.Instance.Create<ATVRequestHotListService>("ATVRequestHotListService");
        if(s==null){
            return;
        }

        s.OnFinish = (ATVAbstractHttpService _service)=>
        {
            ATVRequestHotListService p = _service as ATVRequestHotListService;
            // Same replace-or-append rule as the new list, but the hot list is not saved to file
            // afterwards.
            if(p.param.index==0){
                hotShowModel = p.Model;
            }else{
                hotShowModel.Append(p.Model);
            }

            CAELog.LogTrace(this,string.Format("Response[{0}]: {1}",ATVConf.Service.ListHot,p.Response));
            ATVServiceManager.Instance.Destory("ATVRequestHotListService");

            hotShowModel.requestIndex = _index;
            parent.mediator.UpdateHotList(hotShowModel);
        };

        s.OnFail = (ATVAbstractHttpService _service)=>
        {
            CAELog.LogError(this,_service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestHotListService");
        };

        s.param.index = _index;
        s.param.offset = 10;

        s.Request(parent.shell);
    }

    void RequestRecommendShowList()
    {
        ATVRequestRecommendService s = ATVServiceManager.Instance.Create<ATVRequestRecommendService>("ATVRequestRecommendService");
        if(s==null){
            return;
        }

        s.OnFinish = (ATVAbstractHttpService _service)=>
        {
            ATVRequestRecommendService p = _service as ATVRequestRecommendService;
            // The recommend list is replaced, pushed to the GUI, then saved so the next
            // LoadRecommendShowList can show it from file.
            recommendModel = p.Model;

            CAELog.LogTrace(this,string.Format("Response[{0}]: {1}",ATVConf.Service.ListRecommend,p.Response));
            ATVServiceManager.Instance.Destory("ATVRequestRecommendService");

            parent.mediator.UpdateRecommendList(recommendModel);

            // cache
            SaveRecommendShowListFile();
        };

        s.OnFail = (ATVAbstractHttpService _service)=>
        {
            CAELog.LogError(this,_service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestRecommendService");
        };

        s.Request(parent.shell);
    }

    void RequestCategoryShowList(string _categoryID,int _index)
    {
        ATVRequestShowListService s = ATVServiceManager.Instance.Create<ATVRequestShowListService>("ATVRequestShowListService");
        if(s==null){
            return;
        }

        // The category id comes from the response's param rather than the caller's argument. Both
        // hold the same value because param.categoryId is set from _categoryID before Request.
        s.OnFinish = (ATVAbstractHttpService _service)=>
        {
            ATVRequestShowListService p = _service as ATVRequestShowListService;


            ATVShowModel m = p.Model;

            CAELog.LogTrace(this,string.Format("Response[{0}]: {1}",ATVConf.Service.ListShow,p.Response));

            // find
            if(categoryShowModel.ContainsKey(p.param.categoryId)){
                // cover or append
                if(p.param.index==0){//cover
                    // replace
                    categoryShowModel[p.param.categoryId] = m;
                }else{// append
                    ATVShowModel from = categoryShowModel[p.param.categoryId];
                    from.Append(m);
                    categoryShowModel[p.param.categoryId] = from;

                    m = from;
                }
            }else{
                // The first response for an unseen category is stored as it is, whatever its
                // index.
                categoryShowModel.Add(p.param.categoryId,m);
            }

            ATVServiceManager.Instance.Destory("ATVRequestShowListService");

            m.requestIndex = _index;
            parent.mediator.UpdateIlkList(m);
        };

        s.OnFail = (ATVAbstractHttpService _service)=>
        {
            CAELog.LogError(this,_service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestShowListService");
        };

        s.param.index = _index;
        // Category pages hold 15 shows, unlike the 10 used for the new and hot lists.
        s.param.offset = 15;
        s.param.categoryId = _categoryID;

        s.Request(parent.shell);
    }
    
    void RequestLike(string _showID,bool _isLike)
    {
        ATVRequestLikeShowService service = ATVServiceManager.Instance.Create<ATVRequestLikeShowService>("ATVRequestLikeShowService");
        if(service==null){
            return;
        }

        service.param.showID = _showID;
        service.param.userID = string.Empty;
        // Like is sent as 1 and unlike as -1 for the same show id.
        service.param.likeValue = _isLike?1:-1;
        // On either outcome the result is only logged. No show model or GUI list is updated here.
        service.OnFinish = (ATVAbstractHttpService _service)=>
        {
            CAELog.LogTrace(this,"Request Like Success!");
            ATVServiceManager.Instance.Destory("ATVRequestLikeShowService");
        };

        service.OnFail = (ATVAbstractHttpService _service)=>
        {
            CAELog.LogError(this,"Request Like Fail : "+_service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestLikeShowService");
        };

        service.Request(parent.shell);
    }

#endregion
}
