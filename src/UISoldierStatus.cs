using UnityEngine;

/// <summary>
/// Soldier status panel: a soldier's rank, level, enchant progress and combined status, opened
/// from a soldier cell, a soldier buy slot or the collection. An owned soldier can be enchanted,
/// sold (both asked first in the yes/no popup) or moved between the team and storage; a preview
/// (SoldierBuy mode) shows no buttons.
/// </summary>
public class UISoldierStatus : UIBase
{
    private UIPanel m_ObjectPanel;

    private UILabel m_NameLabel;
    private UITexture m_IconTexture;
    private UITexture m_IconBGTexture;
    private UISprite m_StarSprite;
    private UILabel m_LevelLabel;
    private UILabel m_EnchantLabel;

    private UILabel m_AttackLabel;
    private UILabel m_HpLabel;
    private UILabel m_CriticalLabel;
    private UILabel m_CriticalDamageLabel;
    private UILabel m_AttackSpeedLabel;
    private UILabel m_MoveSpeedLabel;
    private UILabel m_SkillDamageLabel;
    private UILabel m_HealRecoveryLabel;
    private UILabel m_SkillInvokeLabel;

    private UISlider m_EnchantNeedSlider;
    private UILabel m_EnchantValueLabel;

    private UISprite m_EnchantSprite;
    private UILabel m_EnchantPriceLabel;
    private UISprite m_SellSprite;
    private UILabel m_SellPriceLabel;
    private UISprite m_ChangeSprite;

    private SoldierCellData m_CellData;

    public UISoldierStatus()
    {
    }

    public override bool Initialize()
    {
        m_CellData = null;

        MainPanel = GameObject.Find("Soldier Status Panel").GetComponent<UIPanel>();

        foreach (Transform child in MainPanel.GetComponentsInChildren<Transform>())
        {
            switch (child.name)
            {
                case "Object Panel":
                    m_ObjectPanel = child.GetComponent<UIPanel>();
                    break;
                case "Name Label":
                    m_NameLabel = child.GetComponent<UILabel>();
                    break;
                case "Icon Texture":
                    m_IconTexture = child.GetComponent<UITexture>();
                    break;
                case "Icon BG Texture":
                    m_IconBGTexture = child.GetComponent<UITexture>();
                    break;
                case "Star Sprite":
                    m_StarSprite = child.GetComponent<UISprite>();
                    break;
                case "Level Label":
                    m_LevelLabel = child.GetComponent<UILabel>();
                    break;
                case "Enchant Label":
                    m_EnchantLabel = child.GetComponent<UILabel>();
                    break;
                case "Attack Label":
                    m_AttackLabel = child.GetComponent<UILabel>();
                    break;
                case "Hp Label":
                    m_HpLabel = child.GetComponent<UILabel>();
                    break;
                case "Critical Label":
                    m_CriticalLabel = child.GetComponent<UILabel>();
                    break;
                case "Critical Damage Label":
                    m_CriticalDamageLabel = child.GetComponent<UILabel>();
                    break;
                case "Attack Speed Label":
                    m_AttackSpeedLabel = child.GetComponent<UILabel>();
                    break;
                case "Move Speed Label":
                    m_MoveSpeedLabel = child.GetComponent<UILabel>();
                    break;
                case "Skill Damage Label":
                    m_SkillDamageLabel = child.GetComponent<UILabel>();
                    break;
                case "Heal Recovery Label":
                    m_HealRecoveryLabel = child.GetComponent<UILabel>();
                    break;
                case "Skill Invoke Label":
                    m_SkillInvokeLabel = child.GetComponent<UILabel>();
                    break;
                case "Enchant Need Slider":
                    m_EnchantNeedSlider = child.GetComponent<UISlider>();
                    break;
                case "Enchant Value Label":
                    m_EnchantValueLabel = child.GetComponent<UILabel>();
                    break;
                case "Enchant Price Label":
                    m_EnchantPriceLabel = child.GetComponent<UILabel>();
                    break;
                case "Sell Price Label":
                    m_SellPriceLabel = child.GetComponent<UILabel>();
                    break;
                case "Esc Sprite":
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
                case "Enchant Sprite":
                    m_EnchantSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
                case "Sell Sprite":
                    m_SellSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
                case "Change Sprite":
                    m_ChangeSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(child.gameObject).onClick = OnClickSprite;
                    break;
            }
        }

        MainPanel.gameObject.SetActive(false);

        IsInitialize = true;
        return IsInitialize;
    }

    /// <summary>
    /// The soldier's name and the MAX text come from the text table, so an open panel is redrawn.
    /// </summary>
    public override void OnLanguage(object sender, System.EventArgs e)
    {
        if (Active)
            Refresh(false);
    }

