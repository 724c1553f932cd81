// The game's enums, except the text ids (TextDefine.cs).
// Values are given only where the code or the save fixes them; data tables name members by name.

#region Object
/// <summary>
/// Names are Animator states and FSMBase coroutine names.
/// </summary>
public enum ObjectState
{
    Idle,
    Walk,
    Attack,
    Skill,
    Die,
    Hit,
    HitShadow,
    Etc,
    Ground,
    Projection,
    Arrow,
    AttackEnd,
    SkillEnd,
    Stun,
    Captivate,
}

public enum ObjectTeam
{
    Player,
    Enemy,
    None,
}

/// <summary>
/// Unit kinds of the soldier table, used both for DBSoldier.Type and DBSoldier.AttackType.
/// The camera and the effect test skip None, UIPvp skips Null, UIMultyPlayPanel skips Main, a
/// TOWER does not walk and area skills pass it, Boss rows stay out of the collection and the item
/// bonuses, and an AttackType of Attack marks a castle placed at the field's edge.
/// </summary>
public enum SoldierType
{
    None,
    Null,
    Main,
    Attack,
    Boss,
    TOWER,
}

public enum ObjectFade
{
    None,
    FadeInStart,
    FadeInProgress,
    FadeInEnd,
    FadeOutStart,
    FadeOutProgress,
    FadeOutEnd,
}

public enum ResourcesType
{
    None,
    Soldier,
    Effect,
}

/// <summary>
/// Layer numbers; the UI camera draws layer 8.
/// </summary>
public enum GameLayer
{
    UI = 8,
}
#endregion

#region Goods
/// <summary>
/// Stored as a number in saves (the soldier buy offers' currency).
/// </summary>
public enum GoodsType
{
    None = 0,
    Gold = 1,
    Honor = 2,
    Carat = 3,
}

public enum SpendType
{
    Plus,
    Minus,
}

public enum AdsRewardType
{
    None,
    X2Speed,
    FreeGold,
    FreeHonor,
    DecreaseBoxOpenTime,
}
#endregion

#region Data
public enum SkillInclude
{
    Soldier,
    Item,
    Attribute,
}

public enum SkillType
{
    Attack_OneShortDistance,
    Attack_OneLongDistance,
    Attack_Screen,
    Attack_StraightLine,
    Heal_One,
    Heal_All,
    Heal_Me,
    Captivate_One,
    Captivate_All,
    Stun_One,
    Stun_All,
    Increase_Attack_All,
    Increase_Attack_Me,
    Increase_HP_All,
    Increase_HP_Me,
    Increase_Critical_All,
    Increase_Critical_Me,
    Increase_CriticalDamage_All,
    Increase_CriticalDamage_Me,
    Increase_SkillDamage_All,
    Increase_SkillDamage_Me,
    Increase_HealRecovery_All,
    Increase_HealRecovery_Me,
    Increase_SkillInvoke_All,
    Increase_SkillInvoke_Me,
    Increase_MoveSpeed_All,
    Increase_QuestGold,
    Increase_Get_Quest,
    Increase_Clear_Stage,
    Increase_BoxOpenInstant,
    Increase_DungeonCount,
    Increase_Revival_Honor,
    Decrease_QuestOpenGold,
    Decrease_QuestTime,
    Decrease_QuestUpgradeGold,
    Decrease_Skill_Time,
    Decrease_SoldierLevelup,
}

public enum GachaType
{
    SoldierGacha,
    StageGacha,
    BoxGacha,
    ItemGacha,
}

public enum AchievementType
{
    StageClear,
    SoldierLevel,
    HonorGet,
    CaratGet,
    FreeBoxOpen,
    Pvp,
    EnterDungeon,
    SoldierBuy,
    BoxOpen,
    Revival,
    DayDungeon,
    DailyAllClear,
}

public enum AchievementSubType
{
    Normal,
    Daily,
}

/// <summary>
/// Names are data: the lower-case name plus the grade is a sprite name ("fire2").
/// </summary>
public enum DungeonType
{
    Earth,
    Grass,
    Ice,
    Fire,
}

public enum DungeonRewardType
{
    Gold,
    Honor,
    Carat,
    Item,
}

/// <summary>
/// Saved as a number and read from scene object names "Lang_" + number; numbered in the column
/// order of the localizing table.
/// </summary>
public enum Language
{
    KR = 0,
    US = 1,
    JA = 2,
    FR = 3,
    RU = 4,
    PT = 5,
    DE = 6,
    ES = 7,
    TH = 8,
    IT = 9,
    ID = 10,
    VI = 11,
    ZH_T = 12,
    ZH_S = 13,
}
#endregion

#region Game
public enum SceneType
{
    Empty,
    Clause,
    DataLoad,
    Title,
    Story,
    Game,
}

public enum StageState
{
    None,
    Start,
    Pvp,
    TypeDungeon,
}

public enum WinType
{
    None,
    Win,
    Lose,
}

public enum MapType
{
    Stage,
    Pvp,
    GoldDungeon,
    HonorDungeon,
}

/// <summary>
/// Bit flags: each step is its own power of two, ORed into the saved Tutorial value.
/// </summary>
public enum TutorialType
{
    Tuto_1 = 1,
    Tuto_2 = 2,
    Tuto_3 = 4,
    Tuto_4 = 8,
    Tuto_5 = 16,
    Tuto_6 = 32,
    Tuto_7 = 64,
    Tuto_8 = 128,
}

public enum SoundType
{
    BG,
    StandAtk,
    Common_Toong,
    Button_Touch,
    point_die,
    skill01,
    ralvilor_CI,
}

/// <summary>
/// Member names equal the GPGSIds constants they map to.
/// </summary>
public enum LeaderBoardType
{
    leaderboard_total_medals,
    leaderboard_highest_stages,
}

public enum MultiplayerListenerType
{
    RoomConnected,
    RealTimeMessageReceived,
}
#endregion

#region UI
public enum ContentsState
{
    None,
    Quest,
    Soldier,
    Item,
    Dungeon,
    Shop,
}

public enum ContentsIndex
{
    None,
    Soldier,
    Item,
}

/// <summary>
/// Stored as a number in saves.
/// </summary>
public enum SoldierScrollType
{
    None = 0,
    Soldier = 1,
    SoldierStorage = 2,
    SoldierBuy = 3,
}

public enum ShopTabType
{
    None,
    Item,
    Carat,
}

public enum UiActiveState
{
    None,
    Achievement,
    SoldierStatus,
}

public enum UiYesNoPopupType
{
    None,
    ApplicationQuit,
    BoxBuy,
    CloudLoad,
    CloudSave,
    ItemCell,
    PayGoldBuy,
    PayX3Buy,
    RefreshSoldierList,
    RemoveBox,
    Review,
    SoldierBuy,
    SoldierEnchant,
    SoldierSell,
}

public enum NotifyType
{
    None,
    NormalAchievement,
    DailyAchievement,
}

public enum UIBoxRewardState
{
    None,
    Start,
    TapClick,
    RewardHonor,
    RewardCarat,
    RewardItem,
    SingleHonor,
    SingleCarat,
    End,
}

public enum UIBoxRewardTapState
{
    None,
    LeftStart,
    LeftEnd,
    RightStart,
    RightEnd,
}

public enum UIGoodsText
{
    Execute,
    Tween,
}

public enum UIMatchState
{
    None,
    Matching,
    Match_Bot,
    Battle_Start,
}
#endregion
