using UnityEngine;

/// <summary>
/// Analytics events: every honor and carat change with the balance after it, and each new best
/// stage. Pure reporting; nothing reads a result.
/// </summary>
public class GoogleAvMgr : UnitySingleTon<GoogleAvMgr>
{
    // The store's tracking id is not part of the project; this is a placeholder.
    private const string TrackingId = "placeholder-tracking-id";

    private GoogleAnalytics m_Analytics;

    public void Initialize()
    {
        m_Analytics = new GoogleAnalytics(TrackingId);
        m_Analytics.StartSession();
    }

    /// <summary>
    /// Category "Honor", the spend type as action, the balance after the change as label and the
    /// amount as value.
    /// </summary>
    public void Honor(SpendType type, int amount, int total)
    {
        m_Analytics.LogEvent("Honor", type.ToString(), total.ToString(), amount);
    }

    /// <summary>
    /// Like Honor, for carats.
    /// </summary>
    public void Carat(SpendType type, int amount, int total)
    {
        m_Analytics.LogEvent("Carat", type.ToString(), total.ToString(), amount);
    }

    public void StageClear(int highStage)
    {
        m_Analytics.LogEvent("Stage", "Clear", highStage.ToString(), highStage);
    }
}