    /// <summary>
    /// Redraws the panel from the soldier it shows. After an enchant (isEnchant) the upgrade effect
    /// plays on the icon and the soldier list is redrawn too, since its cells show the enchant.
    /// </summary>
    public void Refresh(bool isEnchant)
    {
        m_NameLabel.text = m_CellData.DB.Name;
        m_IconTexture.selectTextureNum = m_CellData.DB.Icon;
        // Same rank art as the soldier cell: background 41 + rank, stars in sixths of rank.
        m_IconBGTexture.selectTextureNum = 41 + m_CellData.DB.Rank;
        m_StarSprite.fillAmount = m_CellData.DB.Rank / 6f;
        m_LevelLabel.text = "Lv." + m_CellData.Level;
        m_EnchantLabel.text = ((m_CellData.Enchant == 0) ? string.Empty : ("+" + m_CellData.Enchant));

        SoldierCellData.SoldierStatus status = m_CellData.Status;
        m_AttackLabel.text = Util.ParseString(status.Attack);
        m_HpLabel.text = Util.ParseString(status.Hp);
        m_CriticalLabel.text = string.Format("{0:0.0}%", status.Critical);
        m_CriticalDamageLabel.text = string.Format("{0:0.0}%", status.CriticalDamage);
        m_AttackSpeedLabel.text = string.Format("{0:0.0}", status.AtkSpeed);
        m_MoveSpeedLabel.text = string.Format("{0:0.0}", status.MoveSpeed);
        m_SkillDamageLabel.text = string.Format("{0:0.0}%", status.SkillDamage);
        m_HealRecoveryLabel.text = string.Format("{0:0.0}%", status.HealRecovery);
        m_SkillInvokeLabel.text = string.Format("{0:0.0}%", status.SkillInvoke);

        // Enchant 5 is the cap (PlayerMgr.SoldierEnchant); below it the bar shows the copies held
        // against the copies the next enchant takes.
        bool isMaxEnchant = m_CellData.Enchant >= 5;
        if (isMaxEnchant)
        {
            m_EnchantNeedSlider.value = 1;
            m_EnchantValueLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000036);
        }
        else
        {
            m_EnchantNeedSlider.value = (float)m_CellData.HaveSoldier / (float)m_CellData.EnchantNeedSoldier;
            m_EnchantValueLabel.text = m_CellData.HaveSoldier + "/" + m_CellData.EnchantNeedSoldier;
        }
        m_EnchantPriceLabel.text = m_CellData.EnchantPrice.ToString();
        // Selling gives back the soldier's honor price.
        m_SellPriceLabel.text = "+" + m_CellData.DB.BuyHonorPrice;

        // Only a soldier on the team or in storage is the player's; the enchant button shows only
        // while an enchant can go ahead.
        bool isOwned = m_CellData.ScrollType == SoldierScrollType.Soldier || m_CellData.ScrollType == SoldierScrollType.SoldierStorage;
        m_EnchantSprite.gameObject.SetActive(isOwned && !isMaxEnchant && m_CellData.HaveSoldier >= m_CellData.EnchantNeedSoldier);
        m_SellSprite.gameObject.SetActive(isOwned);
        m_ChangeSprite.gameObject.SetActive(isOwned);

        if (isEnchant)
        {
            UnitySingleTon<EffectMgr>.Instance.UIPlay("Efx-QuestUpgrade", m_IconTexture.gameObject);
            UnitySingleTon<UIMgr>.Instance.Soldier.ScrollView.UpdateCellProgress("Refresh");
        }
    }

    /// <summary>
    /// Opening needs data. Every open pushes onto UIActiveStack and every close pops it, so the
    /// calls must pair up.
    /// </summary>
    public bool SetActive(bool isActive, SoldierCellData data = null)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);

            m_CellData = data;
            Refresh(false);

            m_ObjectPanel.transform.localScale = Vector3.zero;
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
            case "Esc Sprite":
                SetActive(false);
                break;
            case "Enchant Sprite":
                // The popup's Yes hands this soldier to PlayerMgr.SoldierEnchant, which calls
                // Refresh(true).
                UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000046), m_CellData, UiYesNoPopupType.SoldierEnchant);
                break;
            case "Sell Sprite":
                // Same question as selling an item; Yes hands this soldier to PlayerMgr.SoldierSell,
                // which closes this panel.
                UnitySingleTon<UIMgr>.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000077), m_CellData, UiYesNoPopupType.SoldierSell);
                break;
            case "Change Sprite":
                // Moves the soldier between the team and storage; PlayerMgr closes this panel.
                SingleTon<PlayerMgr>.Instance.SoldierChange(m_CellData);
                break;
        }
    }
}
