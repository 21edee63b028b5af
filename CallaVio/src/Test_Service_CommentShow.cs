/*
 * On Start, creates a comment-show service through ATVServiceManager, fills its parameters with
 * fixed show, user and content strings, and sends the request. The finish callback logs the
 * response, the fail callback logs the error, and both destroy the service by the name it was
 * created under.
 */
using UnityEngine;

public class Test_Service_CommentShow : MonoBehaviour
{

    void Start()
    {
        ATVRequestCommentShowService svr = ATVServiceManager.Instance.Create<ATVRequestCommentShowService>("ATVRequestCommentShowService");
        svr.OnFinish = OnSuccess;
        svr.OnFail = OnFail;
        svr.param.showID = "show000001";
        svr.param.userID = "user000001";
        svr.param.content = "showcontent0000001";
        svr.Request(this);
    }

    void Update()
    {

    }

    private void OnSuccess(ATVAbstractHttpService _service)
    {
        ATVRequestCommentShowService svr = _service as ATVRequestCommentShowService;
        Debug.Log("[Response CommentShow] : " + svr.Response);
        ATVServiceManager.Instance.Destory("ATVRequestCommentShowService");
    }

    private void OnFail(ATVAbstractHttpService _service)
    {
        Debug.LogError("[Error CommentShow] : " + _service.Error);
        ATVServiceManager.Instance.Destory("ATVRequestCommentShowService");
    }
}
