// Stand-in for the Google Analytics v4 plugin (analytics service): a component that prints what it would record.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("GA: session started");
    }

    public void StopSession()
    {
        Debug.Log("GA: session stopped");
    }

    public void LogScreen(string title)
    {
        Debug.Log("GA: screen " + title);
    }

    public void LogException(string description, bool isFatal)
    {
        Debug.Log("GA: exception " + description.Split('\n')[0]);
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("GA: event " + category + " " + action + " " + label + " " + value);
    }
}
