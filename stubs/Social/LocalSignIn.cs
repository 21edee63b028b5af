// Stand-in for the sign-in SDK behind CAEISocial: one local account, answers sent to the receiver object.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.StandIn;

namespace CallaVio.UniCAE.Social
{
    /// <summary>
    /// Signs in one local account whose id, nickname and picture come from the environment
    /// variables SOCIAL_USER_ID, SOCIAL_USER_NAME and SOCIAL_USER_PICT, and answers each call as
    /// the SDK does: the named callback is sent to the named receiver object with a JSON reply.
    /// </summary>
    internal class LocalSignIn : CAEISocial
    {
        private bool loggedIn;
        private Dictionary<string, string> shareContents = new Dictionary<string, string>();

        /// <summary>
        /// Replies {"errcode":0}.
        /// </summary>
        public void OpenLoginWidget(string _receiverObj, string _receiverFunction)
        {
            loggedIn = true;
            Answer(_receiverObj, _receiverFunction, Reply(0));
        }

        /// <summary>
        /// Not called by the app.
        /// </summary>
        public void OpenAuthWidget()
        {
            throw new NotSupportedException("OpenAuthWidget");
        }

        /// <summary>
        /// Replies {"errcode":0}.
        /// </summary>
        public void Logout(string _receiverObj, string _receiverFunction)
        {
            loggedIn = false;
            Answer(_receiverObj, _receiverFunction, Reply(0));
        }

        /// <summary>
        /// Replies {"errcode":0,"usid":…,"username":…,"url":…} while logged in, and
        /// {"errcode":401,"errmsg":"not logged in"} otherwise.
        /// </summary>
        public void GetUserInfo(string _receiverObj, string _receiverFunction)
        {
            Dictionary<string, object> reply = Reply(loggedIn ? 0 : 401);
            if (loggedIn)
            {
                reply["usid"] = Setting("SOCIAL_USER_ID", "local0001");
                reply["username"] = Setting("SOCIAL_USER_NAME", "Local User");
                reply["url"] = Setting("SOCIAL_USER_PICT", "http://images.example/avatar/50/0");
            }
            else
            {
                reply["errmsg"] = "not logged in";
            }
            Answer(_receiverObj, _receiverFunction, reply);
        }

        /// <summary>
        /// Keeps _content under _tag until the share widget opens.
        /// </summary>
        public void AddShareContent(string _tag, string _content)
        {
            shareContents[_tag] = _content;
        }

        /// <summary>
        /// Prints what would be shared, then forgets it.
        /// </summary>
        public void OpenShareWidget()
        {
            foreach (KeyValuePair<string, string> content in shareContents)
            {
                Debug.Log("[Share] " + content.Key + " : " + content.Value);
            }
            shareContents.Clear();
        }

        private static Dictionary<string, object> Reply(int _errcode)
        {
            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["errcode"] = _errcode;
            return reply;
        }

        private static string Setting(string _name, string _default)
        {
            string value = Environment.GetEnvironmentVariable(_name);
            return string.IsNullOrEmpty(value) ? _default : value;
        }

        /// <summary>
        /// Sends _function with the reply's JSON text to the live object named _receiverObj.
        /// </summary>
        private static void Answer(string _receiverObj, string _function, Dictionary<string, object> _reply)
        {
            foreach (GameObject root in EngineHost.Roots)
            {
                GameObject receiver = Find(root.transform, _receiverObj);
                if (receiver != null)
                {
                    receiver.SendMessage(_function, JsonMapper.ToJson(_reply));
                    return;
                }
            }
            Debug.LogWarning("[Social] no object named " + _receiverObj);
        }

        private static GameObject Find(Transform _parent, string _name)
        {
            if (_parent.name == _name)
            {
                return _parent.gameObject;
            }
            foreach (Transform child in _parent)
            {
                GameObject found = Find(child, _name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
