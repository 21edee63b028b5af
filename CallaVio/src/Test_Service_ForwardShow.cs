/*
 * Runs the forward-show service once at startup. Start creates it through the service manager
 * under a fixed name, wires the success and failure callbacks, fills in the show, user, domain and
 * result parameters, and sends the request with this component as host. Each callback logs the
 * outcome and destroys the service by that same name.
 */
using UnityEngine;

public class Test_Service_ForwardShow : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		ATVRequestForwardShowService service = ATVServiceManager.Instance.Create<ATVRequestForwardShowService>( "ATVRequestForwardShowService" );
		service.OnFinish = new ATVAbstractHttpService.OnFinishDelegate( this.OnSuccess );
		service.OnFail = new ATVAbstractHttpService.OnFailDelegate( this.OnFail );
		service.param.showID = "show000001";
		service.param.userID = "user000001";
		service.param.domain = "WEIBO";
		service.param.result = "WEIBO-Result-Json";
		service.Request( this );	
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSuccess( ATVAbstractHttpService _service ) {
		ATVRequestForwardShowService service = _service as ATVRequestForwardShowService;
		Debug.Log( "[Response ForwardShow] : " + service.Response );
		ATVServiceManager.Instance.Destory( "ATVRequestForwardShowService" );
	}
	
	void OnFail( ATVAbstractHttpService _service ) {
		Debug.LogError( "[Error ForwardShow] : " + _service.Error );
		ATVServiceManager.Instance.Destory( "ATVRequestForwardShowService" );
	}
}
