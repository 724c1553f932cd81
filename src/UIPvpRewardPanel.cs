/*
 * Shows the end-of-match PvP result popup, credits the Carat reward, and on confirmation hands
 * control to the loading screen so the next stage can start. Initialize must run first, because it
 * caches the child widgets by name and hooks the Yes button, and SetActive and OnClickSprite use
 * those cached references.
 */
using UnityEngine;

public class UIPvpRewardPanel
{
    private UIPanel m_PopupPanel;
    private UIPanel m_ObjectPanel;
    private UILabel m_MessageLabel;

    private UILabel m_TitleLabel;
    private UILabel m_GoodsLabel;

    private UISprite m_WinSprite;
    private UISprite m_LoseSprite;

    public bool Initialize()
    {
        m_PopupPanel = GameObject.Find("Pvp Reward Panel").GetComponent<UIPanel>();
        // Children are matched by exact GameObject name, so a renamed child leaves its field null
        // and the Yes button unhooked.
        foreach (Transform child in m_PopupPanel.gameObject.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "Object Panel":
                    m_ObjectPanel = child.gameObject.GetComponent<UIPanel>();
                    break;
                case "Title Label":
                    m_TitleLabel = child.GetComponent<UILabel>();
                    break;
                case "Message Label":
                    m_MessageLabel = child.GetComponent<UILabel>();
                    break;
                case "Yes Sprite":
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
                case "Goods Label":
                    m_GoodsLabel = child.GetComponent<UILabel>();
                    break;
                case "Win Sprite":
                    m_WinSprite = child.GetComponent<UISprite>();
                    break;
                case "Lose Sprite":
                    m_LoseSprite = child.GetComponent<UISprite>();
                    break;
            }
        }
        // The panel is hidden only after the lookups, because GameObject.Find and
        // GetComponentsInChildren without includeInactive skip inactive objects.
        m_PopupPanel.gameObject.SetActive(false);
        return true;
    }

    public bool SetActive(bool isActive, WinType type = WinType.None)
    {
        m_MessageLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000203);
        
        if (isActive)
        {
            m_PopupPanel.gameObject.SetActive(isActive);

            // Only WinType.Win takes this branch; every other value, including the default None,
            // is treated as a loss and pays 3 Carat instead of 5.
            if (type == WinType.Win)
            {
                m_WinSprite.gameObject.SetActive(true);
                m_LoseSprite.gameObject.SetActive(false);

                m_TitleLabel.text = "PVP Win !";
                m_GoodsLabel.text = "5";

                // The Carat is credited each time the popup is shown with isActive true, and the
                // label text and the amount credited are kept in step by hand.
                SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, 5);
            }
            else
            {
                m_WinSprite.gameObject.SetActive(false);
                m_LoseSprite.gameObject.SetActive(true);

                m_TitleLabel.text = "PVP Lose";
                m_GoodsLabel.text = "3";

                SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, 3);
            }
            // The inner panel starts at zero scale and grows to full size with an overshooting
            // easeOutBack over 0.3 seconds times NowTimeScale, so a NowTimeScale of 1 gives 0.3 s.
            m_ObjectPanel.transform.localScale = Vector3.zero;
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            m_PopupPanel.gameObject.SetActive(false);
        }
        return true;
    }


    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Yes Sprite":
                // This popup hides before the loading screen opens; act is handed to
                // Loading.SetActive, and act's last step hides Loading again once the next stage
                // has been started.
                SetActive(false);

                System.Action act = () =>
                {
                    UnitySingleTon<UIMgr>.Instance.StageSprite.gameObject.SetActive(true);
                    UnitySingleTon<StageMgr>.Instance.NextStage();
                    UnitySingleTon<StageMgr>.Instance.StageStart();
                    UnitySingleTon<UIMgr>.Instance.Loading.SetActive(false);
                };
                UnitySingleTon<UIMgr>.Instance.Loading.SetActive(true, act);
                break;
        }
    }
}
