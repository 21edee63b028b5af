using UnityEngine;

/// <summary>
/// Runs the show-detail service once at startup for one fixed show id. It logs the response or
/// error and destroys the service by its creation name in either callback.
/// </summary>
public class Test_Service_ShowDetail : MonoBehaviour {

	// Use this for initialization
	void Start () {

		ATVRequestShowDetailService service = ATVServiceManager.Instance.Create<ATVRequestShowDetailService>( "ATVRequestShowDetailService" );
		// These delegates wrap this component's handlers and are set before Request, so the
		// outcome has somewhere to go.
		service.OnFinish = new ATVAbstractHttpService.OnFinishDelegate( this.OnSuccess );
		service.OnFail = new ATVAbstractHttpService.OnFailDelegate( this.OnFail );
		service.param.showID = "show0000001";
		service.Request( this );
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSuccess( ATVAbstractHttpService _service ) {
		ATVRequestShowDetailService service = _service as ATVRequestShowDetailService;
		Debug.Log( "[Response ShowDetail] : " + service.Response );
		ATVServiceManager.Instance.Destory( "ATVRequestShowDetailService" );
	}
	
	void OnFail( ATVAbstractHttpService _service ) {
		Debug.LogError( "[Error ShowDetail] : " + _service.Error );
		ATVServiceManager.Instance.Destory( "ATVRequestShowDetailService" );
	}
}
