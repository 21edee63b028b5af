/*
 * On Start, creates a category-list service through ATVServiceManager under a fixed name, hooks
 * its finish and fail callbacks, and sends the request. Either callback logs the outcome and
 * destroys the service by that same name.
 */
using UnityEngine;

public class Test_Service_CategoryList : MonoBehaviour
{

    void Start()
    {
        ATVRequestCategoryListService svr = ATVServiceManager.Instance.Create<ATVRequestCategoryListService>("ATVRequestCategoryListService");
        svr.OnFinish = OnSuccess;
        svr.OnFail = OnFail;
        svr.Request(this);
    }

    void Update()
    {

    }

    private void OnSuccess(ATVAbstractHttpService _service)
    {
        ATVRequestCategoryListService svr = _service as ATVRequestCategoryListService;
        Debug.Log("[Response Category] : " + svr.Response);
        // The name must match the one given to Create.
        ATVServiceManager.Instance.Destory("ATVRequestCategoryListService");
    }

    private void OnFail(ATVAbstractHttpService _service)
    {
        Debug.LogError("[Error Category] : " + _service.Error);
        ATVServiceManager.Instance.Destory("ATVRequestCategoryListService");
    }
}
