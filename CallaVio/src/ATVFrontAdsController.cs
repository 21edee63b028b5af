using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Pre-roll ad controller: shows the front-ads screen, requests the ad of the show stored under
/// "playshow_obj" and fires OnPlayFinish once the ad has been shown for its duration.
/// </summary>
public class ATVFrontAdsController : ATVAbstractController
{
    public delegate void OnPlayFinishDelegate();
    public event OnPlayFinishDelegate OnPlayFinish;

    public ATVFrontAdsUIMediator mediator { get; set; }
    private AdsSubController subCtrAds;

    public override void Init()
    {
        shell = App.Obj;

        subCtrAds = new AdsSubController(this);
        subCtrAds.Init();
    }

    public override void Activate()
    {
        mediator.ShowScreen();
        subCtrAds.RefreshAdsImage();
    }

    public override void Update(){}

    public override void LateUpdate(){}

    public override void Deactivate(){}

    public override void Release(){}

    /// <summary>
    /// Shows the ad's image and finishes after its duration in seconds; a null model (the request
    /// failed) finishes at once.
    /// </summary>
    public void UpdateAdsImage(ATVImageAdsModel _model)
    {
        if (_model == null) {
            Finish();
            return;
        }
        mediator.UpdateImage(_model);
        shell.StartCoroutine( sleep(_model.ListAll()[0].duration, Finish) );
    }

    void Finish()
    {
        if (OnPlayFinish != null)
            OnPlayFinish();
    }

    IEnumerator sleep(float _second, Action _finish){
        yield return new WaitForSeconds(_second);
        if(_finish != null) _finish();
    }
}
