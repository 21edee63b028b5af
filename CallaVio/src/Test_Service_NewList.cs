using UnityEngine;

/// <summary>
/// Runs the new-list service once at startup, requesting index 0 with offset 10. The response or
/// error is logged, and the service is destroyed by its creation name in either callback.
/// </summary>
public class Test_Service_NewList : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// The name string given here is the key later passed to Destory, so the two must stay
		// identical.
		ATVRequestNewListService service = ATVServiceManager.Instance.Create<ATVRequestNewListService>( "ATVRequestNewListService" );
		service.OnFinish = new ATVAbstractHttpService.OnFinishDelegate( this.OnSuccess );
		service.OnFail = new ATVAbstractHttpService.OnFailDelegate( this.OnFail );
		service.param.index = 0;
		service.param.offset = 10;
		service.Request( this );
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSuccess( ATVAbstractHttpService _service ) {
		ATVRequestNewListService service = _service as ATVRequestNewListService;
		Debug.Log( "[Response NewList] : " + service.Response );
		ATVServiceManager.Instance.Destory( "ATVRequestNewListService" );
	}
	
	void OnFail( ATVAbstractHttpService _service ) {
		ATVServiceManager.Instance.Destory( "ATVRequestNewListService" );
		Debug.LogError( "[Error NewList] : " + _service.Error );
	}
}
