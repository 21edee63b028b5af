/*
 * Connects CAESocial login events to ATVHomeUIController. Init assigns, rather than adds, this
 * instance's handlers to CAESocial's four static callbacks, so any handler set earlier is
 * replaced. Init must run before logging in for the handlers to fire. Each outcome leads to
 * GetUserInfo, and the refresh handler copies the account into an ATVUser for the parent's
 * mediator.
 */
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Social;
using UnityEngine;

public class AuthorizeSubController {
    private ATVHomeUIController parent;
//==============================================
//class constructor
//==============================================
    public AuthorizeSubController(ATVHomeUIController _parent) {
        parent = _parent;
    }

    public void Init() {
        CAESocial.OnUserInfoRefresh = new CAESocial.OnCallBack(OnUserInfoRefresh);
        CAESocial.OnLoginSuccess = new CAESocial.OnCallBack(OnLoginSuccess);
        CAESocial.OnLoginFail = new CAESocial.OnCallBack(OnLoginFail);
        CAESocial.OnLogoutFinish = new CAESocial.OnCallBack(OnLogoutFinish);
    }

    public bool IsLogined() {
        CAESocialAccount caeAccount = CAESocial.account;
        // An account with a null or empty id counts as logged out. The account object itself is
        // read without a null check.
        if (string.IsNullOrEmpty(caeAccount.id)) {
            return false;
        }

        return true;
    }

    public void Login() {
        CAESocial.OpenLoginWidget();
    }

    public void Logout() {
        CAESocial.Logout();
    }

    public void RefreshUserProfile() {
        CAESocial.GetUserInfo();
    }

    private void OnUserInfoRefresh() {
        ATVUser v = new ATVUser();
        v.id = CAESocial.account.id;
        v.nickname = CAESocial.account.username;
        v.headURL = CAESocial.account.url;
        // CAESocial's username becomes nickname and url becomes headURL.
        parent.mediator.UpdateUserProfile(v);
    }

    private void OnLoginSuccess() {
        RefreshUserProfile();
    }

    private void OnLoginFail() {
        // The profile is refreshed before logging out, and if the logout completes, OnLogoutFinish
        // asks for it again.
        RefreshUserProfile();
        Logout();
    }

    private void OnLogoutFinish() {
        RefreshUserProfile();
    }
}
