/*
 * Turns JSON responses for login, logout and user info into updates of CAESocial state and calls
 * to its callbacks. Each response is logged at debug level before it is parsed.
 */
using UnityEngine;
using CallaVio.UniCAE.Social;
using LitJson;
using CallaVio.UniCAE.Logger;

public class CAESocialObj : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
	
	}

    // Update is called once per frame
    void Update ()
    {
	}

    void OnLoginCallBack(string _response)
    {
        this.LogDebug(_response);
        JsonData response = JsonMapper.ToObject(_response);

        int error;

        error = (int)response["errcode"];
        
        // Both 0 and 200 count as success; any other errcode fires OnLoginFail instead.
        if (0 == error || 200 == error)
        {
            if (null != CAESocial.OnLoginSuccess) CAESocial.OnLoginSuccess();
        }
        else
        {
            if (null != CAESocial.OnLoginFail) CAESocial.OnLoginFail();
        }
    }

    void OnLogoutCallBack(string _response)
    {
        this.LogDebug(_response);

        if (null != CAESocial.OnLogoutFinish) CAESocial.OnLogoutFinish();
    }

    void OnGetUserInfo(string _response)
    {
        this.LogDebug(_response);
        JsonData response = JsonMapper.ToObject(_response);

        int error;

        error = (int)response["errcode"];
        
        // On success the account takes username, usid and url from the response; on any other code
        // all three are set to empty strings.
        if (0 == error || 200 == error)
        {
            CAESocial.account.username = (string)response["username"];
            CAESocial.account.id = (string)response["usid"];
            CAESocial.account.url = (string)response["url"];
        }
        else
        {
            CAESocial.account.username = string.Empty;
            CAESocial.account.id = string.Empty;
            CAESocial.account.url = string.Empty;
        }

        // The refresh callback runs after the account fields change in either branch, so handlers
        // see the new values.
        if (null != CAESocial.OnUserInfoRefresh) CAESocial.OnUserInfoRefresh();
    }
}
