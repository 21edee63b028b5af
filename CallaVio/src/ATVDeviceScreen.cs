/*
 * Static helpers set the screen orientation to ATVConst's landscape or portrait value and control
 * screen sleep. ToNervSleep keeps the screen awake at once. ToDefaultSleep starts a countdown that
 * Update, on an active instance, ends after 15 seconds by restoring the system sleep setting.
 */
using UnityEngine;

public class ATVDeviceScreen : MonoBehaviour
{
    private static float timer = 0f;
    private static bool sleepCountdown = false;

    void Update()
    {
        if (sleepCountdown)
        {
            // The fields are static, so every active instance adds its own frame time and more
            // than one instance shortens the wait.
            timer += Time.deltaTime;
            if (timer > 15f)
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                sleepCountdown = false; 
                timer = 0;
            }
        }
    }

    public static void ToLandscapes()
    {
        Screen.orientation = ATVConst.Landscapes;
    }

    public static void ToPortrait()
    {
        Screen.orientation = ATVConst.Portrait;
    }

    public static bool IsPortrait()
    {
        return (Screen.orientation == ATVConst.Portrait);
    }

    public static void ToNervSleep()
    {
        sleepCountdown = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public static void ToDefaultSleep()
    {
        // Each countdown starts from 0, whatever an earlier one that ToNervSleep cancelled had run.
        timer = 0f;
        sleepCountdown = true;
    }
}
