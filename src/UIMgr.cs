/*
 * Builds and runs the in-game NGUI interface as a scene singleton. Initialize finds named scene
 * objects, creates each sub-panel and calls its Initialize, wires click handlers and then selects
 * the Quest tab. Clicks on named sprites all go to OnClickSprite. It either opens a panel directly
 * or switches tabs through SetContentsState, which highlights one of the five bottom buttons and
 * moves the five content groups so only the chosen one sits at the origin. In the Game scene,
 * Update advances game time, the speed-boost display and several sub-panels each frame, then steps
 * a full-screen fade and reports its end to StageMgr. Initialize must run before Update,
 * SetContentsState or BottomLabelRefresh, because they index dictionaries it fills.
 */
using Common.Protocol;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class UIMgr : UnitySingleTon<UIMgr>
{
    /// <summary>
    /// These popup panels are created in Initialize and exposed read-only to other code.
    /// </summary>
    public UIPopup Popup { get; private set; }
    public UINewSoldierPopup NewSoldierPopup { get; private set; }
    public UIDailyBonusPanel DailyBonusPanel { get; private set; }
    public UISystemCommentPopup SystemCommentPopup { get; private set; }
    public UIOnePopup OnePopup { get; private set; }
    public UIItemInfoPopup ItemInfoPopup { get; private set; }
    public UIBoxInfoPopup BoxInfoPopup { get; private set; }
    public UISoldierBuyPopupPanel SoldierBuyPopup { get; private set; }

    /// <summary>
    /// XTimeUpdate shows this speed-boost indicator and its minute label while
    /// PlayerMgr.GameSpeedTime is positive, and hides both otherwise.
    /// </summary>
    public UISprite X2Button;
    public UILabel XTimeLabel;

    public UILabel PlayerSoldierTeamLevelLabel;
    private UISprite m_AchievementSprite;
    private UISprite m_CollectionSoldierSprite;
    private UISprite m_CollectionEquipSprite;
    private UISprite m_AttributeSprite;
    public UISprite StageSprite;
    public UILabel StageCountLabel;
    public UILabel TimeValueLabel;

    public UISprite WorldBoxSprite;
    /// <summary>
    /// This is the collider of WorldBoxSprite. Initialize disables it, so the sprite gets no NGUI
    /// clicks until something enables it again.
    /// </summary>
    public BoxCollider WorldBoxSpriteCol;

    public UISprite NewAchievementSprite;
    public UISprite NewBoxSprite;
    public UISprite NewDailyAchievementSprite;
    public GameObject GoldAttachObj;

    /// <summary>
    /// Update drives this full-screen panel's alpha. Fade holds the current step of the fade state
    /// machine and m_FadeAlpha holds the running value, from 0 to 1.
    /// </summary>
    public UIPanel FadePanel;
    public ObjectFade Fade;
    private float m_FadeAlpha;

    /// <summary>
    /// Maps each tab to its bottom button. Initialize adds only Quest, Soldier, Item, Dungeon and
    /// Shop, so a lookup with any other key, including None, throws KeyNotFoundException.
    /// </summary>
    private Dictionary<ContentsState, BottomUI> BottomSpriteGroup;
    private ContentsState Contents;
    public UIQuest Quest;
    public UISoldier Soldier;
    public UISoldierStatus SoldierStatus;
    public UIBox Box;
    public UIItem Item;
    public UIItemEnchantPanel ItemEnchantPanel;
    public UIIdlePanel IdlePanel;
    public UIDailyEventPanel DailyEventPanel;
    public UIMultyPlayPanel MultyPlay;
    public UITypeDungeonRewardPanel TypeDungeonReward;
    public UIRevival Revival;
    public UIAchievement Achievement;
    public UIDailyAchievement DailyAchievement;
    public UIAttribute Attribute;
    public UIDungeon Dungeon;
    public UIPvpRewardPanel PvpRewardPanel { get; private set; }
    public UICollectionPanel Collection;
    public UINotifyPanel Notify;
    public UILoadingPanel Loading;
    public UINewShop NewShop;
    public UIHelperPanel Helper;
    public UIOption Option;
    public UILanguage Language;
    public UIPlayerInfoPanel PlayerInfo;
    public UISmallLoading SmallLoading;

    public UISprite CaratSprite;
    public UISprite HonorSprite;
    public UISprite GoldSprite;
    public UILabel CaratLabel;
    public UILabel HonorLabel;
    public UILabel GoldLabel;

    public UIGlobalSkill GlobalSkill;

    public UISprite AdmobSprite;

    /// <summary>
    /// Holds the last state opened through SetActiveContents, or None after any close there.
    /// </summary>
    private UiActiveState m_ActiveState;

    public bool Initialize()
    {
        // GameObject.Find returns null for a name it cannot find among active objects, so each
        // chained GetComponent here throws and stops the rest of initialization if its object is
        // missing.
        FadePanel = GameObject.Find("Fade Panel").GetComponent<UIPanel>();
        Fade = ObjectFade.None;
        m_FadeAlpha = 0.0f;
        // The fade overlay starts fully transparent with no fade running.
        FadePanel.alpha = m_FadeAlpha;

        X2Button = GameObject.Find("X2Button").GetComponent<UISprite>();
        GoldAttachObj = GameObject.Find("Gold Attach Obj");
        // The button stays hidden until XTimeUpdate sees remaining boost time.
        X2Button.gameObject.SetActive(false);
        XTimeLabel = GameObject.Find("X Time Label").GetComponent<UILabel>();

        // Each sub-panel is created and initialized in turn. Update later calls Update on several
        // of them, so all of them must exist before the first Game-scene frame.
        Quest = new UIQuest();
        Quest.Initialize();

        Soldier = new UISoldier();
        Soldier.Initialize();

        SoldierStatus = new UISoldierStatus();
        SoldierStatus.Initialize();

        Box = new UIBox();
        Box.Initialize();

        Item = new UIItem();
        Item.Initialize();

        ItemEnchantPanel = new UIItemEnchantPanel();
        ItemEnchantPanel.Initialize();

        MultyPlay = new UIMultyPlayPanel();
        MultyPlay.Initialize();

        TypeDungeonReward = new UITypeDungeonRewardPanel();
        TypeDungeonReward.Initialize();

        Popup = new UIPopup();
        Popup.Initialize();

        NewSoldierPopup = new UINewSoldierPopup();
        NewSoldierPopup.Initialize();

        DailyBonusPanel = new UIDailyBonusPanel();
        DailyBonusPanel.Initialize();

        SystemCommentPopup = new UISystemCommentPopup();
        SystemCommentPopup.Initialize();

        OnePopup = new UIOnePopup();
        OnePopup.Initialize();

        ItemInfoPopup = new UIItemInfoPopup();
        ItemInfoPopup.Initialize();

        BoxInfoPopup = new UIBoxInfoPopup();
        BoxInfoPopup.Initialize();

        SoldierBuyPopup = new UISoldierBuyPopupPanel();
        SoldierBuyPopup.Initialize();

        IdlePanel = new UIIdlePanel();
        IdlePanel.Initialize();

        DailyEventPanel = new UIDailyEventPanel();
        DailyEventPanel.Initialize();

        PvpRewardPanel = new UIPvpRewardPanel();
        PvpRewardPanel.Initialize();

        Revival = new UIRevival();
        Revival.Initialize();

        Achievement = new UIAchievement();
        Achievement.Initialize();

        DailyAchievement = new UIDailyAchievement();
        DailyAchievement.Initialize();

        Attribute = new UIAttribute();
        Attribute.Initialize();
        
        Dungeon = new UIDungeon();
        Dungeon.Initialize();

        Collection = new UICollectionPanel();
        Collection.Initialize();

        Notify = new UINotifyPanel();
        Notify.Initialize();

        Loading = new UILoadingPanel();
        Loading.Initialize();
        
        NewShop = new UINewShop();
        NewShop.Initialize();

        Helper = new UIHelperPanel();
        Helper.Initialize();

        Option = new UIOption();
        Option.Initialize();

        Language = new UILanguage();
        Language.Initialize();

        PlayerInfo = new UIPlayerInfoPanel();
        PlayerInfo.Initialize();

        SmallLoading = new UISmallLoading();
        SmallLoading.Initialize();

        // GetComponentsInChildren without includeInactive skips inactive descendants, so these
        // badge sprites must be active now to be found. A name that matches nothing leaves its
        // field null, and CompareNewSprite then throws on it.
        foreach (Transform trans in GameObject.Find("Top UI Group").GetComponentsInChildren<Transform>())
        {
            if (trans.name == "New Achievement Sprite")
                NewAchievementSprite = trans.GetComponent<UISprite>();
            if (trans.name == "New Box Sprite")
                NewBoxSprite = trans.GetComponent<UISprite>();
            if (trans.name == "New Daily Achievement Sprite")
                NewDailyAchievementSprite = trans.GetComponent<UISprite>();
        }

        // The world box starts invisible and its collider is off.
        WorldBoxSprite = GameObject.Find("World Box Sprite").GetComponent<UISprite>();
        WorldBoxSpriteCol = WorldBoxSprite.GetComponent<BoxCollider>();
        WorldBoxSpriteCol.enabled = false;

        UIEventListener.Get(WorldBoxSprite.gameObject).onClick = OnClickSprite;
        WorldBoxSprite.alpha = 0.0f;

        foreach (Transform trans in GameObject.Find("Goods Group").GetComponentsInChildren<Transform>())
        {
            // 재화.
            if (trans.name == "Carat Label")
                CaratLabel = trans.GetComponent<UILabel>();
            if (trans.name == "Carat Sprite")
                CaratSprite = trans.GetComponent<UISprite>();
            if (trans.name == "Honor Label")
                HonorLabel = trans.GetComponent<UILabel>();
            if (trans.name == "Honor Sprite")
                HonorSprite = trans.GetComponent<UISprite>();
            if (trans.name == "Gold Label")
                GoldLabel = trans.GetComponent<UILabel>();
            if (trans.name == "Gold Sprite")
                GoldSprite = trans.GetComponent<UISprite>();
        }

        // Carat and honor start at "0"; the gold label keeps its authored text.
        CaratLabel.text = "0";
        HonorLabel.text = "0";

        // Each matching tab button gets a BottomUI built from itself plus its children named
        // "Cover" and "Lable". Two objects with the same tab name make Add throw, and a missing
        // child throws on GetComponent.
        BottomSpriteGroup = new Dictionary<ContentsState, BottomUI>();
        foreach (Transform trans in GameObject.Find("Bottom UI Group").GetComponentsInChildren<Transform>())
        {
            if (trans.name == "Quest Sprite")
            {
                BottomUI data = new BottomUI(trans.GetComponent<UISprite>(), trans.FindChild("Cover").GetComponent<UISprite>(),
                    trans.FindChild("Lable").GetComponent<UILabel>());
                BottomSpriteGroup.Add(ContentsState.Quest, data);
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Soldier Sprite")
            {
                BottomUI data = new BottomUI(trans.GetComponent<UISprite>(), trans.FindChild("Cover").GetComponent<UISprite>(),
                    trans.FindChild("Lable").GetComponent<UILabel>());
                BottomSpriteGroup.Add(ContentsState.Soldier, data);
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Equip Sprite")
            {
                BottomUI data = new BottomUI(trans.GetComponent<UISprite>(), trans.FindChild("Cover").GetComponent<UISprite>(),
                    trans.FindChild("Lable").GetComponent<UILabel>());
                BottomSpriteGroup.Add(ContentsState.Item, data);
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Dungeon Sprite")
            {
                BottomUI data = new BottomUI(trans.GetComponent<UISprite>(), trans.FindChild("Cover").GetComponent<UISprite>(),
                    trans.FindChild("Lable").GetComponent<UILabel>());
                BottomSpriteGroup.Add(ContentsState.Dungeon, data);
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Shop Sprite")
            {
                BottomUI data = new BottomUI(trans.GetComponent<UISprite>(), trans.FindChild("Cover").GetComponent<UISprite>(),
                    trans.FindChild("Lable").GetComponent<UILabel>());
                BottomSpriteGroup.Add(ContentsState.Shop, data);
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
        }

        // A second pass over the top group: most buttons only get the shared click handler, while
        // a few are also cached as sprites or labels.
        foreach (Transform trans in GameObject.Find("Top UI Group").GetComponentsInChildren<Transform>())
        {
            // 플레이어 정보.
            if (trans.name == "Player Icon Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Player Soldier Team Level Label")
                PlayerSoldierTeamLevelLabel = trans.GetComponent<UILabel>();
            if (trans.name == "Option Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Google Achievement Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Daily Event Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Google LeaderBoards Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Google Multyplay Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Daily Achievement Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Box Sprite")
            {
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Achievement Sprite")
            {
                m_AchievementSprite = trans.gameObject.GetComponent<UISprite>();
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Collection Soldier Sprite")
            {
                m_CollectionSoldierSprite = trans.gameObject.GetComponent<UISprite>();
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Collection Equip Sprite")
            {
                m_CollectionEquipSprite = trans.gameObject.GetComponent<UISprite>();
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Attribute Sprite")
            {
                m_AttributeSprite = trans.gameObject.GetComponent<UISprite>();
                UIEventListener.Get(trans.gameObject).onClick = OnClickSprite;
            }
            if (trans.name == "Stage Sprite")
            {
                StageSprite = trans.gameObject.GetComponent<UISprite>();
            }
            if (trans.name == "Stage Count Label")
                StageCountLabel = trans.gameObject.GetComponent<UILabel>();
            if (trans.name == "Time Value Label")
                TimeValueLabel = trans.gameObject.GetComponent<UILabel>();
        }

        // The global skill display is built from two separately found objects, and Update advances
        // it each frame.
        GlobalSkill = new UIGlobalSkill(1, GameObject.Find("Global Skill Cover Sprite").GetComponent<UISprite>(), GameObject.Find("Global Skill Label").GetComponent<UILabel>());

        // 컨텐츠.
        ContentsGroup = new Dictionary<string, GameObject>();
        foreach (Transform trans in GameObject.Find("Contents Group").GetComponentsInChildren<Transform>())
        {
            if (trans.name == "Quest Group" || trans.name == "Soldier Group"
                || trans.name == "Item Group" || trans.name == "Dungeon Group"
                || trans.name == "Shop Group")
            {
                ContentsGroup.Add(trans.name, trans.gameObject);
            }
        }
        // The labels are filled, then the Quest tab is selected with isDefault true. That skips
        // the tutorial gate in SetContentsState, whatever the initial ContentsState value is.
        BottomLabelRefresh();
        SetContentsState(ContentsState.Quest, true);

        // The badges reflect PlayerMgr data at this moment, so that data must already be
        // available.
        CompareNewSprite();

        return true;
    }

    /// <summary>
    /// Writes text from DBMgr into each bottom tab label. It indexes all five tabs, so it only
    /// works after Initialize has filled BottomSpriteGroup.
    /// </summary>
    public void BottomLabelRefresh()
    {
        var quest = BottomSpriteGroup[ContentsState.Quest];
        quest.SetText(SingleTon<DBMgr>.Instance.GetText(1000000001));

        var soldier = BottomSpriteGroup[ContentsState.Soldier];
        soldier.SetText(SingleTon<DBMgr>.Instance.GetText(1000000002));

        var item = BottomSpriteGroup[ContentsState.Item];
        item.SetText(SingleTon<DBMgr>.Instance.GetText(1000000004));

        var dungeon = BottomSpriteGroup[ContentsState.Dungeon];
        dungeon.SetText(SingleTon<DBMgr>.Instance.GetText(1000000056));

        var shop = BottomSpriteGroup[ContentsState.Shop];
        shop.SetText(SingleTon<DBMgr>.Instance.GetText(1000000006));
    }

    /// <summary>
    /// Recomputes three badge visibilities by scanning PlayerMgr data. For example, a daily
    /// achievement with Success true and Reward false turns the daily badge on, while one already
    /// rewarded does not.
    /// </summary>
    public void CompareNewSprite()
    {
        // Cast throws InvalidCastException if any element is not an AchievementCellData.
        var newDailyAchievementSpriteCheck = SingleTon<PlayerMgr>.Instance.Achievement.Cast<AchievementCellData>().Where(
            (cell) =>
            {
                return cell.DB.SubType == AchievementSubType.Daily && cell.Success == true && cell.Reward == false;
            });
        if (newDailyAchievementSpriteCheck.Count() > 0)
            NewDailyAchievementSprite.gameObject.SetActive(true);
        else
            NewDailyAchievementSprite.gameObject.SetActive(false);

        var newAchievementSpriteCheck = SingleTon<PlayerMgr>.Instance.Achievement.Cast<AchievementCellData>().Where(
            (cell) =>
            {
                return cell.DB.SubType == AchievementSubType.Normal && cell.Success == true && cell.Reward == false;
            });
        if (newAchievementSpriteCheck.Count() > 0)
            NewAchievementSprite.gameObject.SetActive(true);
        else
            NewAchievementSprite.gameObject.SetActive(false);

        // A box counts as new if it is unopened or has Success set. Boxes with Explan set are
        // skipped entirely, and the first box that qualifies ends the scan.
        var isNewBox = false;
        foreach (var _box in SingleTon<PlayerMgr>.Instance.Box)
        {
            // The direct cast throws if an entry is not a BoxCellData.
            var box = (BoxCellData)_box;

            if (box.Explan == true)
                continue;

            if (box.Open == false)
            {
                isNewBox = true;
                break;
            }

            if (box.Success == true)
            {
                isNewBox = true;
                break;
            }
        }

        if (isNewBox)
            NewBoxSprite.gameObject.SetActive(true);
        else
            NewBoxSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// The currently selected tab; only SetContentsState changes it.
    /// </summary>
    public ContentsState ContentsState { get; private set; }
    public void SetContentsState(ContentsState state, bool isDefault = false)
    {
        // Tutorial gate for non-default calls: any request is refused while the current tab is
        // Quest and TutorialCompare(16) is false, or while it is Soldier and TutorialCompare(128)
        // is false. It tests the current tab, not the requested one.
        if (isDefault == false)
        {
            if (ContentsState == ContentsState.Quest && SingleTon<PlayerMgr>.Instance.TutorialCompare(16) == false)
                return;
            if (ContentsState == ContentsState.Soldier && SingleTon<PlayerMgr>.Instance.TutorialCompare(128) == false)
                return;
        }

        // Past the gate, state must be one of the five tabs, because BottomSpriteGroup and
        // ContentsGroup are both indexed with it below.
        ContentsState = state;

        // Every button is covered first and then only the selected one is uncovered, so exactly
        // one button is highlighted.
        foreach (var cover in BottomSpriteGroup.Values)
        {
            cover.SetCover(true);
        }
        BottomSpriteGroup[state].SetCover(false);

        // The item panel is closed whenever another tab is chosen; panels opened by the other
        // branches are not closed here.
        if (state != ContentsState.Item)
            Item.SetActive(false);

        // Each branch puts its own group at the origin and shifts the others along x by 2000 to
        // 6000 units. For example, choosing Dungeon leaves Quest at 2000, Soldier at 3000, Item at
        // 4000 and Shop at 6000.
        if (state == ContentsState.Quest)
        {
            ContentsGroup["Quest Group"].transform.localPosition = Vector3.zero;
            ContentsGroup["Soldier Group"].transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
            ContentsGroup["Item Group"].transform.localPosition = new Vector3(3000.0f, 0.0f, 0.0f);
            ContentsGroup["Dungeon Group"].transform.localPosition = new Vector3(4000.0f, 0.0f, 0.0f);
            ContentsGroup["Shop Group"].transform.localPosition = new Vector3(6000.0f, 0.0f, 0.0f);
        }
        else if (state == ContentsState.Soldier)
        {
            Soldier.SetActive(SoldierScrollType.Soldier);
            ContentsGroup["Quest Group"].transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
            ContentsGroup["Soldier Group"].transform.localPosition = Vector3.zero;
            ContentsGroup["Item Group"].transform.localPosition = new Vector3(3000.0f, 0.0f, 0.0f);
            ContentsGroup["Dungeon Group"].transform.localPosition = new Vector3(4000.0f, 0.0f, 0.0f);
            ContentsGroup["Shop Group"].transform.localPosition = new Vector3(6000.0f, 0.0f, 0.0f);

            // Entering Soldier advances Tuto_6 if TutorialCompare(32) is false, or else Tuto_7 if
            // TutorialCompare(64) is false. At most one step advances per switch.
            if (SingleTon<PlayerMgr>.Instance.TutorialCompare(32) == false)
                SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_6);
            else if (SingleTon<PlayerMgr>.Instance.TutorialCompare(64) == false)
                SingleTon<PlayerMgr>.Instance.TutorialProgress(TutorialType.Tuto_7);
        }
        else if (state == ContentsState.Item)
        {
            Item.SetActive(true);
            ContentsGroup["Quest Group"].transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
            ContentsGroup["Soldier Group"].transform.localPosition = new Vector3(3000.0f, 0.0f, 0.0f);
            ContentsGroup["Item Group"].transform.localPosition = Vector3.zero;
            ContentsGroup["Dungeon Group"].transform.localPosition = new Vector3(4000.0f, 0.0f, 0.0f);
            ContentsGroup["Shop Group"].transform.localPosition = new Vector3(6000.0f, 0.0f, 0.0f);
        }
        else if (state == ContentsState.Dungeon)
        {
            Dungeon.SetActive(true);
            ContentsGroup["Quest Group"].transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
            ContentsGroup["Soldier Group"].transform.localPosition = new Vector3(3000.0f, 0.0f, 0.0f);
            ContentsGroup["Item Group"].transform.localPosition = new Vector3(4000.0f, 0.0f, 0.0f);
            ContentsGroup["Dungeon Group"].transform.localPosition = Vector3.zero;
            ContentsGroup["Shop Group"].transform.localPosition = new Vector3(6000.0f, 0.0f, 0.0f);
        }
        else if (state == ContentsState.Shop)
        {
            NewShop.SetActive(true);
            ContentsGroup["Quest Group"].transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
            ContentsGroup["Soldier Group"].transform.localPosition = new Vector3(3000.0f, 0.0f, 0.0f);
            ContentsGroup["Item Group"].transform.localPosition = new Vector3(4000.0f, 0.0f, 0.0f);
            ContentsGroup["Dungeon Group"].transform.localPosition = new Vector3(5000.0f, 0.0f, 0.0f);
            ContentsGroup["Shop Group"].transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Panel and popup buttons return early without the touch sound or a tab change; the world box
    /// (paid by NewBehaviourScript's raycast) only sounds; tab buttons and unmatched names fall
    /// through to the sound and SetContentsState.
    /// </summary>
    void OnClickSprite(GameObject ptr)
    {
        // None stays as the value for names that no case matches.
        ContentsState state = ContentsState.None;
        switch (ptr.name)
        {
            case "Admob Sprite":
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.velrovo.whiteempire");
                    return;
                }
            // Achievement goes through SetActiveContents so m_ActiveState records it; the other
            // panel buttons call their panels directly.
            case "Achievement Sprite":
                {
                    SetActiveContents(UiActiveState.Achievement, true);
                    return;
                }
            case "Collection Soldier Sprite":
                {
                    Collection.SetActive(true, ContentsIndex.Soldier);
                    return;
                }
            case "Collection Equip Sprite":
                {
                    Collection.SetActive(true, ContentsIndex.Item);
                    return;
                }
            case "Daily Achievement Sprite":
                {
                    DailyAchievement.SetActive(true);
                    return;
                }
            case "Box Sprite":
                {
                    Box.SetActive(true);
                    return;
                }
            case "Option Sprite":
                {
                    Option.SetActive(true);
                    return;
                }
            case "Daily Event Sprite":
                {
                    DailyEventPanel.SetActive(true);
                    return;
                }
            case "Google Achievement Sprite":
                {
                    SingleTon<GPGSMgr>.Instance.ShowAchievementsUI();
                    return;
                }
            case "Google LeaderBoards Sprite":
                {
                    SingleTon<GPGSMgr>.Instance.ShowLeaderboardUI();
                    return;
                }
            // The MultyPlay panel is refused with the same system message while StageMgr is in the
            // Pvp or TypeDungeon state.
            case "Google Multyplay Sprite":
                {
                    if (UnitySingleTon<StageMgr>.Instance.State == StageState.Pvp)
                    {
                        UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000085));
                        return;
                    }
                    if (UnitySingleTon<StageMgr>.Instance.State == StageState.TypeDungeon)
                    {
                        UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000085));
                        return;
                    }
                    MultyPlay.SetActive(true, true);
                    return;
                }
            case "Attribute Sprite":
                {
                    Attribute.SetActive(true);
                    return;
                }
            case "Player Icon Sprite":
                {
                    PlayerInfo.SetActive(true, false);
                    return;
                }
            case "World Box Sprite":
                {
                    UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.Button_Touch);
                    return;
                }
            case "Quest Sprite":
                {
                    state = ContentsState.Quest;
                    break;
                }
            case "Soldier Sprite":
                {
                    state = ContentsState.Soldier;
                    break;
                }
            case "Equip Sprite":
                {
                    state = ContentsState.Item;
                    break;
                }
            case "Dungeon Sprite":
                {
                    state = ContentsState.Dungeon;
                    break;
                }
            case "Shop Sprite":
                {
                    state = ContentsState.Shop;
                    break;
                }
        }

        // Only tab buttons and unmatched names reach this point. They play the touch sound and
        // request the tab, which SetContentsState may still refuse.
        UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.Button_Touch);
        SetContentsState(state);
    }

    /// <summary>
    /// Feeds NGUI's RealTime frame delta into PlayerMgr's game clock, so the clock does not depend
    /// on Time.timeScale.
    /// </summary>
    void RealTimeUpdate()
    {
        SingleTon<PlayerMgr>.Instance.SetGameTime(RealTime.deltaTime);
    }

    /// <summary>
    /// Shows the remaining boost time in whole minutes. A GameSpeedTime of 150.7 truncates to 150
    /// seconds and shows "2", and anything under 60 seconds shows "0".
    /// </summary>
    void XTimeUpdate()
    {
        if (SingleTon<PlayerMgr>.Instance.GameSpeedTime > 0)
        {
            var time = (int)SingleTon<PlayerMgr>.Instance.GameSpeedTime;
            var min = time / 60;

            // The sprite is chosen only when the button turns on, from GameSpeedType 2 or 3. Any
            // other type keeps the sprite name the button already had.
            if (X2Button.gameObject.activeSelf == false)
            {
                X2Button.gameObject.SetActive(true);

                if (SingleTon<PlayerMgr>.Instance.GameSpeedType == 2)
                {
                    X2Button.spriteName = "Menu_Top_Speedx2";
                }
                else if (SingleTon<PlayerMgr>.Instance.GameSpeedType == 3)
                {
                    X2Button.spriteName = "Menu_Top_Speedx3";
                }
            }
            if (XTimeLabel.gameObject.activeSelf == false)
                XTimeLabel.gameObject.SetActive(true);
            XTimeLabel.text = min.ToString();
        }
        else
        {
            if (X2Button.gameObject.activeSelf == true)
                X2Button.gameObject.SetActive(false);
            if (XTimeLabel.gameObject.activeSelf == true)
                XTimeLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Nothing here runs outside the Game scene, fade included, so a fade requested elsewhere does
    /// not progress until the scene is Game.
    /// </summary>
    void Update()
    {
        if (UnitySingleTon<SceneMgr>.Instance.NowScene != SceneType.Game)
            return;

        RealTimeUpdate();
        XTimeUpdate();
        Quest.Update();
        Dungeon.Update();
        SoldierBuyPopup.Update();
        GlobalSkill.Update();
        Helper.Update();
        MultyPlay.Update();
        SmallLoading.Update();

        // The fade steps are consecutive ifs, not else-ifs. A Start state is reset and moved to
        // Progress, then takes its first step in the same frame.
        if (Fade == ObjectFade.None)
            return;

        if (Fade == ObjectFade.FadeInStart)
        {
            m_FadeAlpha = 0.0f;
            Fade = ObjectFade.FadeInProgress;
        }

        if (Fade == ObjectFade.FadeInProgress)
        {
            // Alpha rises one unit per second of scaled time, so a full fade lasts about one
            // second at time scale 1, about 60 frames at 60 fps. It is clamped at 1 and FadeInEnd
            // is reported to StageMgr once.
            m_FadeAlpha += Time.deltaTime * 1.0f;

            if (m_FadeAlpha >= 1.0f)
            {
                Fade = ObjectFade.None;
                m_FadeAlpha = 1.0f;
                FadePanel.alpha = m_FadeAlpha;
                UnitySingleTon<StageMgr>.Instance.UpdateFade(ObjectFade.FadeInEnd, null);
            }

            FadePanel.alpha = m_FadeAlpha;
        }

        if (Fade == ObjectFade.FadeOutStart)
        {
            m_FadeAlpha = 1.0f;
            Fade = ObjectFade.FadeOutProgress;
        }

        if (Fade == ObjectFade.FadeOutProgress)
        {
            // Alpha falls one unit per second of scaled time from 1. It is clamped at 0 and
            // FadeOutEnd is reported to StageMgr once.
            m_FadeAlpha -= Time.deltaTime * 1.0f;

            if (m_FadeAlpha <= 0.0f)
            {
                Fade = ObjectFade.None;
                m_FadeAlpha = 0.0f;
                FadePanel.alpha = m_FadeAlpha;
                UnitySingleTon<StageMgr>.Instance.UpdateFade(ObjectFade.FadeOutEnd, null);
            }

            FadePanel.alpha = m_FadeAlpha;
        }
    }

    /// <summary>
    /// Stops any fade and clears the overlay without calling StageMgr.UpdateFade, so no end
    /// notification is sent.
    /// </summary>
    public void CancelFade()
    {
        Fade = ObjectFade.None;
        FadePanel.alpha = 0.0f;
    }

    /// <summary>
    /// Opens or closes one of the two panels it handles, Achievement or SoldierStatus, and records
    /// the opened state. obj reaches SoldierStatus through an as-cast, so a value of any other type
    /// arrives as null.
    /// </summary>
    public void SetActiveContents(UiActiveState state, bool isActive, object obj = null)
    {
        if (isActive)
        {
            switch (state)
            {
                case UiActiveState.Achievement:
                    Achievement.SetActive(isActive);
                    break;
                case UiActiveState.SoldierStatus:
                    SoldierStatus.SetActive(isActive, obj as SoldierCellData);
                    break;
            }
            // Any other state is still recorded here, even though no panel opens.
            m_ActiveState = state;
        }
        else
        {
            switch (state)
            {
                case UiActiveState.Achievement:
                    Achievement.SetActive(isActive);
                    break;
                case UiActiveState.SoldierStatus:
                    SoldierStatus.SetActive(isActive);
                    break;
            }
            // Reset to None on every close, whichever state was passed.
            m_ActiveState = UiActiveState.None;
        }
    }

    /// <summary>
    /// One bottom tab button: its sprite, its "Cover" child sprite and its label.
    /// </summary>
    public class BottomUI
    {
        UISprite Sprite;
        UISprite Cover;
        UILabel Label;

        public BottomUI(UISprite sprite, UISprite cover, UILabel label)
        {
            Sprite = sprite;
            Cover = cover;
            Label = label;
        }

        /// <summary>
        /// true shows the cover and sets the unselected sprite name; false hides the cover and sets
        /// the selected one.
        /// </summary>
        public void SetCover(bool cover)
        {
            if (cover == true)
            {
                Sprite.spriteName = "nemo";
                Cover.gameObject.SetActive(true);
            }
            else
            {
                Sprite.spriteName = "FX_Select_B";
                Cover.gameObject.SetActive(false);
            }
        }

        public void SetText(string text)
        {
            Label.text = text;
        }
    }

    /// <summary>
    /// Content groups by object name; Initialize fills it and SetContentsState moves its entries.
    /// </summary>
    private Dictionary<string, GameObject> ContentsGroup;

    private bool m_HiddenOpen;
}
