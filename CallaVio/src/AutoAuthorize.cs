/*
 * Chooses between signing in and signing up for the given MonoBehaviour, depending on whether the
 * key chain holds an "authUserID" key.
 */
using UnityEngine;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Storage;
using CallaVio.UniCAE.Config;

public class AutoAuthorize
{
    // -- Methods -- //
    public void Run(MonoBehaviour _monoObj)
    {
        if (CAEKeyChain.HasKey("authUserID"))
        {
            SignInAtSG(_monoObj);
        }
        else
        {
            SignUpAtSG(_monoObj);
        }
    }

    private void SignUpAtSG(MonoBehaviour _monoObj)
    {
    }

    private void SignInAtSG(MonoBehaviour _monoObj)
    {
    }
}
