/*
 * Drives the daily achievement popup. Initialize binds child widgets by name and hides the panel.
 * SetActive shows it, writes the player's carat total and calls ScrollSetting. ScrollSetting sets
 * the titles, lets CompleteSetting fill the all-clear header from the achievement whose DB.Index
 * is 1, and rebuilds the list of daily achievements. Clicking the header's reward button claims
 * the DailyAllClear achievement through PlayerMgr.RewardAchievement.
 */
using System.Linq;
using UnityEngine;

public class UIDailyAchievement : UIBase
{
    #region Component Value
    private UIPanel m_ObjectPanel;

    private GUITestScrollView m_ScrollView;
    private UILabel m_PlayerCaratLabel;
    private UILabel m_TitleLabel;
    private UILabel m_SubTitleLabel;
    private UILabel m_SubExplainLabel;
    private UISprite m_SubRewardSprite;
    private BoxCollider m_SubRewardCollider;
    private UILabel m_SubRewardOneLabel;
    private UILabel m_RewardCaratLabel;

    private UISprite m_CoverSprite;
    #endregion

    #region Initialize
    public override bool Initialize()
    {
        // Descendants are matched by exact name; a name with no match leaves its field null.
        MainPanel = GameObject.Find("Daily Achievement Group").GetComponent<UIPanel>();

        var children = MainPanel.GetComponentsInChildren<Transform>();
        using (var enumerator = children.AsEnumerable().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var go = enumerator.Current;
                switch (go.name)
                {
                    case "Object Panel":
                        m_ObjectPanel = go.gameObject.GetComponent<UIPanel>();
                        break;
                    case "Scroll View":
                        m_ScrollView = go.GetComponent<GUITestScrollView>();
                        break;
                    case "Player Carat Label":
                        m_PlayerCaratLabel = go.GetComponent<UILabel>();
                        break;
                    case "Esc Sprite":
                        UIEventListener.Get(go.gameObject).onClick = OnClickSprite;
                        break;
                    case "Title Label":
                        m_TitleLabel = go.GetComponent<UILabel>();
                        break;
                    case "Sub Title Label":
                        m_SubTitleLabel = go.GetComponent<UILabel>();
                        break;
                    case "Sub Explain Label":
                        m_SubExplainLabel = go.GetComponent<UILabel>();
                        break;
                    case "Sub Reward Sprite":
                        m_SubRewardSprite = go.GetComponent<UISprite>();
                        m_SubRewardCollider = go.GetComponent<BoxCollider>();
                        // The collider is kept so CompleteSetting can turn clicks on this button
                        // on and off; the clicks themselves go to OnClickSprite, as the Esc
                        // button's do.
                        UIEventListener.Get(go.gameObject).onClick = OnClickSprite;
                        break;
                    case "Sub Reward One Label":
                        m_SubRewardOneLabel = go.GetComponent<UILabel>();
                        break;
                    case "Reward Carat Label":
                        m_RewardCaratLabel = go.GetComponent<UILabel>();
                        break;
                    case "Cover Sprite":
                        m_CoverSprite = go.GetComponent<UISprite>();
                        break;
                }
            }
        }

        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }
    #endregion

    #region Language
    public override void OnLanguage(object sender, System.EventArgs e)
    {
        
    }
    #endregion

    #region Func
    public void RefreshGoods(string carat)
    {
        m_PlayerCaratLabel.text = carat;
    }

    /// <summary>
    /// Picks the first achievement with DB.Index 1 and returns without touching the header if none
    /// exists. The explanation shows progress against the target; for example, Condition 3 and
    /// Count 5 give "( 3 / 5 )". The button has three states: done and unclaimed is claimable with
    /// its collider on; done and claimed shows the cover and disables clicks; not done uses the
    /// other sprite with clicks off.
    /// </summary>
    public void CompleteSetting()
    {
        AchievementCellData myCell = null;
        // The foreach casts every entry to AchievementCellData, so any other type in Achievement
        // throws InvalidCastException.
        foreach (AchievementCellData cell in SingleTon<PlayerMgr>.Instance.Achievement)
        {
            if (cell.DB.Index == 1)
            {
                myCell = cell;
                break;
            }
        }

        if (myCell == null)
            return;


        // The cover is hidden first and shown again only in the claimed case, so a refresh clears
        // it unless the reward has been taken.
        m_CoverSprite.gameObject.SetActive(false);
        m_SubExplainLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000064) + 
                                 " ( " + 
                                 myCell.Condition + 
                                 " / " + 
                                 myCell.DB.Count + 
                                 " )";
        m_RewardCaratLabel.text = myCell.DB.RewardCarat.ToString();

        if (myCell.Success && 
            myCell.Reward == false)
        {
            m_SubRewardSprite.spriteName = "Common_Btn_A_03";
            m_SubRewardOneLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000065);
            m_SubRewardCollider.enabled = true;
        }

        else if (myCell.Success && 
                 myCell.Reward)
        {
            m_SubRewardSprite.spriteName = "Common_Btn_A_03";
            m_SubRewardOneLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000066);

            m_CoverSprite.gameObject.SetActive(true);
            m_SubRewardCollider.enabled = false;
        }

        else if (myCell.Success == false)
        {
            m_SubRewardSprite.spriteName = "Common_Btn_A_01";
            m_SubRewardOneLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000060);
            m_SubRewardCollider.enabled = false;
        }
    }

    /// <summary>
    /// Showing refreshes the carat total and the list, scales the object panel in from zero over
    /// 0.3 seconds times NowTimeScale, and pushes this UI on UIActiveStack. Hiding pops the top
    /// entry, so it expects this UI to be the latest one pushed.
    /// </summary>
    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);
            RefreshGoods(SingleTon<PlayerMgr>.Instance.Carat.ToString());
            ScrollSetting();

            this.m_ObjectPanel.transform.localScale = Vector3.zero;
            LeanTween.scale(this.m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();
        }
    }

    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Esc Sprite":
                SetActive(false);
                break;
            case "Sub Reward Sprite":
                // Claims only the first DailyAllClear achievement found; the button is clickable
                // only while CompleteSetting has its collider enabled.
                foreach (var var in SingleTon<PlayerMgr>.Instance.Achievement)
                {
                    var cell = var as AchievementCellData;
                    if (cell == null) 
                        continue;

                    if (cell.DB.Type == AchievementType.DailyAllClear)
                    {
                        SingleTon<PlayerMgr>.Instance.RewardAchievement(cell, AchievementSubType.Daily);
                        break;
                    }
                }
                break;
        }
    }

    public void ScrollSetting()
    {
        if (IsInitialize == false)
            return;

        // Titles are set from the text table on each refresh, and CompleteSetting runs before the
        // list is rebuilt.
        m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000102);
        m_SubTitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000063);

        CompleteSetting();
        m_ScrollView.RemoveAll();

        // Cast throws InvalidCastException if any entry is not AchievementCellData.
        var orderAchivement =
            from cell in SingleTon<PlayerMgr>.Instance.Achievement.Cast<AchievementCellData>()
            where cell.DB.SubType == AchievementSubType.Daily
            orderby cell.Success descending
            select cell;

        // OrderBy is stable, so this second sort keeps the first one as a tiebreak: unclaimed
        // cells come first, and within each group the completed ones lead. For example, A (done,
        // claimed), B (not done) and C (done, unclaimed) come out as C, B, A.
        orderAchivement =
            from p in orderAchivement
            orderby p.Reward == false descending
            select p;

        foreach (var orderAchivem in orderAchivement)
        {
            if (orderAchivem == null)
                continue;

            if (orderAchivem.DB.SubType != AchievementSubType.Daily)
                continue;

            // The all-clear achievement is left out of the list because the header shows it.
            if (orderAchivem.DB.Type == AchievementType.DailyAllClear)
                continue;


            m_ScrollView.Add(orderAchivem);
        }
    }
    #endregion
}
