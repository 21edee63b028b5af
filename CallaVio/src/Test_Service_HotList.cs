/*
 * Runs the hot-list service once at startup. Start creates it through the service manager, wires
 * the callbacks and requests index 0 with offset 10. Each callback releases the service under the
 * name it was created with.
 */
using UnityEngine;

public class Test_Service_HotList : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
		ATVRequestHotListService service = ATVServiceManager.Instance.Create<ATVRequestHotListService>( "ATVRequestHotListService" );
		service.OnFinish = new ATVAbstractHttpService.OnFinishDelegate( this.OnSuccess );
		service.OnFail = new ATVAbstractHttpService.OnFailDelegate( this.OnFail );
		service.param.index = 0;
		service.param.offset = 10;
		// The callbacks are assigned before this call, so they are already in place when the
		// outcome is reported.
		service.Request( this );
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSuccess( ATVAbstractHttpService _service ) {
		ATVRequestHotListService service = _service as ATVRequestHotListService;
		Debug.Log( "[Response HotList] : " + service.Response );
		ATVServiceManager.Instance.Destory( "ATVRequestHotListService" );
	}
	
	void OnFail( ATVAbstractHttpService _service ) {
		ATVServiceManager.Instance.Destory( "ATVRequestHotListService" );
		Debug.LogError( "[Error HotList] : " + _service.Error );
	}
}
