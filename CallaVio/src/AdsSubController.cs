/*
 * Fetches the front ad for the show currently being played and hands it to the owning
 * ATVFrontAdsController. RefreshAdsImage reads that show from the key-value store and passes its
 * id to RequestFrontAds. RequestFrontAds gets a named HTTP service from the service manager and
 * sends the request. Each callback destroys that named service and then calls
 * parent.UpdateAdsImage, with the model on success or null on failure.
 */
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Util;
using UnityEngine;

public class AdsSubController {
    private ATVFrontAdsController parent;
//==============================================
//class constructor
//==============================================
    public AdsSubController(ATVFrontAdsController _parent) {
        parent = _parent;
    }

    public void Init() {
    }

    public void RefreshAdsImage() {
        // The null default means a missing key yields null here, which the check below handles.
        ATVShow v = CAEKVDB.Get<ATVShow>(ATVConst.PlayShow.obj, null);
        if (v == null) {
            CAELog.LogWarning(this, "Request Front Ads, but the showid is null");
            return;
        }

        RequestFrontAds(v.id);
    }

    public void RequestFrontAds(string _showid) {
        var service = ATVServiceManager.Instance.Create<ATVRequestFrontAdsService>("ATVRequestFrontAdsService");
        // If the manager hands back no service, nothing is sent and the parent is never called.
        if (service == null) {
            return;
        }
        service.OnFinish = delegate(ATVAbstractHttpService _service) {
            ATVRequestFrontAdsService frontAdsService = _service as ATVRequestFrontAdsService;
            ATVImageAdsModel model = frontAdsService.Model;
            // The model is read from the service before the service is destroyed by name.
            ATVServiceManager.Instance.Destory("ATVRequestFrontAdsService");
            parent.UpdateAdsImage(model);
        };
        // On failure the parent gets no model: the previous ad image stays on screen and the
        // show starts at once.
        service.OnFail = delegate(ATVAbstractHttpService _service) {
            CAELog.LogError(this, "Request Front Error : " + _service.Error);
            ATVServiceManager.Instance.Destory("ATVRequestFrontAdsService");
            parent.UpdateAdsImage(null);
        };
        // Both callbacks are attached before Request so they are in place whenever the response
        // arrives.
        service.param.showID = _showid;
        service.Request(parent.shell);
    }
}
