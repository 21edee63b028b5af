/*
 * Runs the playback screen for one show inside the shared ATVZone component. Init routes the
 * zone's and its controller's callbacks into this class. Activate starts LoadShow, which reads the
 * show stored under ATVConst.PlayShow.obj in CAEKVDB and loads the camera, light, room and
 * character on successive frames before handing off to zone.LoadASDP. When the zone reports ready,
 * playback starts after 0.1 seconds and promotions are requested. Play, pause and finish switch
 * the HUD and the screen sleep mode. Like, comment, promotion and download requests each create a
 * named ATVServiceManager service and destroy it in both callbacks. Errors, Back and escape leave
 * through OnGoBackMainUI.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

using CallaVio.ATV.Zone;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Analytics;
using CallaVio.UniCAE.Social;

public class ATVZoneController
    : ATVAbstractController
{
    public delegate void CallBackDelegate();
    /// <summary>
    /// Raised by escape taps, Back and OnError; OnGoSelf is raised by PlayWithID to restart this
    /// screen with a newly stored show.
    /// </summary>
    public CallBackDelegate OnGoBackMainUI;
    public CallBackDelegate OnGoSelf;
    
    public ATVZoneMediator mediator { get; set; }
    private ATVZone zone;
    /// <summary>
    /// Set in LoadShow; Share, RequestLike, RequestComment and RequestPromotion read show.name or
    /// show.id from it, so they depend on it having been loaded.
    /// </summary>
    private ATVShow show;
    /// <summary>
    /// Filled only when RequestPromotion succeeds; until then PlayWithID returns immediately.
    /// </summary>
    private ATVShowModel promotionModel;
    private AudioSource audioSource;
    /// <summary>
    /// The loading step under way, LoadShow or then the show data; leaving stops it.
    /// </summary>
    private IEnumerator loading;
    
    public override void Init()
    {
        shell = App.Obj;  
        mediator.controller = this;  
        // zone is the shared ATVZone instance; assigning these callbacks replaces any handlers set
        // on it before.
        zone = CAEMono<ATVZone>.Obj;
        zone.OnVersionCompare   = OnVersionCompare;  
        zone.OnError            = OnError;
        zone.OnWarning          = OnWarning;
        zone.controller.OnReady = OnReady; 
        zone.controller.OnPlay  = OnPlay; 
        zone.controller.OnPause = OnPause; 
        zone.controller.OnFinish= OnFinish; 
        zone.controller.OnChangeNewsPicture = (Texture2D _tex)=>{
            OnChangeNewsPicture(_tex);
        }; 
        // Taken from the zone's GameObject and attached to the character during LoadShow.
        audioSource = zone.GetComponent<AudioSource>();
    }

    void OnChangeNewsPicture( Texture2D _tex ){
        mediator.ShowNewsPicture( _tex );
    }
    
    public override void Activate()
    {       
        mediator.ShowActivity();
        mediator.CloseHUD();

        // Kept in loading so Deactivate can stop it; LoadShow later replaces it with the ASDP
        // coroutine.
        loading = LoadShow();
        shell.StartCoroutine( loading );
        
        CAEMono<ATVInput>.Obj.OnEscapeTap = ()=>{
            if( OnGoBackMainUI != null )
                OnGoBackMainUI();     
        };   
    }
    
    public override void Update(){}
    
    public override void LateUpdate(){}
    
    public override void Deactivate()
    {   
        // The escape handler is cleared so a tap after leaving does not trigger OnGoBackMainUI
        // again, and a show still loading stops loading into the cleaned zone.
        shell.StopCoroutine( loading );
        zone.Clean();      
        CAEMono<ATVInput>.Obj.OnEscapeTap = null;
    }
    
    public override void Release(){}

    // -- Public Interface For ATVZone ANE
    public void Play()
    {
        zone.controller.Play();
    }
    
    public void Pause()
    {
        zone.controller.Pause();
    }
    
    public void Like()
    {
        RequestLike( true );
        // The like request is sent without waiting for its result; the animation plays either way.
        zone.PlayCommentAnimation( true );
    }
    
    public void UnLike()
    {
        RequestLike( false );
        zone.PlayCommentAnimation( false );
    }
    
    public void Back()
    {
        if(OnGoBackMainUI != null)
            OnGoBackMainUI();
    }
    
    public void Share()
    {
        CAELog.LogTrace(this,"Share");
        zone.controller.Pause();
        // The "share" text asset is used as a format string, and {0} becomes the show name.
        TextAsset txt = Resources.Load("share",typeof(TextAsset)) as TextAsset;
        string contents = string.Format( txt.text ,show.name);
        CAESocial.AddShareContent("valsadex",contents);   
        CAESocial.OpenShareWidget();
    }
    
    public void AutoPlay()
    {
        CAELog.LogTrace( this, "Auto Play" );
    }
    
    /// <summary>
    /// _id must match a show in the promotion list received from RequestPromotion; otherwise
    /// nothing happens.
    /// </summary>
    public void PlayWithID(string _id)
    {
        CAELog.LogTrace( this, "Play use id " + _id);
        if( promotionModel == null ) return;
        ATVShow promotionShow = promotionModel.FindByID( _id );
        if(promotionShow == null) return;
        ATVShowCacheStatusMgr.Status status = CAEMono<ATVShowCacheStatusMgr>.Obj.GetState(_id);
        // An OFFLINE show is read from the cache model and replayed by restarting this screen
        // through OnGoSelf; an ONLINE (not cached) show is only downloaded; any other status does nothing.
        if( status == ATVShowCacheStatusMgr.Status.OFFLINE ){ //play 
            var model = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;
            ATVShow s = model.FindByID( promotionShow.id );
            if(s == null){
                 CAELog.LogError( this, "offline show is exists in the cache model" );
                 return;
            }
            CAEKVDB.Set<ATVShow>( ATVConst.PlayShow.obj, s );   
            CAELog.LogTrace(this,"Play promotion : "+s.id);
            if(OnGoSelf != null) OnGoSelf();  
        } else if(status == ATVShowCacheStatusMgr.Status.ONLINE){   //download
            InvokeDownloadShow(promotionShow);
        }
    }
    
    public void SubmitComment( )
    {
        RequestComment();
    }
        
    // -- Private Method For Controller process flow
    void OnVersionCompare(int _result){
            
    }
    
    /// <summary>
    /// Any zone error is logged and then leaves the screen through OnGoBackMainUI.
    /// </summary>
    void OnError(string _message){
        CAELog.LogError(this,_message);
        BackMainGuiWithError();
    }
    
    void OnWarning(string _message){
        CAELog.LogWarning(this,_message);
    }
    
    void OnReady(){
        CAELog.LogTrace(this,"Zone is ready, auto Play");
        // Play is delayed 0.1 seconds; a promotion request is sent every time the zone reports
        // ready.
        App.Obj.StartCoroutine( sleep(0.1f, ()=>{ 
                zone.controller.Play(); 
        }) );
        RequestPromotion();
    }
    
    void OnPlay()
    {
        CAELog.LogTrace(this,"Zone is play");
        // The screen uses the no-sleep mode while playing and returns to default sleep on pause or
        // finish, when the HUD opens again.
        ATVDeviceScreen.ToNervSleep();
        mediator.CloseHUD();
    }

    void OnPause()
    {
        CAELog.LogTrace(this,"Zone is pause");
        ATVDeviceScreen.ToDefaultSleep();
        mediator.OpenHUD();
    }
    
    void OnFinish()
    {
        CAELog.LogTrace(this,"Zone is finish, wait user operation...");
        ATVDeviceScreen.ToDefaultSleep();
        mediator.OpenHUD();
    }
    
    /// <summary>
    /// Uses a fixed service name that is destroyed on finish or fail. If Create returns null, the
    /// request is dropped silently. likeValue is 1 for like and -1 for unlike.
    /// </summary>
    void RequestLike(bool _isLike)
    {     
        var service = ATVServiceManager.Instance.Create<ATVRequestLikeShowService>( "ATVRequestLikeShowService" );
        if (service == null)
            return;
        
        service.param.showID = show.id;
        service.param.userID = string.Empty;
        service.param.likeValue = _isLike ? 1 : -1;
        
        service.OnFinish = _service =>
        {
            CAELog.LogTrace(this, "Request Like Success!");
            ATVServiceManager.Instance.Destory("ATVRequestLikeShowService");
        };
        
        service.OnFail = _service =>
        {
            CAELog.LogError(this, "Request Like Fail : "+_service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestLikeShowService");
        };
        
        service.Request(shell);
    }
    
    /// <summary>
    /// With no account id, only the login widget opens and the comment is not sent. The text is
    /// read from the mediator when the request is built, and the comments page closes only on
    /// success.
    /// </summary>
    void RequestComment()
    {
        CAESocialAccount account =  CAESocial.account;
        if(string.IsNullOrEmpty(account.id)){
            CAESocial.OpenLoginWidget();
            return;
        }
        var service = ATVServiceManager.Instance.Create<ATVRequestCommentShowService>( "ATVRequestCommentShowService" );
        if (service == null)
            return;
        
        service.OnFinish = _service =>
        {
            ATVRequestCommentShowService real_service = _service as ATVRequestCommentShowService;
            CAELog.LogTrace(this, string.Format("Response[{0}]: {1}", ATVConf.Service.ShowComment, real_service.Response));

            ATVServiceManager.Instance.Destory("ATVRequestCommentShowService");
            mediator.CloseCommentsPage();
        };
        
        service.OnFail = _service =>
        {
            CAELog.LogError(this, _service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestCommentShowService");
        };
        
        service.param.showID = show.id;
        service.param.userID = account.id;
        service.param.content = mediator.GetCommendContent();
        service.param.nickname = account.username;
        service.param.pict = account.url;
        service.Request(shell);
    }
    
    void RequestPromotion(){
         var service = ATVServiceManager.Instance.Create<ATVRequestPromotionService>( "ATVRequestPromotionService" );
        if (service == null)
            return;
        
        service.OnFinish = _service =>
        {
            ATVRequestPromotionService real_service = _service as ATVRequestPromotionService;
            CAELog.LogTrace(this, string.Format("Response[{0}]: {1}", ATVConf.Service.Promotion, real_service.Response));
            ATVServiceManager.Instance.Destory("ATVRequestPromotionService");
            
            // Stored so PlayWithID can look up the promotion shows, then passed to the mediator
            // for display.
            promotionModel = real_service.Model;
            mediator.UpdatePromotion( real_service.Model );
        };
        
        service.OnFail = _service =>
        {
            CAELog.LogError(this, _service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestPromotionService");
        };
        
        service.param.showID = show.id;
        service.Request(shell);
    }
    
    void InvokeDownloadShow(ATVShow _show){
        // The show id is appended to the name, so downloads of different shows get separate
        // services; show "42" becomes "ATVInvokeDownloadShowService42".
        string serviceName = "ATVInvokeDownloadShowService"+_show.id;
        var service = ATVServiceManager.Instance.Create<ATVInvokeDownloadShowService>(serviceName);
        if(service == null) return;
        service.param.show = _show;
                        
        service.OnFinish = (ATVAbstractFileService _service)=>{
            ATVServiceManager.Instance.Destory(serviceName);
        };
        
        service.OnFail = (ATVAbstractFileService _service)=>{
            ATVServiceManager.Instance.Destory(serviceName);
        };
        
        service.Request(App.Obj);
    }
    
    IEnumerator LoadShow()
    {        
        // A missing show calls OnError, which returns to the main UI, and stops loading.
        show = CAEKVDB.Get<ATVShow>(ATVConst.PlayShow.obj);
        if(show == null){
            OnError("invalid show");
            yield break;
        }

        CAEAnalytics.LogEvent("play_show_name",show.name);
        CAEAnalytics.LogEvent("play_show_id",show.id);
        
        // Each "yield return 1" waits one frame between load steps.
        yield return 1;
        zone.LoadCamera();
        yield return 1;
        // Scene ID 4 takes LoadLight_Horrible; every other scene takes LoadLight.
        if(show.sceneID == 4){
            zone.LoadLight_Horrible();
        }else {
            zone.LoadLight();
        }
        yield return 1;
        
        // The int IDs are cast to uint for the zone loaders.
        zone.LoadRoom( (uint) show.sceneID );
        yield return 1;
        zone.LoadCharacter( (uint)show.characterID );
        zone.AttachAudioSource(audioSource);
        zone.AttachMessageCenter(shell.gameObject);
        yield return 1;
        // loading now points at the ASDP coroutine, so Deactivate stops that one and not the
        // finished LoadShow.
        loading = zone.LoadASDP(CAECache.GetPath (ATVConf.CacheDomain.Show), show.id);
        shell.StartCoroutine ( loading );
    }
    
    void BackMainGuiWithError()
    {
        if(OnGoBackMainUI != null)
            OnGoBackMainUI();
    }
    
    /// <summary>
    /// Runs _finish after _time seconds; used by OnReady to delay Play.
    /// </summary>
    IEnumerator sleep(float _time,Action _finish)
    {
        yield return new WaitForSeconds( _time );
        if( _finish != null ) _finish();
    }
}
