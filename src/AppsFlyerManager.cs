/*
 * Install/purchase analytics, used by GameManager.testAnalytics. No analytics SDK is linked: events
 * are logged.
 */
using UnityEngine;

public class AppsFlyerManager : MonoSingleton<AppsFlyerManager>
{
    public static AppsFlyerManager inst { get { return Instance; } }

    public void Purchase()
    {
        Debug.Log("AppsFlyer: purchase");
    }
}
