/*
 * On Start, a coroutine builds a GET query for the Weibo users/show endpoint from the inspector's
 * uid and accessToken. It waits for the WWW request to finish, then logs either the error or the
 * response text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Test_OpenPlatform_UserInfo : MonoBehaviour
{
    public string uid;
    public string accessToken;

    void Start()
    {
        StartCoroutine(RequestGet());
    }
	
    void Update()
    {
    }

    IEnumerator RequestGet()
    {

        Dictionary<string, object> paramsDict = new Dictionary<string, object>();
        paramsDict.Add("uid", uid);
        paramsDict.Add("access_token", accessToken);

        string url = "https://api.weibo.com/2/users/show.json";

        if (paramsDict.Count > 0)
        {
            url += "?";
        }

        foreach (string k in paramsDict.Keys)
        {
            // Each pair ends with '&', so the URL keeps a trailing '&', as in
            // "?uid=1&access_token=abc&".
            url += k + "=" + paramsDict[k] + "&";
        }

        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("[ERROR] " + www.error);

        }
        else
        {
            Debug.Log("[Response] " + www.text);
        }

        
    }
}
