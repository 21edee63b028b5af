/*
 * Logs Awake and Start, then asks the WebImage held in the public field to request one image
 * address.
 */
using UnityEngine;

public class Test_WebImage : MonoBehaviour {
	
	public WebImage webImage;
	
	void Awake() {
		Debug.Log( "Awake" );
	}
	
	// Use this for initialization
	void Start () {
		Debug.Log( "Start" );
		
		webImage.Request( "http://images.example/avatar/50/0" );	
	}
}
