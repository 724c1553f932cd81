/*
 * Shows a short achievement notice that fades in, stays, fades out and hides itself, and can open
 * the matching achievement window when tapped. SetActive(true) sets the texts and schedules the
 * whole fade on UIMgr's object. The stored NotifyType decides both the title and which window the
 * info sprite opens.
 */
using UnityEngine;

public class UINotifyPanel : UIBase
{
    private UILabel m_TitleLabel;
    private UILabel m_MessageLabel;
    private NotifyType m_NotifyType;

    public override bool Initialize()
    {
        m_NotifyType = NotifyType.None;
        MainPanel = GameObject.Find("Notify Panel").GetComponent<UIPanel>();

        Transform[] panel = MainPanel.gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < panel.Length; i++)
        {
            switch (panel[i].name)
            {
                case "Esc Sprite":
                    UIEventListener.Get(panel[i].gameObject).onClick = OnClickSprite;
                    break;
                case "Noti Info Sprite":
                    UIEventListener.Get(panel[i].gameObject).onClick = OnClickSprite;
                    break;
                case "Title Label":
                    m_TitleLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Message Label":
                    m_MessageLabel = panel[i].GetComponent<UILabel>();
                    break;
            }
        }
        MainPanel.gameObject.SetActive(false);
        IsInitialize = true;

        return IsInitialize;
    }

    public override void OnLanguage(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// A request while the panel is still active returns false and is dropped. Otherwise the title
    /// depends on whether type is NormalAchievement, and the message is wrapped in square brackets
    /// before a fixed text.
    /// </summary>
    public bool SetActive(bool isActive, NotifyType type = NotifyType.None, string message = "")
    {
        if (isActive)
        {
            if (Active) //연출중
                return false;

            MainPanel.alpha = 0;
            m_NotifyType = type;
            m_TitleLabel.text = m_NotifyType == NotifyType.NormalAchievement ? SingleTon<DBMgr>.Instance.GetText(1000000082) : SingleTon<DBMgr>.Instance.GetText(1000000083);
            m_MessageLabel.text = '[' + message + ']' + SingleTon<DBMgr>.Instance.GetText(1000000055);

            MainPanel.gameObject.SetActive(isActive);
            System.Action<float> act = (value) =>
            {
                this.MainPanel.alpha = value;
            };

            UnitySingleTon<UIMgr>.Instance.CompareNewSprite();
            // Each fade lasts 1.5 seconds times PlayerMgr's time scale, and the fade-out is
            // scheduled four fade lengths after the start. At scale 1 the panel is fully shown at
            // 1.5 s, starts fading at 6 s and is hidden at 7.5 s.
            float time = 1.5f * SingleTon<PlayerMgr>.Instance.NowTimeScale;
            LeanTween.value(UnitySingleTon<UIMgr>.Instance.gameObject, act, 0, 1, time);
            System.Action ac1 = () =>
            {
                LeanTween.value(UnitySingleTon<UIMgr>.Instance.gameObject, act, 1, 0, time).setOnComplete(() =>
                {
                    this.MainPanel.gameObject.SetActive(false);
                });
            };
            LeanTween.delayedCall(time * 4, ac1);
        }
        else
        {
            MainPanel.gameObject.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// The info sprite opens the daily or the normal achievement window according to the stored
    /// type, then resets it, so a second tap opens nothing.
    /// </summary>
    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Esc Sprite":
                SetActive(false);
                break;
            case "Noti Info Sprite":
                if (m_NotifyType == NotifyType.DailyAchievement)
                {
                    UnitySingleTon<UIMgr>.Instance.DailyAchievement.SetActive(true);
                }
                else if (m_NotifyType == NotifyType.NormalAchievement)
                {
                    UnitySingleTon<UIMgr>.Instance.Achievement.SetActive(true);
                }
                m_NotifyType = NotifyType.None;
                break;
        }
    }
}
