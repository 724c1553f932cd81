// Stand-in for a Google Analytics-style event logger (a tracker for one tracking id): StartSession
// opens the session and LogEvent sends an event of category, action, label and value. Both are
// printed instead of sent.

using UnityEngine;

public class GoogleAnalytics
{
    private string m_TrackingId;

    public GoogleAnalytics(string trackingId)
    {
        m_TrackingId = trackingId;
    }

    public void StartSession()
    {
        Debug.Log("[Analytics] " + m_TrackingId + " session started");
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("[Analytics] " + m_TrackingId + " event " + category + " / " + action + " / " + label + " / " + value);
    }
}
