/*
 * Posts comments for a show and loads that show's comments in pages of 15 through named HTTP
 * services, then hands the result to the home UI mediator. currentShowID keeps the last non-empty
 * show id, so a refresh called with a null or empty id reuses it. commentsModel builds up across
 * pages: a response to index 0 replaces it, and any other index appends to it. After a successful
 * post the list is reloaded from index 0 and V3_GuiAppearance is told of success. After a failed
 * post it is told of failure instead. The private On* handlers go through the same paths using
 * currentShowID.
 */
using System.Collections.Generic;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Social;
using CallaVio.UniCAE.Util;
using UnityEngine;

public class CommentSubController {
    private ATVHomeUIController parent;
    private ATVCommentModel commentsModel;
    private string currentShowID;
//==============================================
//class constructor
//==============================================
    public CommentSubController(ATVHomeUIController _parent) {
        parent = _parent;
    }

    public void Init() {
    }

    public void SubmitComment(string _showID, string _content) {
        RequestCommentShow(_showID, _content);
    }

    public void RefreshLatest(string _showID) {
        if (!string.IsNullOrEmpty(_showID)) {
            currentShowID = _showID;
        }
        // Always starts from index 0, so the comments already held are replaced rather than added
        // to.
        RequestShowComments(currentShowID, 0);
    }

    public void RefreshEarly(string _showID) {
        if (!string.IsNullOrEmpty(_showID)) {
            currentShowID = _showID;
        }
        // Older comments are fetched from the last one held; with none held yet (commentsModel is
        // null until a page has loaded) it asks for the first page.
        RequestShowComments(currentShowID, commentsModel != null && commentsModel.Last != null ? commentsModel.Last.index : 0);
    }

    private void RequestCommentShow(string _showID, string _content) {
        // With an empty show id or empty content, nothing is sent and neither notice is shown.
        if (string.IsNullOrEmpty(_showID) || string.IsNullOrEmpty(_content)) {
            return;
        }
        var request = ATVServiceManager.Instance.Create<ATVRequestCommentShowService>("ATVRequestCommentShowService");
        request.OnFinish = delegate(ATVAbstractHttpService _service) {
            ATVRequestCommentShowService service = _service as ATVRequestCommentShowService;

            CAELog.LogTrace(this,
                string.Format("Response[{0}]: {1}", ATVConf.Service.ShowComment, service.Response));
            ATVServiceManager.Instance.Destory("ATVRequestCommentShowService");
            CAEMono<V3_GuiAppearance>.Obj.NotifyCommentSuccess();
            // The reload uses the show id that was posted, taken from the request's param, and
            // leaves currentShowID unchanged.
            RequestShowComments(service.param.showID, 0);
        };
        request.OnFail = delegate(ATVAbstractHttpService _service) {
            CAELog.LogError(this, _service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestCommentShowService");
            CAEMono<V3_GuiAppearance>.Obj.NotifyCommentFail();
        };
        // Account details are read when the request is built, so they are whatever CAESocial holds
        // at that moment.
        CAESocialAccount account = CAESocial.account;
        request.param.showID = _showID;
        request.param.userID = account.id;
        request.param.content = _content;
        request.param.nickname = account.username;
        request.param.pict = account.url;
        request.Request(parent.shell);
    }

    private void RequestShowComments(string _id, int _startIndex) {
        var request =
            ATVServiceManager.Instance.Create<ATVRequestShowCommentsService>("ATVRequestShowCommentsService");
        request.OnFinish = delegate(ATVAbstractHttpService _service) {
            ATVRequestShowCommentsService service = _service as ATVRequestShowCommentsService;
            // A non-zero index only comes from RefreshEarly, when commentsModel already holds a
            // Last entry. For example, if Last.index is 30, the request asks from 30 and the new
            // page is appended.
            if (service.param.index == 0) {
                commentsModel = service.Model;
            } else {
                commentsModel.Append(service.Model);
            }

            CAELog.LogTrace(this,
                string.Format("Response[{0}]: {1}", ATVConf.Service.ShowComments, service.Response));

            ATVServiceManager.Instance.Destory("ATVRequestShowCommentsService");
            // requestIndex is set after the merge, so the mediator can tell whether the update
            // started from 0.
            commentsModel.requestIndex = service.param.index;
            parent.mediator.UpdateComments(commentsModel);
        };
        request.OnFail = delegate(ATVAbstractHttpService _service) {
            CAELog.LogError(ToString(), _service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestShowCommentsService");
        };
        request.param.showID = _id;
        request.param.index = _startIndex;
        // Page size: each request asks for up to 15 comments starting at index.
        request.param.offset = 15;
        request.Request(parent.shell);
    }

    private void OnSubmitCommentClick(object _data) {
        // The data must be a Dictionary<string, object> holding a "content" key, or the cast or
        // lookup throws. The show id comes from currentShowID, not from the data.
        Dictionary<string, object> data = (Dictionary<string, object>)_data;
        string showID = currentShowID;
        string content = data["content"].ToString();
        RequestCommentShow(showID, content);
    }

    private void OnRefreshLatest() {
        RefreshLatest(currentShowID);
    }

    private void OnRefreshEarly() {
        RefreshEarly(currentShowID);
    }
}
