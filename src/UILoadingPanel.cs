/*
 * Shows and hides a loading overlay whose black background grows from nothing to full size or
 * shrinks back, with an optional callback when the animation ends. Initialize caches the panels by
 * name and hides the overlay. SetActive then drives both directions through one tween callback
 * that scales the background uniformly.
 */
using UnityEngine;

public class UILoadingPanel
{
    private UIPanel m_PopupPanel;
    private UIPanel m_BlackBGPanel;
    private UIPanel m_ObjectPanel;

    public bool Initialize()
    {
        m_PopupPanel = GameObject.Find("Loading Panel").GetComponent<UIPanel>();

        Transform[] panel = m_PopupPanel.gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < panel.Length; i++)
        {
            switch (panel[i].name)
            {
                case "Object Panel":
                    m_ObjectPanel = panel[i].gameObject.GetComponent<UIPanel>();
                    break;
                case "Black BG Panel":
                    m_BlackBGPanel = panel[i].gameObject.GetComponent<UIPanel>();
                    break;
            }
        }

        m_PopupPanel.gameObject.SetActive(false);

        return true;
    }

    /// <summary>
    /// True while the overlay's root object is active, which includes the whole closing tween.
    /// </summary>
    public bool Active
    {
        get
        {
            return m_PopupPanel.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Both directions run 0.8 seconds times PlayerMgr's time scale. On open the overlay is shown
    /// at once and onComplete is handed straight to the tween. On close the object panel vanishes
    /// immediately, and the root is deactivated only when the shrink ends, just before onComplete
    /// runs. Always returns true.
    /// </summary>
    public bool SetActive(bool isActive, System.Action onComplete = null)
    {
        System.Action<float> lerpAction = (value) =>
        {
            m_BlackBGPanel.transform.localScale = new Vector3(value, value, value);
        };

        if (isActive)
        {
            m_BlackBGPanel.transform.localScale = Vector3.zero;
            m_PopupPanel.gameObject.SetActive(isActive);
            m_ObjectPanel.gameObject.SetActive(true);

            LeanTween.value(m_PopupPanel.gameObject, lerpAction, 0, 1, 0.8f * SingleTon<PlayerMgr>.Instance.NowTimeScale)
                     .setOnComplete(onComplete);
        }
        else
        {
            m_ObjectPanel.gameObject.SetActive(false);

            LeanTween.value(m_PopupPanel.gameObject, lerpAction, 1, 0, 0.8f * SingleTon<PlayerMgr>.Instance.NowTimeScale)
                     .setOnComplete(() =>
                     {
                         m_PopupPanel.gameObject.SetActive(false);
                         if (onComplete != null)
                             onComplete();
                     });
        }

        return true;
    }
}
