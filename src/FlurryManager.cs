/*
 * Event analytics, used by GameManager.testAnalytics. No analytics SDK is linked: events are logged.
 */
using UnityEngine;

public class FlurryManager : MonoSingleton<FlurryManager>
{
    public static FlurryManager inst { get { return Instance; } }

    public void LogEvent(string _eventName, string _value)
    {
        Debug.Log(string.Format("Flurry: {0} = {1}", _eventName, _value));
    }
}
