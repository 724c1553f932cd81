/*
 * Drives one global-skill button. A click asks PlayerMgr to cast skill m_SkillNum, and a
 * successful cast sets the sprite's fill to 1. That nonzero fill makes Update redraw the cooldown
 * each frame until the fill reaches 0, when OnSkill hides the label again.
 */
using System;
using UnityEngine;

public class UIGlobalSkill
{
    int m_SkillNum;
    UISprite m_SkillCoolTimeSprite;
    UILabel m_CoolTimeLabel;

    public UIGlobalSkill(int num, UISprite sprite, UILabel label)
    {
        m_SkillNum = num;
        m_SkillCoolTimeSprite = sprite;
        UIEventListener.Get(m_SkillCoolTimeSprite.gameObject).onClick += OnClickSprite;
        m_CoolTimeLabel = label;

        OnSkill();
    }
    void OnClickSprite(GameObject go)
    {
        if (SingleTon<PlayerMgr>.Instance.GameTime < SingleTon<PlayerMgr>.Instance.SkillCoolTime)
            return;

        if (SingleTon<PlayerMgr>.Instance.SetGlobalSkill(m_SkillNum) == true)
            m_SkillCoolTimeSprite.fillAmount = 1.0f;
    }
    void OnSkill()
    {
        m_SkillCoolTimeSprite.fillAmount = 0.0f;
        m_CoolTimeLabel.gameObject.SetActive(false);
    }
    public void Update()
    {
        if (m_SkillCoolTimeSprite.fillAmount == 0.0f)
            return;

        TimeSpan work = SingleTon<PlayerMgr>.Instance.SkillCoolTime - SingleTon<PlayerMgr>.Instance.GameTime;
        // Fill is the remaining time over the full cooldown: 1500 ms left of a CoolTimeMilSec of
        // 3000 gives 0.5. The label uses work.Seconds, which is the seconds component, not total
        // seconds.
        var progress = work.TotalMilliseconds / SingleTon<PlayerMgr>.Instance.CoolTimeMilSec;
        m_SkillCoolTimeSprite.fillAmount = (float)progress;
        if (m_CoolTimeLabel.gameObject.activeSelf == false)
            m_CoolTimeLabel.gameObject.SetActive(true);
        m_CoolTimeLabel.text = work.Seconds.ToString();

        if (m_SkillCoolTimeSprite.fillAmount <= 0.0f)
            OnSkill();
    }
}
