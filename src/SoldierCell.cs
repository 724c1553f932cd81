/*
 * A scroll-view cell for one soldier entry, working in one of three modes set by
 * SoldierScrollType: leveling with gold, storage swap, or buying. Awake binds widgets by child
 * name and routes the gold sprite and the +10 and +100 upgrade sprites to OnClickGold, which
 * dispatches on the clicked object's name. UpdateData stores the data, hides the quick-upgrade
 * buttons and calls Refresh. In leveling mode, one gold click raises the level by one, and three
 * clicks within 1.5 seconds reveal the +10 and +100 buttons, which Update hides again after 2
 * seconds. Each level's price comes from the DBLevel row for that level, indexed by Rank - 1 and
 * passed through CalcLevelUpPrice, and 2600 is treated as the level cap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 용병 셀.
/// </summary>
public class SoldierCell : UIReuseScrollViewCell
{
    UILabel m_TitleLabel;
    UISprite m_StarSprite;
    UITexture m_SoldierTexture;
    UITexture m_SoldierBGTexture;

    UISprite m_GoldSprite;
    UILabel m_UpgradePriceLabel;
    UILabel m_SoldierLevelLabel;
    UILabel m_SoldierEnchantLabel;

    UISprite m_SoldierGoldSprite;
    /// <summary>
    /// Public, but still assigned by name in Awake like the private widgets.
    /// </summary>
    public UISprite m_SoldierGoldCoverSprite;
    UISprite m_SlotAddSprite;

    UILabel m_SlotAddLabel;
    UISprite m_SlotAddCaratSprite;
    UILabel m_SlotAddCaratLabel;

    GameObject m_SlodierSlotGroup;
    GameObject m_SoldierStatusGroup;
    UISprite m_AttackIconSprite;
    UILabel m_AttackStatusLabel;

    UISprite m_HpIconSprite;
    UILabel m_HpStatusLabel;

    UISprite m_ExplanSprite;
    UILabel m_ExplanLabel;

    public UISprite m_LeftUpgradeSprite;
    public UILabel m_LeftUpgradePlusLabel;
    public UILabel m_LeftUpgradePriceLabel;
    public UISprite m_LeftUpgradeCoverSprite;

    public UISprite m_RightUpgradeSprite;
    public UILabel m_RightUpgradePlusLabel;
    public UILabel m_RightUpgradePriceLabel;
    public UISprite m_RightUpgradeCoverSprite;

    /// <summary>
    /// A countdown in seconds for the quick-upgrade buttons; 0 means no countdown, and Update then
    /// does nothing.
    /// </summary>
    float EnableSecond;
    /// <summary>
    /// Holds at most three RealTime timestamps of gold-sprite clicks, used to detect the triple
    /// click.
    /// </summary>
    List<float> GoldClickTime;

    GameObject m_CellObjects;

    SoldierCellData m_CellData;

    public void Awake()
    {
        // A click anywhere on the cell root goes to OnClickCell, separate from the gold and
        // upgrade sprites' handler.
        UIEventListener.Get(this.gameObject).onClick = OnClickCell;

        GoldClickTime = new List<float>();

        Transform[] Children = GetComponentsInChildren<Transform>();
        foreach (Transform child in Children)
        {
            switch (child.name)
            {
                case "Title Label":
                    m_TitleLabel = child.GetComponent<UILabel>();
                    break;

                case "Star Sprite":
                    m_StarSprite = child.GetComponent<UISprite>();
                    break;

                case "Soldier Texture":
                    m_SoldierTexture = child.GetComponent<UITexture>();
                    break;

                case "Soldier BG Texture":
                    m_SoldierBGTexture = child.GetComponent<UITexture>();
                    break;

                case "Soldier Gold Sprite":
                    m_SoldierGoldSprite = child.GetComponent<UISprite>();
                    // The gold sprite and both upgrade sprites share OnClickGold, which tells them
                    // apart by GameObject name, so renaming these children breaks both binding and
                    // dispatch.
                    UIEventListener.Get(m_SoldierGoldSprite.gameObject).onClick = OnClickGold;
                    break;

                case "Soldier Gold Cover Sprite":
                    m_SoldierGoldCoverSprite = child.GetComponent<UISprite>();
                    break;

                case "Soldier Level Label":
                    m_SoldierLevelLabel = child.GetComponent<UILabel>();
                    break;

                case "Soldier Enchant Label":
                    m_SoldierEnchantLabel = child.GetComponent<UILabel>();
                    break;

                case "Upgrade Price Label":
                    m_UpgradePriceLabel = child.GetComponent<UILabel>();
                    break;

                case "Gold Sprite":
                    m_GoldSprite = child.GetComponent<UISprite>();
                    break;

                case "Slot Add Sprite":
                    m_SlotAddSprite = child.GetComponent<UISprite>();
                    break;

                case "Slot Add Label":
                    m_SlotAddLabel = child.GetComponent<UILabel>();
                    break;

                case "Slot Add Carat Sprite":
                    m_SlotAddCaratSprite = child.GetComponent<UISprite>();
                    break;

                case "Slot Add Carat Label":
                    m_SlotAddCaratLabel = child.GetComponent<UILabel>();
                    break;

                case "Soldier Slot Group":
                    m_SlodierSlotGroup = child.gameObject;
                    break;

                case "Soldier Status Group":
                    m_SoldierStatusGroup = child.gameObject;
                    break;

                case "Attack Icon Sprite":
                    m_AttackIconSprite = child.GetComponent<UISprite>();
                    break;

                case "Attack Status Label":
                    m_AttackStatusLabel = child.GetComponent<UILabel>();
                    break;

                case "Hp Icon Sprite":
                    m_HpIconSprite = child.GetComponent<UISprite>();
                    break;

                case "Hp Status Label":
                    m_HpStatusLabel = child.GetComponent<UILabel>();
                    break;

                case "Explan Sprite":
                    m_ExplanSprite = child.GetComponent<UISprite>();
                    break;

                case "Explan Label":
                    m_ExplanLabel = child.GetComponent<UILabel>();
                    break;

                case "Cell Objects":
                    m_CellObjects = child.gameObject;
                    break;


                case "Left Upgrade Sprite":
                    m_LeftUpgradeSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(m_LeftUpgradeSprite.gameObject).onClick = OnClickGold;
                    break;

                case "Left Upgrade Plus Label":
                    m_LeftUpgradePlusLabel = child.GetComponent<UILabel>();
                    break;

                case "Left Upgrade Price Label":
                    m_LeftUpgradePriceLabel = child.GetComponent<UILabel>();
                    break;

                case "Left Upgrade Cover Sprite":
                    m_LeftUpgradeCoverSprite = child.GetComponent<UISprite>();
                    break;

                case "Right Upgrade Sprite":
                    m_RightUpgradeSprite = child.GetComponent<UISprite>();
                    UIEventListener.Get(m_RightUpgradeSprite.gameObject).onClick = OnClickGold;
                    break;

                case "Right Upgrade Plus Label":
                    m_RightUpgradePlusLabel = child.GetComponent<UILabel>();
                    break;

                case "Right Upgrade Price Label":
                    m_RightUpgradePriceLabel = child.GetComponent<UILabel>();
                    break;

                case "Right Upgrade Cover Sprite":
                    m_RightUpgradeCoverSprite = child.GetComponent<UISprite>();
                    break;

            }
        }
    }

    void Refresh()
    {
        // An explanation entry hides all soldier content and returns before any DB or status field
        // is read.
        if (m_CellData.Explan)
        {
            m_CellObjects.SetActive(false);
            m_ExplanSprite.gameObject.SetActive(true);
            m_ExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000086);
            return;
        }

        m_CellObjects.SetActive(true);
        m_ExplanSprite.gameObject.SetActive(false);

        // A slot-add entry shows the add sprite instead of the soldier group and returns, so
        // title, stats and textures are not touched.
        if (m_CellData.SlotAdd)
        {
            m_SlodierSlotGroup.gameObject.SetActive(false);
            m_SlotAddSprite.gameObject.SetActive(true);
            return;
        }
        m_SlodierSlotGroup.gameObject.SetActive(true);
        m_SlotAddSprite.gameObject.SetActive(false);

        m_TitleLabel.text = m_CellData.DB.Name;

        switch (m_CellData.ScrollType)
        {
            case SoldierScrollType.Soldier:
                // Pivot and position are set in each mode because cells are reused across modes.
                // Leveling mode places the price left-pivoted at x = -36 beside the gold icon, and
                // storage mode centres it with the icon hidden.
                m_UpgradePriceLabel.pivot = UIWidget.Pivot.Left;
                m_UpgradePriceLabel.transform.localPosition = new Vector3(-36, 0f);
                m_GoldSprite.gameObject.SetActive(true);
                m_GoldSprite.spriteName = "Common_Money_Gold";
                var StatusData = m_CellData.Status;

                m_AttackStatusLabel.text = Util.ParseString(StatusData.Attack);
                m_HpStatusLabel.text = Util.ParseString(StatusData.Hp);
                // At level 2600 the gold icon is hidden, the cover is shown and a fixed text
                // replaces the price.
                if (m_CellData.Level == 2600)
                {
                    m_GoldSprite.gameObject.SetActive(false);
                    m_SoldierGoldCoverSprite.gameObject.SetActive(true);
                    m_UpgradePriceLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000036);
                }
                else
                {

                    // The next single level costs the value in this level's row at column Rank -
                    // 1; for example, Rank 3 reads Price[2]. A missing row logs the level and
                    // returns before the textures and level labels are updated.
                    var db = SingleTon<DBMgr>.Instance.Get<DBLevel>(m_CellData.Level);
                    if (db == null)
                    {
                        Debug.Log(m_CellData.Level);
                        return;
                    }
                    var PriceData = db.Price;
                    var price = m_CellData.CalcLevelUpPrice(PriceData[m_CellData.DB.Rank - 1]);
                    m_UpgradePriceLabel.text = Util.ParseString(price);
                    // The cover is hidden only when gold is strictly greater than the price, so
                    // gold equal to the price still shows the cover.
                    if (SingleTon<PlayerMgr>.Instance.Gold > price)
                    {
                        m_SoldierGoldCoverSprite.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_SoldierGoldCoverSprite.gameObject.SetActive(true);
                    }
                }
                break;

            case SoldierScrollType.SoldierStorage:
                m_UpgradePriceLabel.pivot = UIWidget.Pivot.Center;
                m_UpgradePriceLabel.transform.localPosition = Vector3.zero;
                m_GoldSprite.gameObject.SetActive(false);
                m_SoldierGoldCoverSprite.gameObject.SetActive(false);
                var statusData2 = m_CellData.Status;

                m_AttackStatusLabel.text = Util.ParseString(statusData2.Attack);
                m_HpStatusLabel.text = Util.ParseString(statusData2.Hp);
                m_UpgradePriceLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000033);
                break;
        }

        m_SoldierTexture.selectTextureNum = m_CellData.DB.Icon;
        // The background index is offset by rank, so Rank 2 selects 43. The star fill is Rank out
        // of 6, so Rank 3 fills half.
        m_SoldierBGTexture.selectTextureNum = 41 + m_CellData.DB.Rank;
        m_StarSprite.fillAmount = m_CellData.DB.Rank / 6f;
        
        m_SoldierLevelLabel.text = "Lv." + m_CellData.Level;
        // An enchant of 0 shows nothing; otherwise it shows "+N", for example "+4".
        m_SoldierEnchantLabel.text = ((m_CellData.Enchant == 0) ? string.Empty : ("+" + m_CellData.Enchant));
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        var soldierdata = CellData as SoldierCellData;
        if (soldierdata == null)
            return;
        m_CellData = soldierdata;

        // Hides the +10 and +100 buttons so a recycled cell does not show buttons priced for the
        // soldier it held before.
        SetUpgradeSprite(false);
        Refresh();
    }

    /// <summary>
    /// 용병 레벨업.
    /// </summary>
    void LevelUp(int level)
    {
        // Sums the per-level prices from the current level up to Level + level - 1; at level 5
        // with level 10, rows 5 to 14 are read. Any missing row logs and returns before gold is
        // spent.
        BigInteger price = 0;

        for (int i = m_CellData.Level; i < m_CellData.Level + level; i++)
        {
            var db = SingleTon<DBMgr>.Instance.Get<DBLevel>(i);
            if (db == null)
            {
                Log.Error("Level up DB null Lv. : " + i);
                return;
            }
            var PriceData = db.Price;

            price += PriceData[m_CellData.DB.Rank - 1];
        }

        // The cap check comes after the summing; a soldier at 2600 or higher spends nothing and
        // keeps its level.
        if (m_CellData.Level >= 2600)
        {
            Log.Error("Max Level");
            return;
        }

        // CalcLevelUpPrice is applied once to the whole sum. When SetGold reports the gold was not
        // spent, the method returns with the level unchanged.
        var PriceSum = m_CellData.CalcLevelUpPrice(price);
        var isSpend = SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Minus, PriceSum);

        if (isSpend == false)
            return;

        // The level rises by the full amount, while the achievement counter rises by 1 however
        // many levels were gained.
        m_CellData.Level += level;
        SingleTon<PlayerMgr>.Instance.UpdateAchievement(AchievementType.SoldierLevel, 1);

        UnitySingleTon<EffectMgr>.Instance.UIPlay("Efx-QuestUpgrade", this.m_SoldierTexture.gameObject);

        // A pooled "Level Up Panel" object is put on layer 8, anchored at the soldier texture,
        // activated and then started with Go.
        var LabelAlpha = UnitySingleTon<ObjectPooling>.Instance.GetObject("Level Up Panel").GetComponent<LabelAlphaComponent>();
        LabelAlpha.gameObject.layer = 8;
        LabelAlpha.CreatePos = m_SoldierTexture.gameObject.transform;
        LabelAlpha.gameObject.SetActive(true);
        LabelAlpha.Go();

        // Refresh redraws this cell at the new level, then the Soldier screen's CheckCover runs
        // after the gold change.
        Refresh();

        UnitySingleTon<UIMgr>.Instance.Soldier.CheckCover();
    }

    /// <summary>
    /// Applies the same single-level cover rule as Refresh, with the same strict comparison,
    /// without redrawing labels or stats.
    /// </summary>
    void LevelUpCheckCover()
    {
        if (m_CellData.Explan)
        {
            return;
        }
        if (m_CellData.Level >= 2600)
        {
            m_SoldierGoldCoverSprite.gameObject.SetActive(true);
            return;
        }
        var db = SingleTon<DBMgr>.Instance.Get<DBLevel>(m_CellData.Level);
        var PriceData = db.Price;
        var price = m_CellData.CalcLevelUpPrice(PriceData[m_CellData.DB.Rank - 1]);
        if (SingleTon<PlayerMgr>.Instance.Gold > price)
        {
            m_SoldierGoldCoverSprite.gameObject.SetActive(false);
        }
        else
        {
            m_SoldierGoldCoverSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Outgame V2 , 셀 클릭 이벤트.
    /// </summary>
    void OnClickCell(GameObject ptr)
    {
        // Explanation entries ignore clicks; any other entry is passed as data when the
        // SoldierStatus contents are opened.
        if (m_CellData.Explan)
        {
            return;
        }
        UnitySingleTon<UIMgr>.Instance.SetActiveContents(UiActiveState.SoldierStatus, true, m_CellData);
    }

    void OnClickSprite(GameObject ptr, int num)
    {
    }

    void OnClickGold(GameObject ptr)
    {
        switch (ptr.name)
        {
            // Left buys 100 levels and Right buys 10. SetUpgradeSprite(true) then re-prices both
            // buttons from the new level, and the 2 second countdown restarts.
            case "Left Upgrade Sprite":
                LevelUp(100);
                SetUpgradeSprite(true);
                EnableSecond = 2f;
                break;
            case "Right Upgrade Sprite":
                LevelUp(10);
                SetUpgradeSprite(true);
                EnableSecond = 2f;
                break;

            case "Soldier Gold Sprite":
                // The null check covers only the gold sprite branch.
                if (m_CellData == null)
                {
                    Debug.Log("OnClickGold CellData == null");
                    return;
                }

                switch (m_CellData.ScrollType)
                {
                    case SoldierScrollType.Soldier:
                        LevelUp(1);


                        // When the quick buttons are already open, they are re-priced after the
                        // one-level gain, but the countdown is not restarted here.
                        if (m_LeftUpgradeSprite.gameObject.activeSelf)
                            SetUpgradeSprite(true);

                        // 3번 연속 클릭 판별.
                        if (GoldClickTime.Count < 3)
                            GoldClickTime.Add(RealTime.time);

                        // The timestamps do not form a sliding window. Clicks at 0.0, 0.6 and 1.2
                        // s give a term of 1.2, below 1.5, so the buttons show for 2 s. Clicks at
                        // 0, 1 and 2 s give a term of 2, so the list is cleared and counting
                        // starts again.
                        if (GoldClickTime.Count == 3)
                        {
                            float term = GoldClickTime[2] - GoldClickTime[0];
                            if (term < 1.5f)
                            {
                                SetUpgradeSprite(true);
                                EnableSecond = 2f;
                                GoldClickTime.Clear();
                            }
                            else
                            {
                                GoldClickTime.Clear();
                            }
                        }
                        break;

                    case SoldierScrollType.SoldierStorage:
                        // In storage mode the gold sprite swaps in this soldier through
                        // SoldierChange, and in buy mode it goes to the Soldier screen's Buy.
                        SingleTon<PlayerMgr>.Instance.SoldierChange(m_CellData);

                        break;

                    case SoldierScrollType.SoldierBuy:
                        UnitySingleTon<UIMgr>.Instance.Soldier.Buy(m_CellData);
                        break;
                }
                break;
        }
    }

    void Update()
    {
        // The exact value 0 is set only by the reset below, so an idle cell skips all work.
        if (EnableSecond == 0)
            return;

        // Counts down with NGUI's RealTime delta rather than Time.deltaTime.
        EnableSecond -= RealTime.deltaTime;
        if (EnableSecond <= 0)
        {
            // Clamping to 0 makes later frames return early, and the buttons are hidden once.
            EnableSecond = 0;
            SetUpgradeSprite(false);
        }
    }

    /// <summary>
    /// Shows or hides both quick buttons. When showing them, it prices +10 on the right and +100 on
    /// the left from the current level, and hides each one whose target reaches 2600. At level
    /// 2550, for example, +10 reaches 2560 and stays visible, while +100 would reach 2650 and is
    /// hidden.
    /// </summary>
    void SetUpgradeSprite(bool isActive)
    {
        m_LeftUpgradeSprite.gameObject.SetActive(isActive);
        m_RightUpgradeSprite.gameObject.SetActive(isActive);

        if (isActive)            
        {
            BigInteger price = 0;
            int levelPlus = 10;
            int levelPlus2 = 100;

            // The test is strict: at level 2590 the target is 2600, which is not below 2600, so
            // the +10 button is hidden.
            if (m_CellData.Level + levelPlus < 2600)
            {
                for (int i = m_CellData.Level; i < m_CellData.Level + levelPlus; i++)
                {
                    var db = SingleTon<DBMgr>.Instance.Get<DBLevel>(i);
                    if (db == null)
                    {
                        Log.Error("Level up DB null Lv. : " + i);
                        // Returning here also skips the +100 pricing, leaving those labels with
                        // their earlier text.
                        return;
                    }
                    var PriceData = db.Price;

                    price += PriceData[m_CellData.DB.Rank - 1];
                }
                var PriceSum = m_CellData.CalcLevelUpPrice(price);

                m_RightUpgradePlusLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000090) + levelPlus;
                m_RightUpgradePriceLabel.text = Util.ParseString(PriceSum);

                // Here the cover appears only when the price exceeds gold, so gold equal to the
                // price leaves the button uncovered.
                if (PriceSum > SingleTon<PlayerMgr>.Instance.Gold)
                {
                    m_RightUpgradeCoverSprite.gameObject.SetActive(true);
                }
                else
                {
                    m_RightUpgradeCoverSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                m_RightUpgradeSprite.gameObject.SetActive(false);
            }


            // Resets the running sum so the 100-level total does not include the 10-level total.
            price = 0; 
            if (m_CellData.Level + levelPlus2 < 2600)
            {
                for (int i = m_CellData.Level; i < m_CellData.Level + levelPlus2; i++)
                {
                    var db = SingleTon<DBMgr>.Instance.Get<DBLevel>(i);
                    if (db == null)
                    {
                        Log.Error("Level up DB null Lv. : " + i);
                        return;
                    }
                    var priceData = db.Price;

                    price += priceData[m_CellData.DB.Rank - 1];
                }
                var priceSum = m_CellData.CalcLevelUpPrice(price);

                m_LeftUpgradePlusLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000090) + levelPlus2;
                m_LeftUpgradePriceLabel.text = Util.ParseString(priceSum);

                if (priceSum > SingleTon<PlayerMgr>.Instance.Gold)
                {
                    m_LeftUpgradeCoverSprite.gameObject.SetActive(true);
                }
                else
                {
                    m_LeftUpgradeCoverSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                m_LeftUpgradeSprite.gameObject.SetActive(false);
            }
        }
    }
}
