/*
 * Shows the result panel after a type dungeon and grants its reward. SetActive(true, win,
 * celldata) reads celldata on both paths. A win shows the dungeon's title, rolls and grants one
 * reward chosen by D_RewardType, extends LastDungeonTime and counts an EnterDungeon achievement; a
 * loss only shows the lose texts. Pressing Yes hides the panel, which clears StageMgr's
 * NowDungeonInfo, and hands the loading screen a callback that advances and starts the next stage.
 * Unlike the other panels, this one does not use UIActiveMgr's stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UITypeDungeonRewardPanel : UIBase
{
    #region Bind member variables

    // Object group
    UIPanel m_ObjectPanel;
    UISprite m_WinSprite;
    UISprite m_LoseSprite;
    UISprite m_TitleIconSprite;
    UILabel m_TitleLabel;
    UILabel m_LoseLabel;

    GameObject m_GoodsRewardGroup;
    UISprite m_GoodsSprite;
    UILabel m_GoodsLabel;

    GameObject m_ItemRewardGroup;
    UITexture m_ItemTexture;
    UITexture m_ItemBGTexture;
    UISprite m_ItemStarSprite;
    UILabel m_ItemNameLabel;

    UILabel m_YesLabel;
    #endregion Bind member variable

    public override bool Initialize()
    {
        #region Bind objects

        // Find only sees active objects, and the panel is deactivated at the end of this method,
        // so Initialize can only find it once.
        MainPanel = GameObject.Find("Type Dungeon Reward Panel").GetComponent<UIPanel>();
        Transform[] transformKeys = MainPanel.GetComponentsInChildren<Transform>();

        for (int i = 0; i < transformKeys.Length;i += 1)
        {
            Transform trans = transformKeys[i];
            switch (trans.name)
            {
                case "Object Panel":
                    m_ObjectPanel = trans.gameObject.GetComponent<UIPanel>();
                    break;
                case "Win Sprite":
                    m_WinSprite = trans.GetComponent<UISprite>();
                    break;
                case "Lose Sprite":
                    m_LoseSprite = trans.GetComponent<UISprite>();
                    break;
                case "Title Icon Sprite":
                    m_TitleIconSprite = trans.GetComponent<UISprite>();
                    break;
                case "Title Label":
                    m_TitleLabel = trans.GetComponent<UILabel>();
                    break;
                case "Lose Label":
                    m_LoseLabel = trans.GetComponent<UILabel>();
                    break;
                case "Goods Reward Group":
                    m_GoodsRewardGroup = trans.gameObject;
                    break;
                case "Goods Sprite":
                    m_GoodsSprite = trans.GetComponent<UISprite>();
                    break;
                case "Goods Label":
                    m_GoodsLabel = trans.GetComponent<UILabel>();
                    break;
                case "Item Reward Group":
                    m_ItemRewardGroup = trans.gameObject;
                    break;
                case "Item Texture":
                    m_ItemTexture = trans.GetComponent<UITexture>();
                    break;
                case "Item BG Texture":
                    m_ItemBGTexture = trans.GetComponent<UITexture>();
                    break;
                case "Item Star Sprite":
                    m_ItemStarSprite = trans.GetComponent<UISprite>();
                    break;
                case "Item Name Label":
                    m_ItemNameLabel = trans.GetComponent<UILabel>();
                    break;
                case "Yes Sprite":
                    UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
                    break;
                case "Yes Label":
                    m_YesLabel = trans.GetComponent<UILabel>();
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

    public bool SetActive(bool isActive, bool win = false, DungeonCellData celldata = null)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);
            if (win)
            {
                // Both reward groups are hidden first, so only the one picked below becomes
                // visible.
                m_GoodsRewardGroup.SetActive(false);
                m_ItemRewardGroup.SetActive(false);

                m_LoseLabel.gameObject.SetActive(false);
                m_WinSprite.gameObject.SetActive(true);
                m_LoseSprite.gameObject.SetActive(false);

                // The title text key is a fixed base plus the dungeon's Index, so every dungeon
                // Index needs its own text entry.
                int num = 1000000203 + celldata.DB.Index;
                // The sprite name is the lowercase Type name followed by Grade; a Type named Abc
                // with grade 2 gives abc2.
                m_TitleIconSprite.spriteName = celldata.DB.Type.ToString().ToLower() + celldata.DB.Grade.ToString();
                m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(num);
                m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016);

                // 던전에서 보상 출력
                switch (celldata.DB.D_RewardType)
	            {
		            case DungeonRewardType.Gold:
                        m_GoodsRewardGroup.SetActive(true);
                        
                        m_GoodsSprite.spriteName = "Common_Money_Gold";
                        // Random.Next excludes its upper bound, so adding 1 gives a multiplier
                        // from RewardMinValue+1 to RewardMaxValue; for example, min 1 and max 5
                        // yield 2 to 5.
                        int goldMin = Constant.staticRandom.Next(celldata.DB.RewardMinValue, celldata.DB.RewardMaxValue) + 1;
                        // The product is held as a BigInteger, and the label and the grant use the
                        // same value; for example, AllQuestGold 1200 × 3 shows and grants 3600
                        // gold.
                        BigInteger gold_answer = SingleTon<PlayerMgr>.Instance.AllQuestGold * goldMin;
                        m_GoodsLabel.text = Util.ParseString(gold_answer);
                        SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Plus, gold_answer);
                        break;
		            case DungeonRewardType.Honor:
                        m_GoodsRewardGroup.SetActive(true);
                        
                        m_GoodsSprite.spriteName = "Common_Money_Honor";
                        // This is the same roll as for gold, but the rolled number itself is shown
                        // and granted as honor.
                        int honorMin = Constant.staticRandom.Next(celldata.DB.RewardMinValue, celldata.DB.RewardMaxValue) + 1;

                        m_GoodsLabel.text = honorMin.ToString();
                        SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Honor, SpendType.Plus, honorMin);
			            break;
		            case DungeonRewardType.Carat:
                        m_GoodsRewardGroup.SetActive(true);
                        
                        m_GoodsSprite.spriteName = "Common_Money_Carat";
                        int caratMin = Constant.staticRandom.Next(celldata.DB.RewardMinValue, celldata.DB.RewardMaxValue) + 1;

                        m_GoodsLabel.text = caratMin.ToString();
                        SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, caratMin);
			            break;
		            case DungeonRewardType.Item:
                        m_ItemRewardGroup.SetActive(true);

                        DBGacha gacha = null;

                        // This is the first of two rolls in [0, 1000000). The first picks a box
                        // among BoxGacha entries whose Group equals RewardMaxValue; the second
                        // picks an item from the ItemGacha group named by that box's ValueIndex.
                        int i = Util.staticRandom.Next(1000000);

                        IEnumerable<DBGacha> gacha1 = from p in SingleTon<DBMgr>.Instance.GachaList where p.Type == GachaType.BoxGacha && p.Group == celldata.DB.RewardMaxValue select p;
                        // This takes the first entry, in GachaList order, whose Percent exceeds
                        // the roll. With Percents 300000, 700000 and 1000000 and a roll of 450000,
                        // the second entry wins. The group needs an entry above the roll, or gacha
                        // stays null.
                        foreach (DBGacha item in gacha1)
                        {
                            if (item.Percent > i)
                            {
                                gacha = item;
                                break;
                            }
                        }

                        // This is a fresh roll, independent of the box roll.
                        i = Util.staticRandom.Next(1000000);

                        IEnumerable<DBGacha> gacha2 = from p in SingleTon<DBMgr>.Instance.GachaList where p.Type == GachaType.ItemGacha && p.Group == gacha.ValueIndex select p;
                        foreach (DBGacha item in gacha2)
                        {
                            if (item.Percent > i)
                            {
                                gacha = item;
                                break;
                            }
                        }

                        // The chosen entry's ValueIndex is used as the DBItem key.
                        int cnt = gacha.ValueIndex;
                        DBItem item_list = SingleTon<DBMgr>.Instance.Get<DBItem>(cnt);
                        m_ItemTexture.selectTextureNum = item_list.Icon;
                        // The background texture is picked by adding the item's Rank to a fixed
                        // base.
                        m_ItemBGTexture.selectTextureNum = 41 + item_list.Rank;
                        // The cast keeps the division in floats: Rank 3 fills half the stars and
                        // Rank 6 fills all of them.
                        m_ItemStarSprite.fillAmount = (float) item_list.Rank / 6;
                        m_ItemNameLabel.text = item_list.Name;

                        // 장비 보유 갯수 +1
                        SingleTon<PlayerMgr>.Instance.AddEquip(item_list.Index);
			            break;
		            default:
                        // An unknown reward type is only logged, so the panel shows with both
                        // reward groups hidden.
                        Log.Error("dr_type default case");
			            break;
	            }

                // 던전 끝나는 시간 연장( 해당 던전의 8분 + 2분 추가 )
                if (SingleTon<PlayerMgr>.Instance.LastDungeonTime < SingleTon<PlayerMgr>.Instance.GameTime)
                {
                    // If the deadline has already passed, it restarts 600 seconds from now;
                    // otherwise 600 seconds are added to it, so wins stack. For example, a
                    // deadline 120 seconds ahead becomes 720 seconds ahead.
                    SingleTon<PlayerMgr>.Instance.LastDungeonTime = SingleTon<PlayerMgr>.Instance.GameTime.AddSeconds(600);
                }
                else
                {
                    SingleTon<PlayerMgr>.Instance.LastDungeonTime = SingleTon<PlayerMgr>.Instance.LastDungeonTime.AddSeconds(600);
                }
                // This is counted only on a win.
                SingleTon<PlayerMgr>.Instance.UpdateAchievement(AchievementType.EnterDungeon, 1);
            }
            else
            {
                m_GoodsRewardGroup.SetActive(false);
                m_ItemRewardGroup.SetActive(false);

                m_LoseLabel.gameObject.SetActive(true);
                m_WinSprite.gameObject.SetActive(false);
                m_LoseSprite.gameObject.SetActive(true);

                // The loss path still reads celldata for the title and the icon, so celldata must
                // not be null here either.
                int num = 1000000203 + celldata.DB.Index;
                m_TitleIconSprite.spriteName = celldata.DB.Type.ToString().ToLower() + celldata.DB.Grade.ToString();
                m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(num);
                m_YesLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000016);
                m_LoseLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000175);
            }

            // Back2Idle Tween Animation
            m_ObjectPanel.transform.localScale = Vector3.zero;
            // This uses easeOutBack, unlike the other panels' easeOutExpo.
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            MainPanel.gameObject.SetActive(false);
            // NowDungeonInfo is cleared on every close, including the one from the Yes click.
            UnitySingleTon<StageMgr>.Instance.NowDungeonInfo = null;
        }

        return true;
    }

    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Yes Sprite":
                // Hiding the panel first clears NowDungeonInfo before the next stage is set up.
                SetActive(false);
                // Loading Sprite

                System.Action callback = () => {
                    UnitySingleTon<UIMgr>.Instance.StageSprite.gameObject.SetActive(true);
                    UnitySingleTon<StageMgr>.Instance.NextStage();                    // Stage Set
                    UnitySingleTon<StageMgr>.Instance.StageStart();
                    UnitySingleTon<UIMgr>.Instance.Loading.SetActive(false);
                };

                // The loading screen is given the callback; when it runs depends on that screen.
                UnitySingleTon<UIMgr>.Instance.Loading.SetActive(true, callback);
                break;
            default:
                break;
        }
    }
}
