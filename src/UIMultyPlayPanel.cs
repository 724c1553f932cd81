/*
 * Runs the real-time match search screen: it opens with the player's party, asks GPGSMgr for a
 * quick game, and then either waits for a real opponent or falls back to a bot. State carries the
 * flow. SetActive(true) sets Matching, and Update animates the waiting text and cycles random bot
 * previews; after more than seven seconds it moves to Match_Bot and then Battle_Start. Multiplayer
 * events reach OnAction through UpdateAction: a connection stores the opponent's name, and a
 * received message fixes that opponent and starts the battle. Both paths end in SetMatchInfo,
 * which fills the enemy slots and hands the data to ConfigMgr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Linq;

public class UIMultyPlayPanel : UIBase
{
    /// <summary>
    /// None when closed, Matching while searching, Match_Bot for a single Update while a bot is
    /// chosen, and Battle_Start once the opponent is fixed.
    /// </summary>
    public UIMatchState State;
    /// <summary>
    /// Seconds spent in Matching, summed from RealTime.deltaTime; drives the dot animation and the
    /// bot fallback.
    /// </summary>
    private float m_MatchTotalSec;
    /// <summary>
    /// GameTime stamp of the last random preview refresh.
    /// </summary>
    public DateTime m_MatchCompSec;
    /// <summary>
    /// Display name from the latest RoomConnected event, held until a message arrives.
    /// </summary>
    private string m_RoomConnectUserName = string.Empty;
    /// <summary>
    /// Entry point for multiplayer events; Initialize subscribes OnAction to it.
    /// </summary>
    public Action<MultiplayerListenerType, object> UpdateAction;

    // Object Panel
    private UIPanel m_ObjectPanel;
    private UILabel m_TitleLabel;
    private UILabel m_PlayerNameLabel;
    private UILabel m_EnemyNameLabel;
    private UILabel m_MultyRewardLabel;
    private UILabel m_MultyRewardValueLabel;
    private UISprite m_EscSprite;
    private BoxCollider m_EscSpriteCol;
    private string m_MatchStr;

    // MatchGroup
    private GameObject m_MatchInfoGroup;
    private UISprite m_PvpMarkSprite;
    private UILabel m_PvpPlayerLabel;
    /// <summary>
    /// Slot views for the player's party, in scene order under the player panel; m_EnemyInfo is
    /// built the same way under the enemy panel.
    /// </summary>
    private List<Info> m_PlayerInfo;
    private UILabel m_PvpEnemyLabel;
    private List<Info> m_EnemyInfo;

    public override bool Initialize()
    {
        MainPanel = GameObject.Find("MultyPlay Panel").GetComponent<UIPanel>();
        m_PlayerInfo = new List<Info>();
        m_EnemyInfo = new List<Info>();

        Transform[] panel = MainPanel.GetComponentsInChildren<Transform>();
        for (int i = 0; i < panel.Length; i++)
        {
            switch (panel[i].name)
            {
                case "Object Panel":
                    m_ObjectPanel = panel[i].gameObject.GetComponent<UIPanel>();
                    break;
                case "Title Label":
                    m_TitleLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Player Name Label":
                    m_PlayerNameLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Enemy Name Label":
                    m_EnemyNameLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Multy Reward Label":
                    m_MultyRewardLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Multy Reward Value Label":
                    m_MultyRewardValueLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Esc Sprite":
                    m_EscSprite = panel[i].GetComponent<UISprite>();
                    m_EscSpriteCol = panel[i].GetComponent<BoxCollider>();
                    UIEventListener.Get(panel[i].gameObject).onClick = OnClickSprite;
                    break;
                case "Match Info Group":
                    m_MatchInfoGroup = panel[i].gameObject;
                    break;
                case "Pvp Mark Sprite":
                    m_PvpMarkSprite = panel[i].GetComponent<UISprite>();
                    break;
                case "Pvp Player Panel":
                    // Every descendant whose name starts with "Soldier Texture" becomes one slot.
                    // Its first child must be the enchant label and its second the background
                    // texture.
                    Transform[] Player = panel[i].GetComponentsInChildren<Transform>();
                    for (int j = 0; j < Player.Length; j++)
                    {
                        if (Player[j].name.StartsWith("Soldier Texture"))
                        {
                            UITexture mainTex = Player[j].GetComponent<UITexture>();
                            UITexture bgTex = Player[j].GetChild(1).GetComponent<UITexture>();
                            UILabel enchantLabel = Player[j].GetChild(0).GetComponent<UILabel>();
                            m_PlayerInfo.Add(new Info(mainTex, bgTex, enchantLabel));
                        }
                    }
                    break;
                case "Pvp Player Label":
                    m_PvpPlayerLabel = panel[i].GetComponent<UILabel>();
                    break;
                case "Pvp Enemy Panel":
                    Transform[] Enemy = panel[i].GetComponentsInChildren<Transform>();
                    for (int j = 0; j < Enemy.Length; j++)
                    {
                        if (Enemy[j].name.StartsWith("Soldier Texture"))
                        {
                            UITexture mainTex = Enemy[j].GetComponent<UITexture>();
                            UITexture bgTex = Enemy[j].GetChild(1).GetComponent<UITexture>();
                            UILabel enchantLabel = Enemy[j].GetChild(0).GetComponent<UILabel>();
                            m_EnemyInfo.Add(new Info(mainTex, bgTex, enchantLabel));
                        }
                    }
                    break;
                case "Pvp Enemy Label":
                    m_PvpEnemyLabel = panel[i].GetComponent<UILabel>();
                    break;
            }
        }

        MainPanel.gameObject.SetActive(false);
        State = UIMatchState.None;
        m_MatchTotalSec = 0;
        // Seeds the stamp so that the first preview refresh waits half a second.
        m_MatchCompSec = SingleTon<PlayerMgr>.Instance.GameTime;

        // From here on, invoking UpdateAction delivers events to OnAction.
        UpdateAction += OnAction;
        IsInitialize = true;
        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// On close, isPop decides whether the top of the UI stack is popped; the coroutine is stopped,
    /// the room is left and State is reset either way. Always returns true.
    /// </summary>
    public bool SetActive(bool isActive, bool isPop = true)
    {
        if (isActive)
        {
            MainPanel.gameObject.SetActive(isActive);

            m_TitleLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000176);
            m_PlayerNameLabel.text = SingleTon<GPGSMgr>.Instance.GetNameGPGS();
            m_MatchStr = SingleTon<DBMgr>.Instance.GetText(1000000178);
            m_EnemyNameLabel.text = m_MatchStr;
            m_MultyRewardLabel.text = SingleTon<DBMgr>.Instance.GetText(1000000177);
            m_MultyRewardValueLabel.text = 5.ToString();
            // The close button is restored here because a fixed match greys it out and disables
            // its collider.
            m_EscSprite.color = new Color(1f, 1f, 1f);
            m_EscSpriteCol.enabled = true;

            // Open Action
            m_ObjectPanel.transform.localScale = Vector3.zero;
            // Starts the search and resets both timers, so Update counts from zero on the next
            // frame.
            m_MatchInfoGroup.gameObject.SetActive(true);

            SingleTon<GPGSMgr>.Instance.CreateQuickGame();
            State = UIMatchState.Matching;
            m_MatchTotalSec = 0;
            m_MatchCompSec = SingleTon<PlayerMgr>.Instance.GameTime;

            // Set Party
            int index = 0;
            // Fills player slots in order with every soldier except the Main type. Example: five
            // soldiers including one Main fill slots 0 to 3 and blank 4 to 7. The slot list needs
            // at least eight entries and at least as many as there are non-Main soldiers.
            m_PvpPlayerLabel.text = m_PlayerNameLabel.text;
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Soldier.Count; i++)
            {
                SoldierCellData cell = SingleTon<PlayerMgr>.Instance.Soldier[i] as SoldierCellData;
                switch (cell.DB.Type)
                {
                    case SoldierType.Main:
                        continue;
                }

                m_PlayerInfo[index].Set(cell.DB.Icon, cell.DB.Rank, cell.Enchant);
                index++;
            }
            if (index < 8)
            {
                for (int i = index; i < 8; i++)
                {
                    m_PlayerInfo[i].SetEmpty();
                }
            }

            // The object panel was set to zero scale above, so this grows it into view.
            LeanTween.scale(m_ObjectPanel.gameObject, Vector3.one, 0.3f * SingleTon<PlayerMgr>.Instance.NowTimeScale)
                     .setEase(LeanTweenType.easeOutExpo);

            SingleTon<UIActiveMgr>.Instance.UIActiveStack.Push(this);
        }
        else
        {
            // Rand Stop
            UnitySingleTon<ConfigMgr>.Instance.StopMultyPlayCoroutine();

            if (isPop)
            {
                SingleTon<UIActiveMgr>.Instance.UIActiveStack.Pop();
            }
            // With State back at None, Update no longer advances the search.
            SingleTon<GPGSMgr>.Instance.LeaveRoom();
            State = UIMatchState.None;
            Close();
        }

        return true;
    }

    private void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Esc Sprite":
                SetActive(false, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// RoomConnected only records the participant's name; RealTimeMessageReceived commits it. Both
    /// are ignored once a bot was picked or the battle started, so a late opponent cannot replace
    /// the chosen one.
    /// </summary>
    public void OnAction(MultiplayerListenerType type, object obj)
    {
        switch (type)
        {
            case MultiplayerListenerType.RoomConnected:
                if (State == UIMatchState.Match_Bot)
                    return;
                if (State == UIMatchState.Battle_Start)
                    return;

                // For this event obj must be a Participant.
                Participant connectUser = (obj as Participant);
                m_RoomConnectUserName = connectUser.DisplayName;
                break;
            case MultiplayerListenerType.RealTimeMessageReceived:
                if (State == UIMatchState.Match_Bot)
                    return;
                if (State == UIMatchState.Battle_Start)
                    return;

                // Locks the close button and leaves the room before handing the received list to
                // SetMatchInfo. The stored name is then cleared for the next search.
                m_EnemyNameLabel.text = m_RoomConnectUserName;
                m_EscSprite.color = new Color(0.5f, 0.5f, 0.5f);
                m_EscSpriteCol.enabled = false;
                State = UIMatchState.Battle_Start;
                SingleTon<GPGSMgr>.Instance.LeaveRoom();

                // For this event obj is expected to be the opponent's MatchUserData list.
                List<PlayerMgr.MatchUserData> list = obj as List<PlayerMgr.MatchUserData>;
                SetMatchInfo(list);

                m_RoomConnectUserName = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Meant to be called each frame; does nothing until Initialize has run. Only Matching and
    /// Match_Bot do work, so None and Battle_Start leave the screen as it is.
    /// </summary>
    public void Update()
    {
        if (!base.IsInitialize)
            return;

        switch (State)
        {
            case UIMatchState.Matching:
                m_MatchTotalSec += RealTime.deltaTime;

                // 0.5초 마다 유저 닉네임 갱신
                if (m_MatchCompSec.AddMilliseconds(500) < SingleTon<PlayerMgr>.Instance.GameTime)
                {
                    // Moving the stamp to now puts the next refresh another half second away.
                    m_MatchCompSec = SingleTon<PlayerMgr>.Instance.GameTime;
                    RandMatchUser();
                }

                // Adds one dot per started second: at 2.4 seconds the label is the search text
                // plus three dots, and at 6.9 seconds it has seven. Once past seven seconds the
                // search gives up on a real opponent and leaves the room.
                if (m_MatchTotalSec < 1)
                    m_EnemyNameLabel.text = m_MatchStr + ".";
                else if (m_MatchTotalSec < 2)
                    m_EnemyNameLabel.text = m_MatchStr + "..";
                else if (m_MatchTotalSec < 3)
                    m_EnemyNameLabel.text = m_MatchStr + "...";
                else if (m_MatchTotalSec < 4)
                    m_EnemyNameLabel.text = m_MatchStr + "....";
                else if (m_MatchTotalSec < 5)
                    m_EnemyNameLabel.text = m_MatchStr + ".....";
                else if (m_MatchTotalSec < 6)
                    m_EnemyNameLabel.text = m_MatchStr + "......";
                else if (m_MatchTotalSec < 7)
                    m_EnemyNameLabel.text = m_MatchStr + ".......";
                else if (m_MatchTotalSec > 7)
                {
                    State = UIMatchState.Match_Bot;
                    SingleTon<GPGSMgr>.Instance.LeaveRoom();
                }
                break;
            case UIMatchState.Match_Bot:
                // State moves to Battle_Start first, so this block runs once. The name from
                // GetPvpUser is the lookup key for the bot's soldier list, which must be present.
                State = UIMatchState.Battle_Start;
                string userName = SingleTon<PlayerMgr>.Instance.GetPvpUser();
                List<PlayerMgr.MatchUserData> list = SingleTon<PlayerMgr>.Instance.BotUserDictionary[userName];
                m_EnemyNameLabel.text = userName;
                m_EscSprite.color = new Color(0.5f, 0.5f, 0.5f);
                m_EscSpriteCol.enabled = false;
                SetMatchInfo(list);
                break;
        }
    }

    /// <summary>
    /// While searching, shows a random bot's name and party in the enemy slots without starting
    /// anything; SetMatchInfo replaces this preview once an opponent is fixed.
    /// </summary>
    private void RandMatchUser()
    {
        string userName = SingleTon<PlayerMgr>.Instance.GetPvpUser();
        List<PlayerMgr.MatchUserData> list = SingleTon<PlayerMgr>.Instance.BotUserDictionary[userName];
        m_EnemyNameLabel.text = userName;

        m_PvpEnemyLabel.text = m_EnemyNameLabel.text;
        int index = 0;
        for (int i = 0; i < list.Count; i++)
        {
            DBSoldier db = SingleTon<DBMgr>.Instance.Get<DBSoldier>(list[i].Index);
            // The bot list must not be longer than the enemy slot list; slots past its end are
            // blanked up to eight.
            m_EnemyInfo[i].Set(db.Icon, db.Rank, list[i].Enchant);
            index++;
        }
        if (index < 8)
        {
            for (int i = index; i < 8; i++)
            {
                m_EnemyInfo[i].SetEmpty();
            }
        }
    }

    /// <summary>
    /// Copies both names into the match info labels and shows the opponent's soldiers, each looked
    /// up by its DB index. It blanks the remaining slots up to eight, then starts the match through
    /// ConfigMgr with the same data.
    /// </summary>
    private void SetMatchInfo(List<PlayerMgr.MatchUserData> data)
    {
        m_PvpPlayerLabel.text = m_PlayerNameLabel.text;
        m_PvpEnemyLabel.text = m_EnemyNameLabel.text;
        int index = 0;
        for (int i = 0; i < data.Count; i++)
        {
            DBSoldier db = SingleTon<DBMgr>.Instance.Get<DBSoldier>(data[i].Index);
            m_EnemyInfo[index].Set(db.Icon, db.Rank, data[i].Enchant);
            index++;
        }
        if (index < 8)
        {
            for (int i = index; i < 8; i++)
            {
                m_EnemyInfo[i].SetEmpty();
            }
        }

        UnitySingleTon<ConfigMgr>.Instance.GoMultyPlay(data);
    }

    /// <summary>
    /// Views for one party slot: soldier icon, rank background and enchant text.
    /// </summary>
    public class Info
    {
        private UITexture m_Texture;
        private UITexture m_BGTexture;
        private UILabel m_EnchantLabel;

        public Info(UITexture texture, UITexture bgtexture, UILabel enchantlabel)
        {
            m_Texture = texture;
            m_BGTexture = bgtexture;
            m_EnchantLabel = enchantlabel;
        }

        public void Set(int icon, int rank, int enchant)
        {
            m_Texture.selectTextureNum = icon;
            m_Texture.color = Color.white;
            // The background texture number is the rank added to 41, so rank 3 selects 44.
            m_BGTexture.selectTextureNum = 41 + rank;
            // Enchant 0 shows nothing; any other value gets a plus sign, so 3 shows "+3".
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
        /// An empty slot gets a fixed icon, a half-transparent grey tint and background number 0.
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
