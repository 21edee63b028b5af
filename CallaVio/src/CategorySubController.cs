/*
 * Loads the category list through a named HTTP service and passes it to the home UI mediator.
 * categoryModel keeps the model from the most recent successful response. A failure only logs and
 * destroys the service, leaving categoryModel and the mediator untouched.
 */
using CallaVio.UniCAE.Logger;

public class CategorySubController {
    private ATVHomeUIController parent;
//==============================================
//class constructor
//==============================================
    public CategorySubController(ATVHomeUIController _parent) {
        parent = _parent;
    }

    private ATVCategoryModel categoryModel { get; set; }

    public void Init() {
    }

    public void RefreshCategoryList() {
        RequestCategoryList();
    }

    private void RequestCategoryList() {
        var request =
            ATVServiceManager.Instance.Create<ATVRequestCategoryListService>("ATVRequestCategoryListService");
        request.OnFinish = delegate(ATVAbstractHttpService _service) {
            ATVRequestCategoryListService service = _service as ATVRequestCategoryListService;
            // The model is stored before the service is destroyed, because it is read from that
            // service.
            categoryModel = service.Model;

            CAELog.LogTrace(this,
                string.Format("Response[{0}]: {1}", ATVConf.Service.Category, service.Response));

            // The service is destroyed by name only after its Model and Response have been read.
            ATVServiceManager.Instance.Destory("ATVRequestCategoryListService");

            parent.mediator.UpdateCategoryList(categoryModel);
        };
        request.OnFail = delegate(ATVAbstractHttpService _service) {
            CAELog.LogError(this, _service.Error);
            // The mediator is not told of a failure.
            ATVServiceManager.Instance.Destory("ATVRequestCategoryListService");
        };
        request.Request(parent.shell);
    }
}
