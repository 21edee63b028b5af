/*
 * Writes the first shows of Model to the history cache as a UTF-8 JSON array. Request runs
 * synchronously. It calls OnFail when Model is null (with Error set) and when building or saving
 * throws (after logging the exception). Otherwise it calls OnFinish, including when the list is
 * empty and nothing is written. Subclasses can override FileName to store the list under a
 * different file.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Text;

/// <summary>
/// ATVSaveNewShowListService.
/// </summary>
public class ATVSaveNewShowListService : ATVAbstractFileService {
	
	/// <summary>
	/// Must be set before Request; a null Model fails at once.
	/// </summary>
	public ATVShowModel Model { get; set; } 
	
	/// <summary>
	/// The file in the "history" cache that the list is written to.
	/// </summary>
	protected virtual string FileName { get { return ATVConst.NewShowListFile; } }
	
	public override void Request(MonoBehaviour _shell) {
		// Error is cleared first so a message from an earlier call does not carry over.
		this.Error = string.Empty;
		if (null == this.Model) {
			this.Error = "Model is null";
			if (null != OnFail) {
				OnFail(this);
			}
			return;
		}
		try {
			JSONArray filedata = new JSONArray();
			ATVShow[] shows = this.Model.ListAll();
			// An empty model writes no file, so any earlier copy stays in place.
			if(0 < shows.Length) {
				for (int i = 0; i < shows.Length; ++i ) {
					ATVShow show = shows[i];
					JSONObject json = new JSONObject();
					json.Add("id", 				show.id);
					json.Add("characterID", 	show.characterID);
					json.Add("comments", 		show.comments);
					json.Add("description", 	show.description);
					json.Add("downloadurl", 	show.downloadurl);
					json.Add("index", 			show.index);
					json.Add("likesdown", 		show.likesdown);
					json.Add("likesup", 		show.likesup);
					json.Add("name",			show.name);
					json.Add("pictURL", 		show.pictURL);
					json.Add("sceneID", 		show.sceneID);
					json.Add("sharePictUrl", 	show.sharePictUrl);
					json.Add("uploadtime", 		show.uploadtime);
					json.Add("size",			show.size);
					json.Add("duration",		show.duration);
					// Each show's category comes from the model's externals, keyed by show id, and
					// is nested under "category" using the server's key names.
					ATVShowModel.External external = this.Model.FindExternal(show.id);
					JSONObject category = new JSONObject();
					category.Add("category_id",	external.category.id);
					category.Add("index", 		external.category.index);
					category.Add("name", 		external.category.name);
					category.Add("color",		external.category.color);
					json.Add("category", 		category);
					filedata.Add(json);
					// The break runs after the entry at i has been added, so at most 11 shows are
					// saved (indices 0 to 10).
					if (10 <= i) {
						break;
					}
				}
				byte[] data = Encoding.UTF8.GetBytes(filedata.ToString());
				if (null != data) {
					// Written to the "history" cache under FileName, replacing the previous copy.
					CallaVio.UniCAE.Storage.CAECache.SaveFile(ATVConf.CacheDomain.History, this.FileName, data);
				}
			}
		} catch ( System.Exception _e) {
			// The exception is logged here, but Error is not set on this path.
			CallaVio.UniCAE.Logger.CAELog.LogException(this, _e);
			if (null != OnFail) {
				OnFail(this);
			}
			return;
		}
		if (null != OnFinish) {
			OnFinish(this);
		}
	}
}
