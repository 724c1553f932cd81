/*
 * Runs the revival popup. Initialize binds the panel's widgets by name, fills in localized text
 * and hides the panel. SetActive(true) shows it with the honor reward preview and pushes it onto
 * UIActiveMgr's stack, and SetActive(false) pops and closes it. The start button hands off to
 * PlayerMgr.Revival, while RevivalStart locks both buttons, plays the effect and calls back after
 * a scaled delay.
 */
using System;
using UnityEngine;

public class UIRevival : UIBase
{
    public GameObject GoodsObject;

    UIPanel m_ObjectPanel;
    UISprite m_RevivalStartSprite;
    BoxCollider m_RevivalStartSpriteCollider;
    UISprite m_EscSprite;
    BoxCollider m_EscSpriteCollider;
    UILabel m_RevivalLabel;
    UILabel m_OneLabel;
    UILabel m_TwoLabel;
    UILabel m_ThreeLabel;
    UILabel m_RevivalRewardLabel;
    UILabel m_RevivalStartLabel;
    GameObject m_RevivalDummy;

    /// <summary>
    /// Children are matched by exact name under "Revival Panel". Both buttons route to
    /// OnClickSprite, which switches on the same names.
    /// </summary>
    public override bool Initialize()
    {
        MainPanel = GameObject.Find("Revival Panel").GetComponent<UIPanel>();

        foreach (Transform item in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (item.name)
            {
            case "Object Panel":
                m_ObjectPanel = item.gameObject.GetComponent<UIPanel>();
                break;
            case "Esc Sprite":
                UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
                m_EscSprite = item.gameObject.GetComponent<UISprite>(); ;
                m_EscSpriteCollider = item.gameObject.GetComponent<BoxCollider>(); ;
                break;
            case "Revival Start Sprite":
                UIEventListener.Get(item.gameObject).onClick = OnClickSprite;
                m_RevivalStartSprite = item.gameObject.GetComponent<UISprite>(); ;
                m_RevivalStartSpriteCollider = item.gameObject.GetComponent<BoxCollider>(); ;
                break;
            case "Revival Label":
                m_RevivalLabel = item.GetComponent<UILabel>();
                break;
            case "One Label":
                m_OneLabel = item.GetComponent<UILabel>();
                break;
            case "Two Label":
                m_TwoLabel = item.GetComponent<UILabel>();
                break;
            case "Three Label":
                m_ThreeLabel = item.GetComponent<UILabel>();
                break;
            case "Revival Reward Label":
                m_RevivalRewardLabel = item.GetComponent<UILabel>();
                break;
            case "Revival Start Label":
                m_RevivalStartLabel = item.GetComponent<UILabel>();
                break;
            case "Revival Dummy":
                m_RevivalDummy = item.gameObject;
                break;
            }
        }

        m_RevivalLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival);
        m_OneLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_One);
        m_TwoLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_Two);
        m_ThreeLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_Three);
        m_RevivalStartLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_Start);

        // Hidden at startup, so the panel only appears through SetActive(true).
        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }
    public override void OnLanguage(object sender, EventArgs e)
    {
        m_RevivalLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival);
        m_OneLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_One);
        m_TwoLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_Two);
        m_ThreeLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_Three);
        m_RevivalStartLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Revival_Start);
    }
    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            // Each showing re-enables and whitens both buttons, undoing the lock that RevivalStart
            // applies.
            MainPanel.gameObject.SetActive(isActive);

            m_EscSpriteCollider.enabled = true;
            m_RevivalStartSpriteCollider.enabled = true;
            m_EscSprite.color = Color.white;
            m_RevivalStartSprite.color = Color.white;

            // The bonus percent is 10 per team level plus, for each Increase_Revival_Honor
            // attribute, Value + UpgradeValue * Level truncated to int. Example: level 3 gives 30,
            // and an attribute with Value 5 and UpgradeValue 2 at Level 4 adds 13, making 43. With
            // RevivalHonor 1000 the reward is 430 and the label reads "1000 + 430 ( 43% )".
            int result = SingleTon<PlayerMgr>.Instance.SoldierTeamLevel * 10;
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Attribute.Count; i++)
            {
                AttributeCellData cell = SingleTon<PlayerMgr>.Instance.Attribute[i] as AttributeCellData;
                if (cell.DB.Type == SkillType.Increase_Revival_Honor)
                    result += (int)(cell.DB.Value + cell.DB.UpgradeValue * cell.Level);
            }
            int reward = 0;
            reward = (int)(SingleTon<PlayerMgr>.Instance.RevivalHonor * result / 100);
            m_RevivalRewardLabel.text = SingleTon<PlayerMgr>.Instance.RevivalHonor.ToString() + " + " + reward + " ( " + result + "% )";

            // The object panel grows from zero to full size over 0.3 s scaled by NowTimeScale.
            m_ObjectPanel.transform.localScale = Vector3.zero;
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, (float)(0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale)).setEase(LeanTweenType.easeOutExpo);
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            // Pop removes whatever is on top of UIActiveStack, so hiding relies on this panel's
            // own push from the show branch being the top entry.
            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            Close();
        }
    }
    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
        case "Esc Sprite":
            this.SetActive(false);
            break;
        case "Revival Start Sprite":
            SingleTon<PlayerMgr>.Instance.Revival();
            break;
        }
    }
    /// <summary>
    /// Locks both buttons and greys them to a quarter brightness while the Efx-Revival effect plays
    /// at the dummy, then invokes onComplate after 3 s scaled by NowTimeScale. The buttons stay
    /// locked until SetActive(true) runs again. onComplate must be non-null or the delayed call
    /// throws.
    /// </summary>
    public void RevivalStart(Action onComplate)
    {
        GameObject effect = UnitySingleTon<EffectMgr>.Instance.UIPlay("Efx-Revival", m_RevivalDummy);
        m_EscSpriteCollider.enabled = false;
        m_RevivalStartSpriteCollider.enabled = false;
        m_EscSprite.color = new Color(0.25f, 0.25f, 0.25f);
        m_RevivalStartSprite.color = new Color(0.25f, 0.25f, 0.25f);

        LeanTween.delayedCall((float)(SingleTon<PlayerMgr>.Instance.NowTimeScale * 3.0f), () =>
        {
            onComplate();
        });
    }
}
