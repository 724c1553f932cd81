/*
 * Shows a short system message that pops in, stays for 2 seconds times NowTimeScale, then shrinks
 * away and hides itself. Initialize caches the background sprite and message label and hides the
 * panel, SetActive(true) restarts the whole sequence, and SetActive(false) only moves the panel
 * off screen.
 */
using UnityEngine;


public class UISystemCommentPopup
{
    private UIPanel m_PopupPanel;
    private UISprite m_BGSprite;
    private UILabel m_MessageLabel;

    public bool Initialize()
    {
        m_PopupPanel = GameObject.Find("System Comment Popup Panel").GetComponent<UIPanel>();
        foreach (Transform child in m_PopupPanel.gameObject.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "BG Sprite":
                    m_BGSprite = child.GetComponent<UISprite>();
                    break;

                case "Message Label":
                    m_MessageLabel = child.GetComponent<UILabel>();
                    break;
            }
        }
        m_PopupPanel.gameObject.SetActive(false);
        return true;
    }

    /// <summary>
    /// True while the panel object itself is active, which includes the off-screen state.
    /// </summary>
    public bool Active
    {
        get { return m_PopupPanel.gameObject.activeSelf; }
    }

    public bool SetActive(bool isActive, string message = "")
    {
        if (isActive)
        {
            // A new message during a running one cancels the tweens on both objects, including the
            // delayed hide attached to the panel, so the earlier timer cannot shrink the new
            // message early.
            if (Active)
            {
                LeanTween.cancel(m_PopupPanel.gameObject);
                LeanTween.cancel(m_BGSprite.gameObject);
            }

            m_PopupPanel.gameObject.SetActive(isActive);
            // Resets x to 0 to undo the off-screen move made by SetActive(false), keeping the
            // current y.
            m_PopupPanel.transform.localPosition = new Vector3(0f, m_PopupPanel.transform.localPosition.y, 0f);
            m_MessageLabel.text = message;

            m_BGSprite.transform.localScale = Vector3.zero;
            LeanTween.scale(m_BGSprite.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack);

            // With NowTimeScale 1, the sprite grows for 0.3 s, the hide starts 2 s after the call
            // and shrinks it for 0.15 s, so the message is gone about 2.15 s after showing; on
            // completion the text is cleared and the panel is deactivated.
            LeanTween.delayedCall(m_PopupPanel.gameObject, 2f * SingleTon<PlayerMgr>.Instance.NowTimeScale, () =>
            {
                LeanTween.scale(m_BGSprite.gameObject, Vector3.zero, 0.15f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.linear).setOnComplete(()=>
                {
                    m_MessageLabel.text = string.Empty;
                    m_PopupPanel.gameObject.SetActive(false);
                });                
            });
        }
        else
        {
            // Does not deactivate the panel. It moves it off screen to x -4000, so Active stays
            // true and the pending hide still runs; the next message moves it back to x 0.
            m_PopupPanel.transform.localPosition = new Vector3(-4000f, m_PopupPanel.transform.localPosition.y, 0f);
        }
        return true;
    }
}
