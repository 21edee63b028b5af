/*
 * Shows the login state of an ATVUser. With an empty id, it clears the picture, restores the
 * nickname text the label held at Awake, and shows only the login button. Otherwise it loads the
 * head picture, shows the nickname and shows only the logout button.
 */
using UnityEngine;
using CallaVio.UniCAE.Logger;

public class V3_UserProfilePanel : V3_AbstractPanel
{
    public WebImage userPict;
    public UILabel nickname;
    public GameObject loginBtn;
    public GameObject logoutBtn;

    public ATVUser model;
    private string invalidnickname;

    protected override void RefreshUI()
    {
        CAELog.LogDebug(this, "UpdateAuthState");

        if (string.IsNullOrEmpty(model.id))
        {
            CAELog.LogTrace(this, "No Login");
            userPict.Clear();
            nickname.text = invalidnickname;

            loginBtn.SetActive(true);
            logoutBtn.SetActive(false);
        }
        else
        {
            CAELog.LogTrace(this, "user id:" + model.id + " url:" + model.headURL);
            userPict.Request(model.headURL);
            nickname.text = model.nickname;

            loginBtn.SetActive(false);
            logoutBtn.SetActive(true);
        }
    }

    private void Awake()
    {
        this.invalidnickname = this.nickname.text;
        this.logoutBtn.SetActive(false);
    }
}
