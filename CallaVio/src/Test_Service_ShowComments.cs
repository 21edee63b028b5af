using UnityEngine;

/// <summary>
/// Sends no request, because both Start and Update have empty bodies.
/// </summary>
public class Test_Service_ShowComments : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
