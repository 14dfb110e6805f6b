// Stands in for the analytics service, which is not rebuilt: screens and events are written to the log.
using UnityEngine;
using WelbeVel.Common;

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    public void CreateScreen(string name)
    {
        Debug.Log("[analytics] screen: " + name);
    }

    public void CreateEvent(string category, string action)
    {
        Debug.Log("[analytics] " + category + ": " + action);
    }
}
