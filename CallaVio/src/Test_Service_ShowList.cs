/*
 * On Start, builds a show-list request through the service manager, hooks both callbacks, sets its
 * parameters and sends it; each callback logs the outcome and destroys the service.
 */
using UnityEngine;

public class Test_Service_ShowList : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// The key string here must match the one both callbacks pass to Destory, or they will not
		// release this service.
		ATVRequestShowListService service = ATVServiceManager.Instance.Create<ATVRequestShowListService>( "ATVRequestShowListService" );
		service.OnFinish = new ATVAbstractHttpService.OnFinishDelegate( this.OnSuccess );
		service.OnFail = new ATVAbstractHttpService.OnFailDelegate( this.OnFail );
		// Sends a category plus paging, with index 0 and offset 10.
		service.param.categoryId = "category000001";
		service.param.index = 0;
		service.param.offset = 10;
		service.Request( this );
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSuccess( ATVAbstractHttpService _service ) {
		ATVRequestShowListService service = _service as ATVRequestShowListService;
		Debug.Log( "[Response ShowList] : " + service.Response );
		ATVServiceManager.Instance.Destory( "ATVRequestShowListService" );
	}
	
	void OnFail( ATVAbstractHttpService _service ) {
		Debug.LogError( "[Error ShowList] : " + _service.Error );
		ATVServiceManager.Instance.Destory( "ATVRequestShowListService" );
	}
}
