/*
 * Shows the achievement list panel. Initialize binds the named children under "Achievement Group"
 * once and then hides the group. SetActive(true) plays the pop-in tween, fills the carat label,
 * rebuilds the list and pushes the panel onto UIActiveMgr's stack. SetActive(false) pops that
 * stack and closes the panel, and a click on the Esc sprite leads to SetActive(false).
 * ScrollSetting lists at most one Normal-subtype achievement for each Type.
 */
using UnityEngine;
using System.Linq;

public class UIAchievement : UIBase
{
    #region Bind member variables

    // Object group
    UIPanel m_ObjectPanel;
    GUITestScrollView m_ScrollView;
    UILabel m_PlayerCaratLabel;
    UILabel m_TitleLabel;

    #endregion Bind member variable

    public override bool Initialize()
    {
        #region Bind objects

        // GameObject.Find only returns active objects, so this must run while the group is still
        // active. The group is deactivated at the end, so a second call would not find it.
        MainPanel = GameObject.Find("Achievement Group").GetComponent<UIPanel>();
        // Without the includeInactive argument, inactive children are skipped. A child that is
        // missing or inactive here leaves its field null.
        Transform[] transformKeys = MainPanel.GetComponentsInChildren<Transform>();

        for (int i = 0; i < transformKeys.Length; i += 1)
        {
            Transform trans = transformKeys[i];
            switch (trans.name)
            {
                case "Object Panel":
                    m_ObjectPanel = trans.gameObject.GetComponent<UIPanel>();
                    break;
                case "Achievement Scroll View":
                    m_ScrollView = trans.GetComponent<GUITestScrollView>();
                    break;
                case "Player Carat Label":
                    m_PlayerCaratLabel = trans.GetComponent<UILabel>();
                    break;
                case "Esc Sprite":
                    UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
                    break;
                case "Title Label":
                    m_TitleLabel = trans.GetComponent<UILabel>();
                    break;
            }
        }
        #endregion Bind objects

        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }

    public override void OnLanguage(object sender, System.EventArgs e)
    {
    }

    public void RefreshGoods(string carat)
    {
        // Update player's goods label
        m_PlayerCaratLabel.text = carat;
    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);

            // Back2Idle Tween Animation
            m_ObjectPanel.transform.localScale = Vector3.zero;
            // The duration scales with NowTimeScale; for example, 0.3 × 2 gives 0.6 seconds.
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

            // Refresh
            RefreshGoods(SingleTon<PlayerMgr>.Instance.Carat.ToString());
            ScrollSetting();

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            // Pop removes whatever is on top of the stack, so this relies on this panel being the
            // one pushed last.
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();
        }
    }

    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Esc Sprite":
                SetActive(false);
                break;
            default:
                break;
        }
    }

    public void ScrollSetting()
    {
        if (IsInitialize == false)
            return;

        m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000155);
        m_ScrollView.RemoveAll();

        foreach (var item in SingleTon<PlayerMgr>.Instance.Achievement)
        {
            AchievementCellData celldata = item as AchievementCellData;

            if (celldata == null)
                continue;

            // Normal type만 출력
            if (celldata.DB.SubType != AchievementSubType.Normal)
                continue;

            // This deferred query is evaluated again at each Count() against the cells added so
            // far. As a result, the first qualifying achievement of each Type, in PlayerMgr order,
            // claims that Type's slot.
            var toCheck = from AchievementCellData cell in m_ScrollView.GetListData()
                              where cell.DB.Type == celldata.DB.Type
                              select cell;

            // A rewarded entry whose Index % 10 is above zero is skipped, which lets a later entry
            // of the same Type in. For example, a rewarded Index ending in 3 is dropped, while one
            // ending in 0 is kept even when rewarded.
            if (toCheck.Count() == 0)
            {
                // 업적 최종 보상을 마쳤으면 넘어감
                if (celldata.Reward == true && celldata.DB.Index % 10 > 0)
                    continue;

                m_ScrollView.Add(celldata);
            }
        }
    }
}
