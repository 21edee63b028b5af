using UnityEngine;

/// <summary>
/// Runs the update service once at startup and logs its response or error. The service is built
/// directly with new instead of through the service manager, so no callback destroys it.
/// </summary>
public class Test_Service_Update : MonoBehaviour {

	ATVRequestUpdateService service = new ATVRequestUpdateService();
	
	// Use this for initialization
	void Start () {
		
		service.OnFinish = new ATVAbstractHttpService.OnFinishDelegate( this.OnSuccess );
		service.OnFail = new ATVAbstractHttpService.OnFailDelegate( this.OnFail );
		service.Request( this );
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnSuccess( ATVAbstractHttpService _service ) {
		ATVRequestUpdateService service = _service as ATVRequestUpdateService;
		Debug.Log( "[Response Update] : " + service.Response );
	}
	
	void OnFail( ATVAbstractHttpService _service ) {
		Debug.LogError( "[Error Update] : " + _service.Error );
	}
}
