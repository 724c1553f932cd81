/// <summary>
/// Text ids read as (int)TextDB.X with DBMgr.GetText; each value is a DBLocalizing row.
/// </summary>
public enum TextDB
{
    Access = 1000001001,
    AutoQuest = 1000001002,
    Auto_Already = 1000001003,
    MAX = 1000001004,
    Close_Stage = 1000001005,
    Revival = 1000001006,
    Revival_One = 1000001007,
    Revival_Two = 1000001008,
    Revival_Three = 1000001009,
    Revival_Start = 1000001010,
    Soldier = 1000001011,
    Soldier_Buy = 1000001012,
    Stroage_Soldier = 1000001013
}

/// <summary>
/// Texts of the cloud save and sign-in messages (GPGSMgr); each value is a DBLocalizing row.
/// </summary>
public enum LANGKEY
{
    CANNOT_CONNECT_GP = 1000001101,
    COMPLETE_SAVE = 1000001102,
    ERROR_SAVE = 1000001103,
    COMPLETE_LOAD = 1000001104,
    ERROR_LOAD = 1000001105
}

/// <summary>
/// Common texts; each value is a DBLocalizing row.
/// </summary>
public enum CommonType
{
    IsGameExitMessage = 1000001201
}

/// <summary>
/// Texts of the story pages 1 and 2; each value is a DBLocalizing row.
/// </summary>
public enum StoryType
{
    Story_1 = 1000001301,
    Story_2 = 1000001302
}
