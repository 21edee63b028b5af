using UnityEngine;
using System.Collections.Generic;
using CallaVio.UniCAE.Util;

/// <summary>
/// Shared event slots that the mediators set. The scene's buttons and panels send one message
/// method per slot with their GameObject; the method reads that object's V3_UIData (on it or a
/// parent) and fires the slot with the parameter its mediator casts. An empty slot does nothing.
/// </summary>
public class V3_GUIEvent : MonoBehaviour
{
    public delegate void GUIEventDelegate(object _param);

    public GUIEventDelegate EventRefreshLatestNew;
    public GUIEventDelegate EventRefreshEarlyNew;
    public GUIEventDelegate EventRefreshLatestHot;
    public GUIEventDelegate EventRefreshEarlyHot;
    public GUIEventDelegate EventRefreshLatestIlk;
    public GUIEventDelegate EventRefreshEarlyIlk;
    public GUIEventDelegate EventIlkRefresh;
    public GUIEventDelegate EventCacheRefresh;
    public GUIEventDelegate EventCleanCache;
    public GUIEventDelegate EventRefreshLatestComments;
    public GUIEventDelegate EventRefreshEarlyComments;
    public GUIEventDelegate EventLike;
    public GUIEventDelegate EventUnLike;
    public GUIEventDelegate EventSubmitComment;
    public GUIEventDelegate EventLogin;
    public GUIEventDelegate EventLogout;
    public GUIEventDelegate EventPlayShow;
    public GUIEventDelegate EventZoneBack;
    public GUIEventDelegate EventZonePlay;
    public GUIEventDelegate EventZonePause;
    public GUIEventDelegate EventShare;
    public GUIEventDelegate EventZoneAutoPlay;
    public GUIEventDelegate EventZoneOpenComment;
    public GUIEventDelegate EventZoneCloseComment;
    public GUIEventDelegate EventZoneSubmitComment;
    public GUIEventDelegate EventZonePlayPromotion;

    void Awake()
    {
        CAEMono<V3_GUIEvent>.Obj = this;
    }

    #region Messages
    public void RefreshLatestNew(GameObject _sender)
    {
        Fire(this.EventRefreshLatestNew, null);
    }

    public void RefreshEarlyNew(GameObject _sender)
    {
        Fire(this.EventRefreshEarlyNew, null);
    }

    public void RefreshLatestHot(GameObject _sender)
    {
        Fire(this.EventRefreshLatestHot, null);
    }

    public void RefreshEarlyHot(GameObject _sender)
    {
        Fire(this.EventRefreshEarlyHot, null);
    }

    /// <summary>
    /// Sent by the category list panel, whose "id" is the category shown.
    /// </summary>
    public void RefreshLatestIlk(GameObject _sender)
    {
        Fire(this.EventRefreshLatestIlk, Read(_sender, "id"));
    }

    public void RefreshEarlyIlk(GameObject _sender)
    {
        Fire(this.EventRefreshEarlyIlk, Read(_sender, "id"));
    }

    /// <summary>
    /// Sent by a channel cell or a show cell's category, whose "cid" is the category to open.
    /// </summary>
    public void IlkRefresh(GameObject _sender)
    {
        Fire(this.EventIlkRefresh, Read(_sender, "cid"));
    }

    public void CacheRefresh(GameObject _sender)
    {
        Fire(this.EventCacheRefresh, null);
    }

    public void CleanCache(GameObject _sender)
    {
        Fire(this.EventCleanCache, null);
    }

    /// <summary>
    /// Sent by a show cell: its "id", "name" and "comments" go to the comments activity (as "id",
    /// "showname" and "comments"), which ShowCommentsActivity then reads.
    /// </summary>
    public void RefreshLatestComments(GameObject _sender)
    {
        V3_UIData data = NGUITools.FindInParents<V3_UIData>(_sender);
        V3_GuiAppearance gui = CAEMono<V3_GuiAppearance>.Obj;
        string id = data.Get<string>("id", string.Empty);
        gui.AddActivityData(gui.activityComments, "id", id);
        gui.AddActivityData(gui.activityComments, "showname", data.Get<string>("name", string.Empty));
        gui.AddActivityData(gui.activityComments, "comments", data.Get<int>("comments", 0));
        Fire(this.EventRefreshLatestComments, id);
    }

    public void RefreshEarlyComments(GameObject _sender)
    {
        Fire(this.EventRefreshEarlyComments, Read(_sender, "id"));
    }

    public void Like(GameObject _sender)
    {
        Fire(this.EventLike, Read(_sender, "id"));
    }

    public void UnLike(GameObject _sender)
    {
        Fire(this.EventUnLike, Read(_sender, "id"));
    }

    /// <summary>
    /// Sent from the comments activity: the show's "id" and the text of the comments panel's input.
    /// </summary>
    public void SubmitComment(GameObject _sender)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("id", Read(_sender, "id"));
        param.Add("content", CAEMono<V3_GuiAppearance>.Obj.commentsPanel.input.value);
        Fire(this.EventSubmitComment, param);
    }

    public void Login(GameObject _sender)
    {
        Fire(this.EventLogin, null);
    }

    public void Logout(GameObject _sender)
    {
        Fire(this.EventLogout, null);
    }

    public void PlayShow(GameObject _sender)
    {
        Fire(this.EventPlayShow, Read(_sender, "id"));
    }

    public void ZoneBack(GameObject _sender)
    {
        Fire(this.EventZoneBack, null);
    }

    public void ZonePlay(GameObject _sender)
    {
        Fire(this.EventZonePlay, null);
    }

    public void ZonePause(GameObject _sender)
    {
        Fire(this.EventZonePause, null);
    }

    public void Share(GameObject _sender)
    {
        Fire(this.EventShare, null);
    }

    public void ZoneAutoPlay(GameObject _sender)
    {
        Fire(this.EventZoneAutoPlay, null);
    }

    public void ZoneOpenComment(GameObject _sender)
    {
        Fire(this.EventZoneOpenComment, null);
    }

    public void ZoneCloseComment(GameObject _sender)
    {
        Fire(this.EventZoneCloseComment, null);
    }

    public void ZoneSubmitComment(GameObject _sender)
    {
        Fire(this.EventZoneSubmitComment, null);
    }

    /// <summary>
    /// Sent by a promotion cell, whose "showid" V3_ZoneActivity sets.
    /// </summary>
    public void ZonePlayPromotion(GameObject _sender)
    {
        Fire(this.EventZonePlayPromotion, Read(_sender, "showid"));
    }
    #endregion

    /// <summary>
    /// The string under the key in the sender's V3_UIData or the nearest parent's; null without
    /// one, as the zone's buttons have none.
    /// </summary>
    private string Read(GameObject _sender, string _key)
    {
        V3_UIData data = NGUITools.FindInParents<V3_UIData>(_sender);
        return null == data ? null : data.Get<string>(_key, null);
    }

    private void Fire(GUIEventDelegate _slot, object _param)
    {
        if (null != _slot)
        {
            _slot(_param);
        }
    }
}
