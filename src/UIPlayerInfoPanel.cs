/*
 * Shows a player summary window built from PlayerMgr values, with an explanation area whose title
 * and body switch when one of three info sprites is clicked. Initialize binds the labels by name
 * and routes the close and info sprites to OnClickSprite. SetActive(true) activates the panel,
 * fills every line through Refresh, scales the box in and pushes it on UIActiveMgr's stack.
 * Opening with isRevival set arms a flag, so that closing the window afterwards also shows an
 * interstitial ad once.
 */
using UnityEngine;
using System;
using JsonFx.Json;

public class UIPlayerInfoPanel : UIBase
{
    private UIPanel m_ObjectPanel;

    private UILabel m_TitleLabel;

    private UILabel m_SoldierTeamLevelLabel;
    private UILabel m_RevivalCountLabel;
    private UILabel m_AccumulateHonorLabel;
    private UILabel m_SoldierTeamHonorBuffLabel;
    private UILabel m_RevivalQuestRewardBonusLabel;

    private UILabel m_ExplanTitleLabel;
    private UILabel m_ExplanLabel;

    /// <summary>
    /// Set by SetActive when isRevival is true and cleared only when the window closes, so the ad
    /// shows on the first close after such an opening.
    /// </summary>
    private bool IsInterstitial = false;

    public override bool Initialize()
    {
        MainPanel = GameObject.Find("Player Info Panel").GetComponent<UIPanel>();

        // Only active children are found here, so the panel must be active when Initialize runs;
        // it is hidden afterwards.
        foreach (Transform item in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (item.name)
            {
                case "Object Panel":
                    m_ObjectPanel = item.GetComponent<UIPanel>();
                    break;

                case "Title Label":
                    m_TitleLabel = item.GetComponent<UILabel>();
                    break;

                case "Soldier Team Level Label":
                    m_SoldierTeamLevelLabel = item.GetComponent<UILabel>();
                    break;

                case "Revival Count Label":
                    m_RevivalCountLabel = item.GetComponent<UILabel>();
                    break;

                case "Accumulate Honor Label":
                    m_AccumulateHonorLabel = item.GetComponent<UILabel>();
                    break;

                case "Soldier Team Honor Buff Label":
                    m_SoldierTeamHonorBuffLabel = item.GetComponent<UILabel>();
                    break;

                case "Revival Quest Reward Bonus Label":
                    m_RevivalQuestRewardBonusLabel = item.GetComponent<UILabel>();
                    break;

                case "Explan Title Label":
                    m_ExplanTitleLabel = item.GetComponent<UILabel>();
                    break;

                case "Explan Label":
                    m_ExplanLabel = item.GetComponent<UILabel>();
                    break;

                case "Esc Sprite":
                    UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
                    break;

                case "Soldier Team Level Explan Sprite":
                    UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
                    break;

                case "Soldier Team Honor Buff Explan Sprite":
                    UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
                    break;

                case "Revival Quest Reward Bonus Sprite":
                    UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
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

    /// <summary>
    /// Each line is a dash, a localized caption, " : " and the current value, so the numbers are
    /// read fresh on every open.
    /// </summary>
    public void Refresh()
    {
        m_TitleLabel.text = "# " + SingleTon<DBMgr>.Instance.GetText(1000000120);
        m_SoldierTeamLevelLabel.text = "- " + SingleTon<DBMgr>.Instance.GetText(1000000121) + " : " + SingleTon<PlayerMgr>.Instance.SoldierTeamLevel;
        m_RevivalCountLabel.text = "- " + SingleTon<DBMgr>.Instance.GetText(1000000122) + " : " + SingleTon<PlayerMgr>.Instance.RevivalCount;
        m_AccumulateHonorLabel.text = "- " + SingleTon<DBMgr>.Instance.GetText(1000000123) + " : " + SingleTon<PlayerMgr>.Instance.AccumulateHonor;
        // The buff is the team level times 10; multiplication binds before string concatenation,
        // so level 3 prints "30%" rather than "310%".
        m_SoldierTeamHonorBuffLabel.text = "- " + SingleTon<DBMgr>.Instance.GetText(1000000124) + " : " + SingleTon<PlayerMgr>.Instance.SoldierTeamLevel * 10 + "%";
        m_RevivalQuestRewardBonusLabel.text = "- " + SingleTon<DBMgr>.Instance.GetText(1000000804) + " : " + SingleTon<PlayerMgr>.Instance.RevivalBonusQuestGetPer + "%";

        // Resets the explanation area to the team level text on every refresh, whichever entry was
        // picked last time.
        ActionText("Soldier Team Level Explan Sprite");
    }

    /// <summary>
    /// The type is the clicked sprite's name; any other string leaves both explanation labels
    /// unchanged.
    /// </summary>
    public void ActionText(string type)
    {
        switch (type)
        {
            case "Soldier Team Level Explan Sprite":
                m_ExplanTitleLabel.text = "[ " + SingleTon<DBMgr>.Instance.GetText(1000000121) + " ]";
                m_ExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000125);
                break;

            case "Soldier Team Honor Buff Explan Sprite":
                m_ExplanTitleLabel.text = "[ " + SingleTon<DBMgr>.Instance.GetText(1000000124) + " ]";
                m_ExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000126);
                break;

            case "Revival Quest Reward Bonus Sprite":
                m_ExplanTitleLabel.text = "[ " + SingleTon<DBMgr>.Instance.GetText(1000000801) + " ]";
                // This entry's body joins two text ids with a line break.
                m_ExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000802)+"\n"+SingleTon<DBMgr>.Instance.GetText(1000000803);
                break;
        }
    }

    public bool SetActive(bool isActive, bool isRevival = false)
    {
        // The flag is only ever set here and a false argument never clears it; it is also set when
        // this call is a close.
        if (isRevival == true)
            IsInterstitial = true;

        if (isActive)
        {
            // The panel is activated before Refresh writes the labels.
            MainPanel.gameObject.SetActive(isActive);
            Refresh();

            m_ObjectPanel.transform.localScale = Vector3.zero;

            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutExpo);
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();

            // The ad comes after Pop and Close, so it is shown once the window has been taken off
            // the stack.
            Close();

            if (IsInterstitial == true)
            {
                IsInterstitial = false;

                UnitySingleTon<AdInterstitialHelper>.Instance.ShowInterstitial();
            }
        }

        return true;
    }

    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Esc Sprite":
                SetActive(false);
                break;

            case "Soldier Team Level Explan Sprite":
            // The three info sprites share one case because ActionText switches on the same names.
            case "Soldier Team Honor Buff Explan Sprite":
            case "Revival Quest Reward Bonus Sprite":
                ActionText(obj.name);
                break;
        }
    }
}
