/*
 * Runs the PvP screen. Initialize binds labels and click handlers under "Pvp Group" and wraps each
 * "Soldier Texture" slot in the player and enemy panels in an Info. SetActive fills those slots
 * from the player's soldiers and from the bot roster stored under the current enemy name, greying
 * out unused slots up to eight. Update redraws two countdowns from GameTime every frame.
 * OnClickSprite either starts a battle, which sets a 300-second cooldown, or changes the enemy:
 * the change is free once its 180-second cooldown has passed and otherwise costs 3 carats.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class UIPvp : UIBase
{
    UIPanel m_ObjectPanel;

    UILabel m_NameLabel;
    UILabel m_ExplanLabel;

    UILabel m_BattleLabel;
    UILabel m_EnemyChangeLabel;
    UILabel m_PlayerCaratLabel;

    UILabel m_PlayerNameLabel;
    /// <summary>
    /// One Info per player soldier slot, kept in hierarchy order.
    /// </summary>
    List<Info> m_PlayerInfo;

    UILabel m_EnemyNameLabel;
    List<Info> m_EnemyInfo;


    public override bool Initialize()
    {
        m_PlayerInfo = new List<Info>();
        m_EnemyInfo = new List<Info>();

        GameObject root = GameObject.Find("Pvp Group");

        Transform[] transforms = root.GetComponentsInChildren<Transform>();
        foreach (Transform trans in transforms)
        {
            switch (trans.name)
            {
                case "Object Panel":
                    m_ObjectPanel = trans.gameObject.GetComponent<UIPanel>();
                    break;
                case "Name Label":
                    m_NameLabel = trans.GetComponent<UILabel>();
                    break;
                case "Explan Label":
                    m_ExplanLabel = trans.GetComponent<UILabel>();
                    break;

                case "Player Name Label":
                    m_PlayerNameLabel = trans.GetComponent<UILabel>();
                    break;
                case "Enemy Name Label":
                    m_EnemyNameLabel = trans.GetComponent<UILabel>();
                    break;

                case "Battle Sprite":
                    UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
                    break;
                case "Enemy Change Sprite":
                    UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
                    break;
                case "Battle Label":
                    m_BattleLabel = trans.GetComponent<UILabel>();
                    break;
                case "Enemy Change Label":
                    m_EnemyChangeLabel = trans.GetComponent<UILabel>();
                    break;
                case "Player Carat Label":
                    m_PlayerCaratLabel = trans.GetComponent<UILabel>();
                    break;

                case "Pvp Player Panel":
                    {
                        // Each slot must have its enchant label as child 0 and its background
                        // texture as child 1. GetComponentsInChildren returns slots in hierarchy
                        // order, which fixes the slot order.
                        Transform[] pvpPlayer = trans.GetComponentsInChildren<Transform>();

                        foreach (Transform pvp in pvpPlayer)
                        {
                            if (pvp.name.StartsWith("Soldier Texture") == false)
                            {
                                continue;
                            }

                            UITexture soldierTexture = pvp.GetComponent<UITexture>();
                            UITexture bgTexture = pvp.GetChild(1).GetComponent<UITexture>();

                            UILabel enchantLabel = pvp.GetChild(0).GetComponent<UILabel>();

                            m_PlayerInfo.Add(new Info(soldierTexture, bgTexture, enchantLabel));
                        }
                    }

                    break;

                case "Pvp Enemy Panel":
                    {
                        Transform[] pvpEnemy = trans.GetComponentsInChildren<Transform>();

                        foreach (Transform pvp in pvpEnemy)
                        {
                            if (pvp.name.StartsWith("Soldier Texture") == false)
                            {
                                continue;
                            }

                            UITexture soldierTexture = pvp.GetComponent<UITexture>();
                            UITexture bgTexture = pvp.GetChild(1).GetComponent<UITexture>();

                            UILabel enchantLabel = pvp.GetChild(0).GetComponent<UILabel>();

                            m_EnemyInfo.Add(new Info(soldierTexture, bgTexture, enchantLabel));
                        }
                    }

                    break;

            }
        }

        IsInitialize = true;

        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        m_NameLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000005);
        m_ExplanLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000117);
    }

    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            // An empty enemy name means no opponent has been chosen yet, so one is requested
            // before the roster lookup below.
            if (SingleTon<PlayerMgr>.Instance.NowPvpEnemyName == string.Empty)
            {
                SingleTon<PlayerMgr>.Instance.GetPvpUser();
            }

            m_PlayerNameLabel.text = "Player";

            int count = 0;
            // Soldiers whose DB type is SoldierType.Null are skipped, so valid soldiers pack into
            // the first slots. For example, soldiers at positions 0, 2 and 5 fill slots 0 to 2.
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Soldier.Count; i++)
            {
                SoldierCellData data = SingleTon<PlayerMgr>.Instance.Soldier[i] as SoldierCellData;

                if (data.DB.Type == SoldierType.Null)
                {
                    continue;
                }

                m_PlayerInfo[count].Set(data.DB.Icon, data.DB.Rank, data.Enchant);

                count++;
            }

            // Greys out the remaining slots up to eight; this relies on at least eight Info
            // entries existing.
            if (count < 8)
            {
                for (int i = count; i < 8; i++)
                {
                    m_PlayerInfo[i].SetEmpty();
                }
            }

            count = 0;
            m_EnemyNameLabel.text = SingleTon<PlayerMgr>.Instance.NowPvpEnemyName;
            // Looks up the enemy roster by name; the dictionary indexer throws if the name is not
            // a key. Each entry's Index resolves to a DBSoldier, which supplies the icon and rank.
            List<PlayerMgr.MatchUserData> data2 = SingleTon<PlayerMgr>.Instance.BotUserDictionary[SingleTon<PlayerMgr>.Instance.NowPvpEnemyName];

            for (int i = 0; i < data2.Count; i++)
            {
                DBSoldier db = SingleTon<DBMgr>.Instance.Get<DBSoldier>(data2[i].Index);

                m_EnemyInfo[i].Set(db.Icon, db.Rank, data2[i].Enchant);

                count++;
            }

            if (count < 8)
            {
                for (int i = count; i < 8; i++)
                {
                    m_EnemyInfo[i].SetEmpty();
                }
            }
        }
    }

    public void Update()
    {
        if (!IsInitialize)
        {
            return;
        }

        // Once the free change time has passed, both labels show plain text. Otherwise they show a
        // countdown and the cost "3", which matches the 3 carats charged in OnClickSprite.
        if (SingleTon<PlayerMgr>.Instance.PvpEnemyFreeChangeTime < SingleTon<PlayerMgr>.Instance.GameTime)
        {
            m_EnemyChangeLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000111);
            m_PlayerCaratLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000112);

        }
        else
        {
            TimeSpan span = SingleTon<PlayerMgr>.Instance.PvpEnemyFreeChangeTime - SingleTon<PlayerMgr>.Instance.GameTime;

            // Minutes is only the minutes component of the span, which is enough for the 180- and
            // 300-second cooldowns that OnClickSprite sets.
            string minStr = (span.Minutes < 10f) ? '0' + span.Minutes.ToString() : span.Minutes.ToString();
            string secStr = (span.Seconds < 10f) ? '0' + span.Seconds.ToString() : span.Seconds.ToString();

            m_EnemyChangeLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000111) + "(" + minStr + ":" + secStr + " " + SingleTon<DBMgr>.Instance.GetText(1000000113) + ")";
            m_PlayerCaratLabel.text = "3";
        }

        if (SingleTon<PlayerMgr>.Instance.PvpStartTime < SingleTon<PlayerMgr>.Instance.GameTime)
        {
            m_BattleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000114);
        }
        else
        {
            TimeSpan span = SingleTon<PlayerMgr>.Instance.PvpStartTime - SingleTon<PlayerMgr>.Instance.GameTime;

            string minStr = (span.Minutes < 10f) ? '0' + span.Minutes.ToString() : span.Minutes.ToString();
            string secStr = (span.Seconds < 10f) ? '0' + span.Seconds.ToString() : span.Seconds.ToString();

            m_BattleLabel.text = minStr + ":" + secStr + " " + SingleTon<DBMgr>.Instance.GetText(1000000115);
        }
    }

    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Battle Sprite":
                // A battle is refused with a popup unless the stage state is Start, and again
                // while the battle cooldown is running.
                if (UnitySingleTon<StageMgr>.Instance.State != StageState.Start)
                {
                    UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000067));
                    return;
                }

                if (SingleTon<PlayerMgr>.Instance.PvpStartTime > SingleTon<PlayerMgr>.Instance.GameTime)
                {
                    UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000116));
                    return;
                }

                // The cooldown is set before loading starts, so a second click during loading gets
                // the cooldown popup instead of a second battle.
                SingleTon<PlayerMgr>.Instance.PvpStartTime = SingleTon<PlayerMgr>.Instance.GameTime.AddSeconds(300f);

                // Runs when loading completes: it hides the loading screen and switches contents
                // to Soldier.
                Action loadingAction = new Action(() =>
                {
                    UnitySingleTon<UIMgr>.Instance.Loading.SetActive(false);
                    UnitySingleTon<UIMgr>.Instance.SetContentsState(ContentsState.Soldier);
                });

                UnitySingleTon<UIMgr>.Instance.Loading.SetActive(true, loadingAction);

                break;
            case "Enemy Change Sprite":
                // While the free cooldown is running, a change costs 3 carats. If SetGoods returns
                // false, nothing changes and the cooldown is left as it is.
                if (SingleTon<PlayerMgr>.Instance.PvpEnemyFreeChangeTime > SingleTon<PlayerMgr>.Instance.GameTime)
                {
                    bool val = SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Minus, 3);

                    if (val == false)
                    {
                        return;
                    }

                    SingleTon<PlayerMgr>.Instance.GetPvpUser();
                    SetActive(true);
                }
                else
                {
                    // A free change restarts the 180-second cooldown, which is set after the
                    // roster is redrawn.
                    SingleTon<PlayerMgr>.Instance.GetPvpUser();
                    SetActive(true);

                    SingleTon<PlayerMgr>.Instance.PvpEnemyFreeChangeTime = SingleTon<PlayerMgr>.Instance.GameTime.AddSeconds(180f);
                }
                break;
        }
    }

    public class Info
    {
        UITexture m_Texture;
        UITexture m_BGTexture;

        UILabel m_EnchantLabel;

        public Info(UITexture texture, UITexture bgtexture, UILabel enchantlabel)
        {
            m_Texture = texture;
            m_BGTexture = bgtexture;
            m_EnchantLabel = enchantlabel;
        }

        /// <summary>
        /// The background index is 41 + rank, so rank 3 gives 44. An enchant of 0 leaves the label
        /// blank, and an enchant of 5 shows "+5".
        /// </summary>
        public void Set(int icon, int rank, int enchant)
        {
            m_Texture.selectTextureNum = icon;
            m_Texture.color = Color.white;

            m_BGTexture.selectTextureNum = 41 + rank;

            if (enchant == 0)
            {
                m_EnchantLabel.text = string.Empty;
            }
            else
            {
                m_EnchantLabel.text = '+' + enchant.ToString();
            }
        }

        /// <summary>
        /// Applies the half-transparent grey tint that Set replaces with white, and clears the
        /// enchant text.
        /// </summary>
        public void SetEmpty()
        {
            m_Texture.selectTextureNum = 42;
            m_Texture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

            m_BGTexture.selectTextureNum = 0;


            m_EnchantLabel.text = string.Empty;
        }
    }
}
