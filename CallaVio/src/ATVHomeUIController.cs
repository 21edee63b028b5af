/*
 * Runs the home screen: it connects the mediator to this controller, builds the show, category,
 * comment and authorization sub-controllers, and fills the show lists. Init creates and
 * initialises every sub-controller before any refresh or load runs, then spreads the network
 * refreshes over later frames with a coroutine. The public methods mostly pass mediator requests
 * to the matching sub-controller. Activate switches to portrait and shows the screen after a short
 * delay; Deactivate switches back to landscape. PlayShow stores a cached show in CAEKVDB and
 * raises OnPlayRecord so another screen can play it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Analytics;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Storage;


public class ATVHomeUIController : ATVAbstractController
{
    public ATVMainUIMediator mediator { get; set; }

	public delegate void OnPlayRecordDelegate();
    /// <summary>
    /// Raised only by PlayShow, after the found show is stored under ATVConst.PlayShow.obj, so a
    /// listener can read it back from CAEKVDB.
    /// </summary>
    public OnPlayRecordDelegate OnPlayRecord;
    private ShowSubController   subCtrShow;
    private CategorySubController subCtrCategory;
    private CommentSubController subCtrComment;
    private AuthorizeSubController subCtrAuthorize;

    public override void Init()
    {
        // mediator must be assigned before Init; this back-reference lets the mediator call the
        // public methods below.
        mediator.controller = this;
        shell = App.Obj;

        // Each sub-controller gets this controller and is initialised here, before the
        // RefreshCache and Load calls below use subCtrShow.
        subCtrShow = new ShowSubController(this);
        subCtrShow.Init();

        subCtrCategory = new CategorySubController(this);
        subCtrCategory.Init();

        subCtrComment = new CommentSubController(this);
        subCtrComment.Init();

        subCtrAuthorize = new AuthorizeSubController(this);
        subCtrAuthorize.Init();

        subCtrShow.RefreshCache();
        subCtrShow.LoadNewShowList();
        subCtrShow.LoadRecommendShowList();
        
        // Refreshes run through the shell's coroutine after the cache and list loads above have
        // been started.
        shell.StartCoroutine( RefreshData() );
    }
    
    public override void Activate()
    {
        CAEMono<ATVInput>.Obj.OnEscapeTap = ()=>{
            mediator.EscapeTap();
        };     
        

        ATVDeviceScreen.ToPortrait();
        
        // ShowScreen waits 0.2 seconds after the portrait switch.
        App.Obj.StartCoroutine( sleep(0.2f,()=>{
            mediator.ShowScreen();
        }) );
    }
    
    public override void Update(){}
    
    public override void LateUpdate(){}
    
    public override void Deactivate()
    {
        ATVDeviceScreen.ToLandscapes();
    }
    
    public override void Release(){}

    /// <summary>
    /// Each "yield return 1" waits one frame, so the five refreshes run on successive frames in
    /// this order: recommended, latest new, categories, latest hot, then user profile.
    /// </summary>
    IEnumerator RefreshData(){
        yield return 1;
        subCtrShow.RefreshRecommendShows();
        yield return 1;
        subCtrShow.RefreshLatestNewShows();      
        yield return 1; 
        subCtrCategory.RefreshCategoryList();
        yield return 1;
        subCtrShow.RefreshLatestHotShows();
        yield return 1;
        subCtrAuthorize.RefreshUserProfile();
    }
    
    public void RefreshCache()
    {
        subCtrShow.RefreshCache();
    }

    public void CleanCache(){
        CAEAnalytics.LogEvent("clean_cache");
        subCtrShow.CleanCache();
    }
    
    public void RefreshLatestNew()
    {
        subCtrShow.RefreshLatestNewShows();
    }
    
    public void RefreshEarlyNew()
    {
        subCtrShow.RefreshEarlyNewShows();
    }

    public void RefreshLatestHot()
    {
        subCtrShow.RefreshLatestHotShows();
    }
    
    public void RefreshEarlyHot()
    {
        subCtrShow.RefreshEarlyHotShows();
    }
    
    public void RefreshLatestIlk( string _categoryID )
    {
        subCtrShow.RefreshLatestIlkShows( _categoryID );
    }
    
    public void RefreshEarlyIlk( string _categoryID )
    {
        subCtrShow.RefreshEarlyIlkShows( _categoryID );
    }      
    
    public void RefreshLatestComments(string _showID)
    {
        subCtrComment.RefreshLatest( _showID );
    }
    
    public void RefreshEarlyComments(string _showID)
    {
        subCtrComment.RefreshEarly( _showID );
    }
    
    public void PlayShow(string _showID){
        // The "as" cast gives null if the registered model is not an ATVShowModel.
        var model = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;
        ATVShow show = model.FindByID( _showID );
        if(show != null){
            CAEKVDB.Set<ATVShow>( ATVConst.PlayShow.obj, show );  
            if(OnPlayRecord != null)
                OnPlayRecord();
        } else {
            // A show missing from the cache is downloaded instead, and OnPlayRecord is not raised.
            subCtrShow.DownloadShow(_showID);
        }
    }
    
    public void Login()
    {
        subCtrAuthorize.Login();
    }
    
    public void Logout(){
        subCtrAuthorize.Logout();
    }
    
    public void Like( string _showID ){
        subCtrShow.Like(_showID);
    }
    
    public void UnLike( string _showID ){
        subCtrShow.UnLike( _showID );
    }
    
    /// <summary>
    /// _params must contain the keys "id" and "content"; the Dictionary indexer throws
    /// KeyNotFoundException otherwise. If the user is not logged in, the comment is dropped and
    /// only the login is started.
    /// </summary>
    public void SubmitComment(Dictionary<string,string> _params){
        if( subCtrAuthorize.IsLogined() ){
            string showId = _params[ "id" ];
            string msg = _params[ "content" ];
            subCtrComment.SubmitComment( showId, msg );
        } else {
             subCtrAuthorize.Login();
        }
    }

    /// <summary>
    /// Runs _finish after _second seconds; a null _finish just ends the wait.
    /// </summary>
    IEnumerator sleep(float _second,Action _finish){
        yield return new WaitForSeconds(_second);
        if(_finish != null) _finish();
    }
}
