/*
 * Shows a single-button message popup. Initialize binds the child widgets by name and hides the
 * panel. SetActive(true) fills the text, plays a scale-in tween and pushes the popup on
 * UIActiveMgr's stack, and the Yes button closes it. A second message passed as nextMsg is kept in
 * m_NextMsg, and Close shows it right after the first is dismissed, so two messages can be chained
 * through one popup.
 */
using UnityEngine;
using System;

public class UIOnePopup : UIBase
{
    private UIPanel m_ObjectPanel;

    private UILabel m_MessageLabel;
    private UISprite m_YesSprite;
    private UILabel m_YesLabel;

    /// <summary>
    /// Message queued for display after the current one closes; an empty string means nothing
    /// follows.
    /// </summary>
    public string m_NextMsg;

    public override bool Initialize()
    {
        MainPanel = GameObject.Find("One Panel").GetComponent<UIPanel>();

        foreach (Transform item in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (item.name)
            {
                case "Object Panel":
                    m_ObjectPanel = item.gameObject.GetComponent<UIPanel>();
                    break;

                case "Message Label":
                    m_MessageLabel = item.GetComponent<UILabel>();
                    break;

                case "Yes Sprite":
                    m_YesSprite = item.GetComponent<UISprite>();
                    UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
                    break;

                case "Yes Label":
                    m_YesLabel = item.GetComponent<UILabel>();
                    break;
            }
        }

        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;

        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        
    }

    public bool SetActive(bool isActive, string message = "", string nextMsg = "")
    {
        if (isActive)
        {
            m_NextMsg = nextMsg;

            m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016);

            MainPanel.gameObject.SetActive(isActive);
            // Scale starts at zero so the tween below grows the box from nothing; the duration is
            // 0.3 times NowTimeScale, for example 0.6 when NowTimeScale is 2.
            m_ObjectPanel.transform.localScale = Vector3.zero;

            m_MessageLabel.text = message;

            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();

            Close();
        }

        return true;
    }

    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Yes Sprite":
                SetActive(false);
                break;
        }
    }
    public override bool Close()
    {
        base.Close();

        // Reopening passes only one message, so nextMsg defaults to empty and overwrites
        // m_NextMsg, which ends the chain after one follow-up.
        if (m_NextMsg != string.Empty)
        {
            SetActive(true, m_NextMsg);
        }

        return true;
    }
}
