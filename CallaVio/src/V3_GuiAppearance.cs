/*
 * Decides which screen, activity, page and dialog is shown, and hands models to the panels that
 * draw them. Home, ilk, cache, comments and settings are exclusive: each Show method turns one on,
 * turns the other four off and pushes it on the back stack, while ShowHomeActivity clears the
 * stack and pushes home. EscapeTap and ShowPreviousActivity walk that stack back, and the
 * front-ads and zone views are switched on their own, outside it. The Update methods assign a
 * model and call the panel's Refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Logger;

/// <summary>
/// Switches the screens, activities and pages, and keeps a back stack of activities for the back
/// key.
/// </summary>
public class V3_GuiAppearance : MonoBehaviour
{
    /// <summary>
    /// ShowScreenP and ShowScreenL keep exactly one of these two objects active.
    /// </summary>
    public GameObject lScreen;
    public GameObject pScreen;
    public GameObject msgScreen;

    /// <summary>
    /// The first five are the stacked activities; activityFrontAds and activityZone never enter the
    /// back stack, so the back key does not move between them.
    /// </summary>
    public GameObject activityHome;
    public GameObject activityIlk;
    public GameObject activityCache;
    public GameObject activityComments;
    public GameObject activitySettings;
    public GameObject activityFrontAds;
    public WebImage frontAdsImage;
    public V3_ZoneActivity activityZone;

    public V3_RecommendPanel recommendPanel;
    public V3_ShowListPanel newShowPanel;
    public V3_ShowListPanel hotShowPanel;
    public V3_ChannelListPanel channelPanel;
    /// <summary>
    /// After any of ShowNewPage, ShowHotPage or ShowChannelsPage exactly one of these three pages
    /// is active.
    /// </summary>
    public GameObject newShowPage;
    public GameObject hotShowPage;
    public GameObject channelsPage;

    public V3_ShowListPanel ilkPanel;
    public UILabel ilkTitle;
    public V3_CacheListPanel cachePanel;
    public V3_CommentsListPanel commentsPanel;
    public V3_UserProfilePanel userProfilePanel;

    public GameObject zoneHUDPanel;
    public UILabel subtitle;

    public GameObject notifyCleanCache;
    public GameObject notifyQuit;

    /// <summary>
    /// Back stack; its top is the current activity and the bottom is home after ShowHomeActivity.
    /// </summary>
    private Stack<GameObject> transition = new Stack<GameObject>();

    /// <summary>
    /// Registered in Awake, so other objects' Start methods can already reach it through CAEMono.
    /// </summary>
    void Awake()
    {
        CAEMono<V3_GuiAppearance>.Obj = this;
    }

    public void Start()
    {
        if (null != this.pScreen)
        {
            this.pScreen.gameObject.SetActive(true);
        }
        if (null != this.lScreen)
        {
            this.lScreen.gameObject.SetActive(false);
        }
        // ShowHomeActivity seeds the stack with home, so a first back press lands in EscapeTap's
        // quit branch; HideNotify runs last so both dialogs and their parent start hidden.
        this.ShowScreenP();
        this.ShowHomeActivity();
        this.ShowNewPage();
        this.HideNotify();
    }

    /// <summary>
    /// Expects the activity to carry a V3_UIData component; values stored here are read later, as
    /// ShowCommentsActivity reads "showname" and "comments".
    /// </summary>
    public void AddActivityData<T>(GameObject _activity, string _key, T _value)
    {
        V3_UIData data = _activity.GetComponent<V3_UIData>();
        data.Set<T>(_key, _value);
    }

    public void ShowScreenP()
    {
        lScreen.SetActive(false);
        pScreen.SetActive(true);
    }

    public void ShowScreenL()
    {
        lScreen.SetActive(true);
        pScreen.SetActive(false);
    }

    /// <summary>
    /// Pops the current activity and shows the one below it; an empty stack makes Pop or Peek
    /// throw, which falls back to home.
    /// </summary>
    public void ShowPreviousActivity()
    {
        // All five are hidden first, so whichever path runs below, only the activity it picks ends
        // up visible.
        this.activityHome.SetActive(false);
        this.activityIlk.SetActive(false);
        this.activityCache.SetActive(false);
        this.activityComments.SetActive(false);
        this.activitySettings.SetActive(false);

        try
        {
            // Example: with home, ilk and comments stacked, Pop drops comments and Peek shows ilk,
            // which stays on the stack as current. With only home left, Pop empties the stack,
            // Peek throws, and the catch rebuilds it with home.
            this.transition.Pop();
            GameObject show = this.transition.Peek();
            show.SetActive(true);
        }
        catch (System.Exception e)
        {
            CAELog.LogException(this, e);
            this.ShowHomeActivity();
        }
    }

    public void EscapeTap()
    {
        // Back on the home activity asks about quitting instead of going back.
        if (this.activityHome.activeInHierarchy)
        {
            // activeInHierarchy is used, so home counts as shown only while its parents are active
            // too.
            this.NotifyQuit();
        }
        else
        {
            this.ShowPreviousActivity();
        }
    }

    public void ShowHomeActivity()
    {
        this.activityHome.SetActive(true);
        this.activityIlk.SetActive(false);
        this.activityCache.SetActive(false);
        this.activityComments.SetActive(false);
        this.activitySettings.SetActive(false);

        // Home resets the history, so back never goes past it.
        this.transition.Clear();
        this.transition.Push(this.activityHome);
    }

    public void ShowChannelsPage()
    {
        this.newShowPage.SetActive(false);
        this.hotShowPage.SetActive(false);
        this.channelsPage.SetActive(true);
    }

    public void ShowNewPage()
    {
        this.newShowPage.SetActive(true);
        this.hotShowPage.SetActive(false);
        this.channelsPage.SetActive(false);
    }

    public void ShowHotPage()
    {
        this.newShowPage.SetActive(false);
        this.hotShowPage.SetActive(true);
        this.channelsPage.SetActive(false);
    }

    /// <summary>
    /// For a V3_ShowListPanel, Refresh only sets a flag, so several updates in one frame rebuild
    /// once with the last model assigned.
    /// </summary>
    public void UpdateRecommend(ATVShowModel _model)
    {
        this.recommendPanel.model = _model;
        this.recommendPanel.Refresh();
    }

    public void UpdateNew(ATVShowModel _model)
    {
        this.newShowPanel.model = _model;
        this.newShowPanel.Refresh();
    }

    public void UpdateHot(ATVShowModel _model)
    {
        this.hotShowPanel.model = _model;
        this.hotShowPanel.Refresh();
    }

    public void UpdateCategory(ATVCategoryModel _model)
    {
        this.channelPanel.model = _model;
        this.channelPanel.Refresh();
    }

    public void ShowIlkActivity()
    {
        this.activityHome.SetActive(false);
        this.activityIlk.SetActive(true);
        this.activityCache.SetActive(false);
        this.activityComments.SetActive(false);
        this.activitySettings.SetActive(false);

        // Each Show pushes again, even if the activity is already on top, so back may need several
        // presses.
        this.transition.Push(this.activityIlk);
    }

    public void UpdateIlk(ATVShowModel _model)
    {
        this.ilkPanel.model = _model;
        this.ilkPanel.Refresh();

        // Title and category id come from the last show; an empty model leaves them as they were.
        ATVShow show = _model.Last;
        if (null == show)
        {
            return;
        }

        // The category of the last listed show names the whole panel and gives the "id" stored on
        // it, so that id belongs to the last show's category.
        ATVShowModel.External es = _model.FindExternal(show.id);
        this.ilkTitle.text = es.category.name;
        this.ilkPanel.GetComponent<V3_UIData>().Set("id", es.category.id);
    }

    public void ShowCacheActivity()
    {
        this.activityHome.SetActive(false);
        this.activityIlk.SetActive(false);
        this.activityCache.SetActive(true);
        this.activityComments.SetActive(false);
        this.activitySettings.SetActive(false);

        this.transition.Push(this.activityCache);
    }

    public void UpdateCache(ATVShowModel _model)
    {
        this.cachePanel.model = _model;
        this.cachePanel.Refresh();
    }

    public void ShowCommentsActivity()
    {
        this.activityHome.SetActive(false);
        this.activityIlk.SetActive(false);
        this.activityCache.SetActive(false);
        this.activitySettings.SetActive(false);
        this.activityComments.SetActive(true);

        // The push comes before the reads below, so the comments activity is on the stack even if
        // those reads fail.
        this.transition.Push(this.activityComments);


        // Reads values stored on the activity's UIData beforehand, with empty and 0 as defaults.
        string showname = this.activityComments.GetComponent<V3_UIData>().Get<string>("showname", string.Empty);
        CAELog.LogTrace(this, "the showname on the comments activity is " + showname);
        this.commentsPanel.UpdateShowName(showname);
        int comment = this.activityComments.GetComponent<V3_UIData>().Get<int>("comments", 0);
        CAELog.LogTrace(this, "the comments's count on the comments activity is " + comment);
        // Both values must be stored with AddActivityData before this call; otherwise the header
        // shows an empty name and a count of 0.
        this.commentsPanel.UpdateTotle(comment);
    }

    public void UpdateComments(ATVCommentModel _model)
    {
        this.commentsPanel.model = _model;
        this.commentsPanel.Refresh();
    }

    public void ShowSettingsActivity()
    {
        this.activityHome.SetActive(false);
        this.activityIlk.SetActive(false);
        this.activityCache.SetActive(false);
        this.activityComments.SetActive(false);
        this.activitySettings.SetActive(true);

        this.transition.Push(this.activitySettings);
    }

    public void UpdateUserProfile(ATVUser _user)
    {
        this.userProfilePanel.model = _user;
        this.userProfilePanel.Refresh();
    }

    /// <summary>
    /// Only the front-ads view and the zone are swapped; the stacked activities and the back stack
    /// stay as they are.
    /// </summary>
    public void ShowFrontAdsActivity()
    {
        this.activityFrontAds.SetActive(true);
        this.activityZone.gameObject.SetActive(false);
    }

    public void UpdateFrontAds(ATVImageAdsModel _model)
    {
        // Requests only the first ad's picture, so the model needs at least one entry.
        this.frontAdsImage.Request(_model.ListAll()[0].url);
    }

    public void ShowZoneActivity()
    {
        this.activityFrontAds.SetActive(false);
        this.activityZone.gameObject.SetActive(true);
    }

    public void HideZoneActivity()
    {
        this.activityFrontAds.SetActive(false);
        this.activityZone.gameObject.SetActive(false);
    }

    public void OpenZoneHUDPanel()
    {
        this.zoneHUDPanel.SetActive(true);
    }

    public void CloseZoneHUDPanel()
    {
        this.zoneHUDPanel.SetActive(false);
    }

    public void OpenZoneCommentPage()
    {
        this.activityZone.commentPage.gameObject.SetActive(true);
    }

    public void CloseZoneCommentPage()
    {
        // The input is emptied before hiding, so the next OpenZoneCommentPage starts with no text.
        this.activityZone.input.value = string.Empty;
        this.activityZone.commentPage.gameObject.SetActive(false);
    }

    public void UpdateSubtitle(string _text)
    {
        this.subtitle.text = _text;
    }

    public void UpdatePromotion(ATVShowModel _model)
    {
        this.activityZone.UpdatePromotion(_model);
    }

    /// <summary>
    /// Both dialogs are turned off as well as the parent, so a later NotifyCleanCache or NotifyQuit
    /// shows only its own dialog.
    /// </summary>
    public void HideNotify()
    {
        this.notifyQuit.SetActive(false);
        this.notifyCleanCache.SetActive(false);
        // The dialogs share a parent; hiding it hides both, and each Notify method turns it back
        // on first.
        this.notifyCleanCache.transform.parent.gameObject.SetActive(false);
    }

    public void NotifyCleanCache()
    {
        // The parent comes first, since a child stays hidden while its parent is inactive,
        // whatever its own active flag.
        this.notifyCleanCache.transform.parent.gameObject.SetActive(true);
        this.notifyCleanCache.SetActive(true);
    }

    public void NotifyCommentSuccess()
    {
        // Only success clears the comment input; NotifyCommentFail changes nothing, so failed text
        // stays in place.
        this.commentsPanel.CleanInput();
    }

    public void NotifyCommentFail()
    {
    }

    public void NotifyQuit()
    {
        // Shares the parent with the clean-cache dialog; if that dialog is still active it shows
        // together with this one.
        this.notifyQuit.transform.parent.gameObject.SetActive(true);
        this.notifyQuit.SetActive(true);
    }

    public void ShowNewsPicture(Texture2D _tex)
    {
        // Assumes the zone has a child named "TVTexture"; without it this throws.
        GameObject bg = this.activityZone.transform.FindChild("TVTexture").gameObject;

        // The image object is active exactly while it holds a texture.
        if (null != _tex)
        {
            bg.SetActive(true);
            bg.GetComponent<UITexture>().mainTexture = _tex;
        }
        else
        {
            // A null texture clears the image and hides it.
            bg.GetComponent<UITexture>().mainTexture = null;
            bg.SetActive(false);
        }
    }
}
