using UnityEngine;

/// <summary>
/// Runs the like-show service once at startup with a fixed show, a fixed user and a like value of
/// 1. Responses and errors are logged, and both callbacks destroy the service by the name it was
/// created under.
/// </summary>
public class Test_Service_LikeShow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		ATVRequestLikeShowService service = ATVServiceManager.Instance.Create<ATVRequestLikeShowService>( "ATVRequestLikeShowService" );
		service.OnFinish = new ATVAbstractHttpService.OnFinishDelegate( this.OnSuccess );
		service.OnFail = new ATVAbstractHttpService.OnFailDelegate( this.OnFail );
		service.param.showID = "show000001";
		service.param.userID = "user000001";
		service.param.likeValue = 1;
		service.Request( this );	
		
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSuccess( ATVAbstractHttpService _service ) {
		// The as-cast succeeds only for the service built in Start, and Response is read from that
		// typed instance.
		ATVRequestLikeShowService service = _service as ATVRequestLikeShowService;
		Debug.Log( "[Response LikeShow] : " + service.Response );
		ATVServiceManager.Instance.Destory( "ATVRequestLikeShowService" );
	}
	
	void OnFail( ATVAbstractHttpService _service ) {
		Debug.LogError( "[Error LikeShow] : " + _service.Error);
		ATVServiceManager.Instance.Destory( "ATVRequestLikeShowService" );
	}
}
