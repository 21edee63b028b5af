/*
 * Starts a download of one show only when its cache status is ONLINE. The status then moves
 * through WAITDOWNLOAD and DOWNLOADING, and ends at OFFLINE on success or returns to ONLINE on
 * failure. On success the bytes are saved to the show cache domain, the show is added to the
 * ShowCache model, and a save service writes the updated list using the shell kept from Request.
 * Callers set param.show before calling Request.
 */
using UnityEngine;
using CallaVio.UniCAE.Web;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Analytics;

public class ATVInvokeDownloadShowService : ATVAbstractFileService
{

	
	public struct Param
	{
		public ATVShow show;
	}
	
	public Param param = new Param();
	
	private MonoBehaviour shell;
	
	
	/// <summary>
	/// The shell is kept so the save service started after the download finishes can make its own
	/// request on it.
	/// </summary>
	public override void Request(MonoBehaviour _shell)
	{
		if(null == _shell)
		{
			throw new System.ArgumentException("shell is null");
		}
		
		this.shell = _shell;
		
		Download();
	}

	private void Download()
	{
        ATVShowCacheStatusMgr.Status status = CAEMono<ATVShowCacheStatusMgr>.Obj.GetState(param.show.id);

        // Any other status, such as a show already queued, downloading or cached, returns here
        // without starting a task or raising OnFinish or OnFail.
        if(status != ATVShowCacheStatusMgr.Status.ONLINE)
            return;

        CAEDownloader downloader = CAEDownloaderMgr.FindPool("show").AddTask(param.show.downloadurl, CAEDownloader.Priority.HIGH);
        downloader.SetAttribute("showid", param.show.id);

        // The status is set before the callbacks are attached, so a second request for the same
        // show sees WAITDOWNLOAD and stops at the status check.
        CAEMono<ATVShowCacheStatusMgr>.Obj.SetState(param.show.id, ATVShowCacheStatusMgr.Status.WAITDOWNLOAD);

        downloader.OnStart = (CAEDownloader _downloader) =>{   
            CAELog.LogTrace( this, "Downloader Start : " + _downloader.url);
            CAEMono<ATVShowCacheStatusMgr>.Obj.SetState(param.show.id, ATVShowCacheStatusMgr.Status.DOWNLOADING);
        };
        downloader.OnFinish = (CAEDownloader _downloader) =>{
		    //Cache
            byte[] bytes = _downloader.bytes;
            CAELog.LogTrace(this, "Download Finish [" + bytes.Length + "]: " + _downloader.url);
            CAECache.SaveFile(ATVConf.CacheDomain.Show, param.show.id, bytes);

            //Update Show Cache List
            ATVShowModel model = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;
            if(model != null)
            {
                model.Add(param.show);
                // The show is added to the model before the save starts, so the written list
                // includes it.
                SaveShowCacheListFile();
                         
            }
            CAEMono<ATVShowCacheStatusMgr>.Obj.SetState(param.show.id, ATVShowCacheStatusMgr.Status.OFFLINE);
            
            if(OnFinish != null)
                OnFinish(this);
         };

         downloader.OnFail = (CAEDownloader _downloader) =>{
            CAELog.LogError( this, "Download show fail : " + _downloader.error);
            CAEMono<ATVShowCacheStatusMgr>.Obj.SetState(param.show.id, ATVShowCacheStatusMgr.Status.ONLINE);
            
             if(OnFail != null)
                OnFail(this);
        };

        CAEAnalytics.LogEvent("download_show_id", param.show.id);
        CAEAnalytics.LogEvent("download_show_name", param.show.name);
	}

    private void SaveShowCacheListFile()
    {
        // The service is created and destroyed under one fixed name, and both its finish and fail
        // handlers release it.
        ATVSaveShowCacheService service = ATVServiceManager.Instance.Create<ATVSaveShowCacheService>("ATVSaveShowCacheService");
        service.OnFinish = (ATVAbstractFileService _service) =>{
            CAELog.LogTrace(this, "Save Show Cache File finish");
            ATVServiceManager.Instance.Destory("ATVSaveShowCacheService");
        };
        service.OnFail = (ATVAbstractFileService _service) =>{
            CAELog.LogWarning(this, "Save Show Cache File Fail : " + _service.Error);
            ATVServiceManager.Instance.Destory("ATVSaveShowCacheService");
        };
        ATVShowModel model = ATVModelManager.Instance.Find(ATVConf.Model.ShowCache) as ATVShowModel;
        if(model == null)
            return;
        service.Model = model;
        service.Request(this.shell);
    }
}
