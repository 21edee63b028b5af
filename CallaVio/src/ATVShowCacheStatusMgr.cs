/*
 * Unity component that tracks a download status per show id and registers itself with CAEMono when
 * it starts. Unknown or empty ids read as ONLINE. Progress is read live from the running
 * downloaders in the "show" pool.
 */
using CallaVio.UniCAE.Web;
using CallaVio.UniCAE.Util;
using UnityEngine;
using System.Collections.Generic;

public class ATVShowCacheStatusMgr : MonoBehaviour 
{
	public enum Status {
		ONLINE = 0,					//在线状态 非缓存文件
		WAITDOWNLOAD = 1,		//待下载的列表
		DOWNLOADING = 2,		//正在下载的列表
		OFFLINE = 3					//已完成状态的列表
	}
	
	private Dictionary<string, Status> cacheStatus = new Dictionary<string, Status>();
	
	private void Start() 
	{
		// Registration happens in Start, so the instance is not reachable this way before this
		// component's Start has run.
		CAEMono<ATVShowCacheStatusMgr>.Obj = this;
	}
	
	private void Update() 
	{
	}
	
	public void SetState(string _showID, Status _state) 
	{
		if(cacheStatus.ContainsKey(_showID)) {
			cacheStatus[_showID] = _state;
		} else {
			cacheStatus.Add(_showID, _state);
		}
	}
	
	public Status GetState(string _showID) 
	{
		if(string.IsNullOrEmpty(_showID)) {
			return Status.ONLINE;
		}
		
		if(cacheStatus.ContainsKey(_showID)) {
			return cacheStatus[_showID];
		}
		
		return Status.ONLINE;
	}

	/// <summary>
	/// Scans only RUNNING downloaders and matches their "showid" attribute; a waiting or finished
	/// show gives 0, as does an unknown id.
	/// </summary>
	public float GetProgress(string _showID) {
		var downloaders = CAEDownloaderMgr.FindPool("show").List(CAEDownloader.Status.RUNNING);
		
		foreach(var downloader in downloaders) {
			var showid = (string)downloader.GetAttribute("showid");
			if(showid.Equals(_showID)) {
				return downloader.progress;
			}
		}
		
		return 0.0f;
	}
	
	public void CleanOffline() 
	{
		// Keys are copied first because assigning to an entry while enumerating Keys would
		// invalidate the enumerator.
		var keys = new List<string>(this.cacheStatus.Keys);
		
		foreach(var key in keys) {
			if(this.cacheStatus[key] == Status.OFFLINE) {
				this.cacheStatus[key] = Status.ONLINE;
			}
		}
	}
}
