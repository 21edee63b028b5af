using System;
using UnityEngine;
using CallaVio.UniCAE.Config;
using CallaVio.UniCAE.Logger;

namespace CallaVio.UniCAE.Update
{
    /// <summary>
    /// Asks the update service for the latest version and logs it with its changelog when it
    /// differs from CAEConstant.Value.app_version.
    /// </summary>
    public class ServiceUpdate : CAEIUpdate
    {
        /// <summary>
        /// Runs the request on an object of its own, since it may be called before any other
        /// MonoBehaviour is registered.
        /// </summary>
        public void AutoUpdate()
        {
            ATVRequestUpdateService service = new ATVRequestUpdateService();
            service.OnFinish = OnFinish;
            service.OnFail = (ATVAbstractHttpService _service) =>
            {
                CAELog.LogWarning(this, "Update check fail : " + _service.Error);
            };
            service.Request(new GameObject("CAEUpdate").AddComponent<Shell>());
        }

        /// <summary>
        /// Not called by the app.
        /// </summary>
        public void ForceUpdate()
        {
            throw new NotSupportedException("ForceUpdate");
        }

        private void OnFinish(ATVAbstractHttpService _service)
        {
            ATVUpdate update = (_service as ATVRequestUpdateService).Model.Item;
            if (update.version == CAEConstant.Value.app_version)
            {
                return;
            }

            CAELog.LogInfo(this, "New version : " + update.version);
            foreach (ATVChangelog log in update.logs)
            {
                CAELog.LogInfo(this, log.version + " : " + log.context);
            }
        }

        /// <summary>
        /// The object the request runs on.
        /// </summary>
        private class Shell : MonoBehaviour
        {
        }
    }
}
