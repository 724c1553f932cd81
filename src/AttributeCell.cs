/*
 * Drives one reusable scroll-view row for an upgradeable skill that is paid for in carats or
 * honor. Awake binds the child widgets by object name and hooks the upgrade button. UpdateData
 * stores an AttributeCellData, and Refresh renders the current and next value, the level and the
 * price, covering the button at max level or when the player cannot afford the price. A click
 * records the player's balance, asks PlayerMgr to upgrade, and on success tweens the currency
 * display, refreshes the attribute list, plays level-up effects and, for four quest-related skill
 * types, refreshes the quest list.
 */
using UnityEngine;

public class AttributeCell : UIReuseScrollViewCell
{
    UILabel m_TitleLabel;
    UITexture m_IconTexture;
    UILabel m_ExplainLabel;
    UILabel m_MaxLevelLabel;
    UISprite m_UpgradeSprite;
    UISprite m_UpgradeGoodsSprite;
    UILabel m_UpgradePriceLabel;
    UISprite m_UpgradeCoverSprite;

    AttributeCellData m_CellData;


    public void Awake()
    {
        foreach (Transform child in this.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "Title Label":
                    m_TitleLabel = child.GetComponent<UILabel>();
                    break;
                case "Icon Texture":
                    m_IconTexture = child.GetComponent<UITexture>();
                    break;
                case "Explain Label":
                    m_ExplainLabel = child.GetComponent<UILabel>();
                    break;
                case "Max Level Label":
                    m_MaxLevelLabel = child.GetComponent<UILabel>();
                    break;
                case "Upgrade Sprite":
                    m_UpgradeSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
                case "Upgrade Goods Sprite":
                    m_UpgradeGoodsSprite = child.GetComponent<UISprite>();
                    break;
                case "Upgrade Price Label":
                    m_UpgradePriceLabel = child.GetComponent<UILabel>();
                    break;
                case "Upgrade Cover Sprite":
                    m_UpgradeCoverSprite = child.GetComponent<UISprite>();
                    break;
            }
        }
    }

    void Refresh()
    {
        // The cover starts hidden and is switched on below by the max-level check or the
        // affordability check, so both can apply in one pass.
        m_UpgradeCoverSprite.gameObject.SetActive(false);

        m_IconTexture.selectTextureNum = m_CellData.DB.Icon;

        // DB.Name is a format string whose {0} receives the skill value; for Increase_Get_Quest
        // the value counts down from 60, e.g. Level 3 with UpgradeValue 2 fills in 54 instead of
        // 6.
        if (m_CellData.DB.Type == SkillType.Increase_Get_Quest)
        {
            m_TitleLabel.text = string.Format(m_CellData.DB.Name, 60f - (m_CellData.Level * m_CellData.DB.UpgradeValue));
        }
        else
        {
            m_TitleLabel.text = string.Format(m_CellData.DB.Name, m_CellData.Level * m_CellData.DB.UpgradeValue);
        }
        

        // Only exact equality with MaxLevel counts as maxed; the maxed branch shows just the
        // current value, while the other branch shows current > next.
        if (m_CellData.DB.MaxLevel == m_CellData.Level)
        {
            float NowValue = m_CellData.Level * m_CellData.DB.UpgradeValue;
            // Time and dungeon-count skills show plain numbers, Increase_Get_Quest shows 60 minus
            // the value, and every other type shows a percentage.
            if (m_CellData.DB.Type == SkillType.Decrease_Skill_Time || m_CellData.DB.Type == SkillType.Increase_DungeonCount)
            {
                m_ExplainLabel.text = "[FFFFFFFF]" + NowValue;
            }
            else if (m_CellData.DB.Type == SkillType.Increase_Get_Quest)
            {
                m_ExplainLabel.text = "[FFFFFFFF]" + (60f - NowValue);
            }
            else
            {
                m_ExplainLabel.text = "[FFFFFFFF]" + NowValue + "%";
            }
            
            m_MaxLevelLabel.text = "Lv. " + m_CellData.Level + " [A3A3A3FF]/ " + m_CellData.DB.MaxLevel;
            m_UpgradeCoverSprite.gameObject.SetActive(true);
        }
        else
        {
            float NowValue = m_CellData.Level * m_CellData.DB.UpgradeValue;
            // For example, Level 3 with UpgradeValue 2.5 renders "7.5% > 10%" for a percentage
            // skill; the bracketed hex codes are NGUI colour markup.
            float NextValue = (m_CellData.Level + 1) * m_CellData.DB.UpgradeValue;

            if (m_CellData.DB.Type == SkillType.Decrease_Skill_Time || m_CellData.DB.Type == SkillType.Increase_DungeonCount)
            {
                m_ExplainLabel.text = "[FFFFFFFF]" + NowValue + " " + "[FF4747FF]> " + (NextValue);
            }
            else if (m_CellData.DB.Type == SkillType.Increase_Get_Quest)
            {
                m_ExplainLabel.text = "[FFFFFFFF]" + (60f - NowValue) + " " + "[FF4747FF]> " + (60f - NextValue);
            }
            else
            {
                m_ExplainLabel.text = "[FFFFFFFF]" + NowValue + "% " + "[FF4747FF]> " + NextValue + "%";
            }
            m_MaxLevelLabel.text = "Lv. " + m_CellData.Level.ToString() + " [A3A3A3FF]/ " + m_CellData.DB.MaxLevel;
        }

        // The price and the balance it is compared with always use the same currency; a goods type
        // other than Carat or Honor only logs an error and leaves the icon and price label
        // unchanged.
        if (m_CellData.DB.Goods == GoodsType.Carat)
        {
            m_UpgradeGoodsSprite.spriteName = "Common_Money_Carat";
            m_UpgradePriceLabel.text = "[35B5FF]" + m_CellData.UpgradePrice.ToString();

            if (SingleTon<PlayerMgr>.Instance.Carat < m_CellData.UpgradePrice)
            {
                m_UpgradeCoverSprite.gameObject.SetActive(true);
            }
        }
        else if (m_CellData.DB.Goods == GoodsType.Honor)
        {
            m_UpgradeGoodsSprite.spriteName = "Common_Money_Honor";
            m_UpgradePriceLabel.text = "[FFFFFFFF]" + m_CellData.UpgradePrice.ToString();

            if (SingleTon<PlayerMgr>.Instance.Honor < m_CellData.UpgradePrice)
            {
                m_UpgradeCoverSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.LogError("m_UpgradeGoodsSprite Type Error");
        }
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        AttributeCellData data = CellData as AttributeCellData;
        if (data == null)
        {
            return;
        }

        this.m_CellData = data;

        Refresh();
    }
    
    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Upgrade Sprite":
                // The balance is read before the upgrade so that UpdateGoods can tween from the
                // old amount to the new one; any goods type other than Carat is read as Honor.
                int BeforeValue;
                if (m_CellData.DB.Goods == GoodsType.Carat)
                {
                    BeforeValue = SingleTon<PlayerMgr>.Instance.Carat;
                }
                else
                {
                    BeforeValue = SingleTon<PlayerMgr>.Instance.Honor;
                }

                int AfterValue;

                // This handler checks neither max level nor affordability itself; everything below
                // runs only when UpgradeAttribute reports success.
                bool result = SingleTon<PlayerMgr>.Instance.UpgradeAttribute(m_CellData);
                if (result)
                {
                    if (m_CellData.DB.Goods == GoodsType.Carat)
                    {
                        AfterValue = SingleTon<PlayerMgr>.Instance.Carat;
                    }
                    else
                    {
                        AfterValue = SingleTon<PlayerMgr>.Instance.Honor;
                    }

                    UnitySingleTon<UIMgr>.Instance.Attribute.UpdateGoods(UIGoodsText.Tween, m_CellData.DB.Goods, BeforeValue, AfterValue);
                    UnitySingleTon<UIMgr>.Instance.Attribute.ScrollRefresh();

                    UnitySingleTon<EffectMgr>.Instance.UIPlay("Efx-QuestUpgrade", m_IconTexture.gameObject);
                    // A pooled level-up label is moved to the UI layer and anchored at this cell's
                    // icon before it is enabled and played.
                    LabelAlphaComponent la = UnitySingleTon<ObjectPooling>.Instance.GetObject("Level Up Panel").GetComponent<LabelAlphaComponent>();
                    la.gameObject.layer = (int)GameLayer.UI;
                    la.CreatePos = m_IconTexture.gameObject.transform;
                    la.gameObject.SetActive(true);
                    la.Go();

                    if (m_CellData.DB.Goods == GoodsType.Honor)
                    {
                        UnitySingleTon<UIMgr>.Instance.Attribute.IsUpgrade = true;
                    }

                    // Skills of these four types also send the "Refresh" progress update to the
                    // quest scroll view.
                    if (m_CellData.DB.Type == SkillType.Decrease_QuestOpenGold ||
                       m_CellData.DB.Type == SkillType.Decrease_QuestTime ||
                       m_CellData.DB.Type == SkillType.Decrease_QuestUpgradeGold ||
                       m_CellData.DB.Type == SkillType.Increase_QuestGold)
                    {
                        UnitySingleTon<UIMgr>.Instance.Quest.QuestScrollView.UpdateCellProgress("Refresh");
                    }
                }

                break;
        }
    }
}
