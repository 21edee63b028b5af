/*
 * Boots the application. Awake initialises constants, analytics and auto-update and writes the
 * version label. Start registers the instance, clears the history, show and web-image cache
 * domains when the stored version code is missing or older, then builds a state machine of three
 * states that starts at "mainui". Unity's Update, LateUpdate and OnGUI calls are forwarded to that
 * state machine, and OnDestroy releases analytics.
 */
using UnityEngine;
using CallaVio.UniCAE.Analytics;
using CallaVio.UniCAE.Config;
using CallaVio.UniCAE.Update;
using CallaVio.UniCAE.Util;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Storage;

public class App : MonoBehaviour
{
    public CAEConstantObj caeConstantObj;
    public UILabel VersionLabel;

    /// <summary>
    /// The instance registered in Start, under the name its callers read.
    /// </summary>
    public static App Obj { get { return CAEMono<App>.Obj; } }

    private AutoAuthorize autoAuthorize;
    private ATVFSMSandbox fsmSandbox;

    void Awake()
    {
        this.caeConstantObj.Init();
        InitilizeUniCAE();
        SetConstantToUILabel();
    }

    void Start()
    {
        // This is registered in Start, not Awake, so App.Obj returns this instance only after
        // Start has run.
        CAEMono<App>.Obj = this;

        this.CheckVersion();
        RunLogic();
    }

    void Update()
    {
        if (null != fsmSandbox)
        {
            fsmSandbox.Update();
        }
    }

    void LateUpdate()
    {
        if (null != fsmSandbox)
        {
            fsmSandbox.LateUpdate();
        }
    }

    void OnGUI()
    {
        if (null != fsmSandbox)
        {
            fsmSandbox.Draw();
        }
    }

    /// <summary>
    /// Unity calls it when the App object is destroyed, the application quitting included.
    /// </summary>
    void OnDestroy()
    {
        CAEAnalytics.Release();
    }

    private void CheckVersion()
    {
        if (CAEKeyChain.HasKey("versioncode"))
        {
            int version = CAEKeyChain.GetInt("versioncode");
            // An equal or newer stored code leaves the caches alone; for example, a stored 3
            // against 3 returns here, while a stored 2 against 3 goes on to clear.
            if (version >= ATVConst.versioncode)
            {
                return;
            }
        }

        CAELog.LogInfo(this, "Clear the cache domain");

        // The new code is stored with the clear, so later launches of the same build skip it.
        CAEKeyChain.SetInt("versioncode", ATVConst.versioncode);
        CAECache.ClearDomain(ATVConf.CacheDomain.History);
        CAECache.ClearDomain(ATVConf.CacheDomain.Show);
        CAECache.ClearDomain(ATVConf.CacheDomain.WebImage);
    }

    private void RunLogic()
    {
        CAELog.LogTrace(this, "All GameObject is loaded, start run logic!");
        fsmSandbox = new ATVFSMSandbox();

        // All three states are created, but only "mainui" is passed to SetStartState.
        ATVAbstractFSMState startState = fsmSandbox.Create<ATVMainUIFSMState>("mainui");
        fsmSandbox.Create<ATVShowFSMState>("show");
        fsmSandbox.Create<ATVFrontAdsFSMState>("frontads");

        this.fsmSandbox.SetStartState(startState);
    }

    private void InitilizeUniCAE()
    {
        CAEAnalytics.UseSettings(CAEConstant.Value);
        CAEAnalytics.Initialize();
        CAEUpdate.AutoUpdate();
    }

    private void SetConstantToUILabel()
    {
        if (null == this.VersionLabel)
        {
            // A missing label only logs a warning, and Awake goes on.
            CAELog.LogWarning(this, "UILable is null");
            return;
        }

        this.VersionLabel.text = "Ver " + CAEConstant.Value.app_version;
    }
}
