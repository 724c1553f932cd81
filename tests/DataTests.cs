/*
 * Checks DBMgr and PlayerMgr against table data. One test writes small CSV tables through
 * TestWorld and reads typed rows and localized text back. One loads the shipped tables and checks
 * that the fixed indexes and cross-references hold. Two build a new game on the shipped tables:
 * one saves it and loads it again, the other pays the time spent away. Each test begins with
 * TestWorld.Fresh and calls DBMgr.Initialize before LoadDataBase or LoadLocalizing, and
 * PlayerMgr.Initialize before CreateDefaultData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// DBMgr over test-made and shipped tables, and a new game on the shipped tables.
/// </summary>
public class DataTests : WorldTest
{
    /// <summary>
    /// These are the table names UseTables writes; any table not given a CSV gets the header line
    /// "index" alone, so it loads with no rows.
    /// </summary>
    static readonly string[] Tables = { "DBQuest", "DBLocalizing", "DBSoldier", "DBStage", "DBEffect", "DBGacha",
        "DBAchievement", "DBBox", "DBItem", "DBSkill", "DBDungeon", "DBLevel", "DBEtc" };

    // Writes every table: the given CSV, or a header alone.
    static void UseTables(Dictionary<string, string> csv)
    {
        foreach (string table in Tables)
            TestWorld.UseTables(table, csv.ContainsKey(table) ? csv[table] : "index\n");
    }

    /// <summary>
    /// Builds one DBLocalizing row: the index, the KR text, then the US text 13 times for the
    /// remaining language columns, 15 fields to match the 15-column header; Row(1000000001, "퀘스트",
    /// "Quest") gives the index, the Korean word, then "Quest" thirteen times.
    /// </summary>
    static string Row(int index, string kr, string us)
    {
        return index + "," + kr + string.Concat(Enumerable.Repeat("," + us, 13)) + "\n";
    }

    [Fact]
    public void LookupsOnTestTables()
    {
        TestWorld.Fresh();
        // The skill field "101|205" is read as the list [101, 205], and 1.25 as a float. The gacha
        // rows are written in index order 3, 1, 2, and the assert below expects GachaList to keep
        // that file order rather than sort by index.
        UseTables(new Dictionary<string, string> {
            { "DBSoldier", "index,name,rank,type,attack,hp,attackspeed,movespeed,attacktype,attackrange,critical,revivaltime,skill,skillhitcnt,objectsize,shadowsize,modelname,icon\n" +
                "7,Knight,2,Attack,10,100,1.5,1.25,None,60,5.5,5,101|205,1,1,1,Knight_7,7\n" },
            { "DBGacha", "index,type,group,valueindex,percent\n3,SoldierGacha,1,7,500000\n1,SoldierGacha,1,8,1000000\n2,StageGacha,1,0,1000000\n" },
            { "DBItem", "index,rank,skillindex,icon\n4,1,301,4\n" },
            { "DBLocalizing", "index,kr,us,ja,fr,ru,pt,de,es,th,it,id,vi,zht,zhs\n" + Row(1000000001, "퀘스트", "Quest") + Row(1000002004, "검", "Sword") },
        });
        DBMgr db = SingleTon<DBMgr>.Instance;
        db.Initialize();
        db.LoadDataBase();

        DBSoldier knight = db.Get<DBSoldier>(7);
        Assert.Equal("Knight", knight.Name);
        Assert.Equal(SoldierType.Attack, knight.Type);
        Assert.Equal(1.25f, knight.MoveSpeed);
        Assert.Equal(new List<int> { 101, 205 }, knight.Skill);
        // An index with no row gives null rather than throwing, even though gacha row 1 names
        // value 8.
        Assert.Null(db.Get<DBSoldier>(8));
        Assert.Equal("Knight_7", db.GetAll<DBSoldier>().Values.Single().ModelName);
        Assert.Equal(new[] { 3, 1, 2 }, db.GachaList.Select(g => g.Index));

        // The DBItem CSV has no name column, yet item 4's Name follows LanguageSetting, as the US
        // and KR asserts show, so it depends on the loaded localizing text.
        db.LoadLocalizing();
        db.LanguageSetting(Language.US);
        Assert.Equal("Quest", db.GetText(1000000001));
        Assert.Equal("Sword", db.Get<DBItem>(4).Name);
        db.LanguageSetting(Language.KR);
        Assert.Equal("퀘스트", db.GetText(1000000001));
        Assert.Equal("검", db.Get<DBItem>(4).Name);
    }

    [Fact]
    public void ShippedTablesHoldEveryFixedIndex()
    {
        TestWorld.Fresh();
        // LoadShipped loads the real tables, so the asserts below check the numbers the game looks
        // rows up by: soldiers 5001 and 5002 with their point models, unbroken runs of soldiers,
        // stages and levels, and skills named by soldiers and items.
        DBMgr db = TestWorld.LoadShipped();

        Assert.Equal(SoldierType.Attack, db.Get<DBSoldier>(5001).AttackType);
        Assert.StartsWith("_StartPoint", db.Get<DBSoldier>(5001).ModelName);
        Assert.Equal(SoldierType.Attack, db.Get<DBSoldier>(5002).AttackType);
        Assert.StartsWith("_EndPoint", db.Get<DBSoldier>(5002).ModelName);
        // Indexes 1 to 111 must all be present; higher soldier indexes may exist besides.
        for (int i = 1; i <= 111; i++)
            Assert.NotNull(db.Get<DBSoldier>(i));
        foreach (DBSoldier soldier in db.GetAll<DBSoldier>().Values)
        {
            Assert.InRange(soldier.Rank, 1, 6);
            Assert.NotEmpty(soldier.Skill);
            Assert.All(soldier.Skill, s => Assert.NotNull(db.Get<DBSkill>(s)));
        }
        for (int i = 1; i <= 199; i++)
            Assert.NotNull(db.Get<DBStage>(i));
        for (int i = 1; i <= 2700; i++)
            Assert.NotNull(db.Get<DBLevel>(i));
        // GroupBy keys on type and group together, so each group of each gacha type is checked on
        // its own: its percents must already be in ascending order, and the last must be 1000000.
        foreach (var group in db.GachaList.GroupBy(g => g.Type + "/" + g.Group))
        {
            List<int> percents = group.Select(g => g.Percent).ToList();
            Assert.Equal(percents.OrderBy(p => p), percents);
            Assert.Equal(1000000, percents.Last());
        }
        Assert.Contains(db.GachaList, g => g.Type == GachaType.SoldierGacha && g.Group == 2);
        // Value index 0 is left out, as in the test table above; any other stage gacha value must
        // name a DBBox row.
        foreach (DBGacha stage in db.GachaList.Where(g => g.Type == GachaType.StageGacha && g.ValueIndex != 0))
            Assert.NotNull(db.Get<DBBox>(stage.ValueIndex));
        // Every box index must also appear as the group of some BoxGacha row.
        foreach (int box in db.GetAll<DBBox>().Keys)
            Assert.Contains(db.GachaList, g => g.Type == GachaType.BoxGacha && g.Group == box);
        Assert.NotNull(db.Get<DBBox>(101));
        Assert.Equal(AchievementType.DailyAllClear, db.Get<DBAchievement>(1).Type);
        foreach (int i in new[] { 3, 4, 6, 7, 102 })
            Assert.NotNull(db.Get<DBAchievement>(i));
        // Quest indexes must run from 1 with no gaps up to the table's row count.
        for (int i = 1; i <= db.GetAll<DBQuest>().Count; i++)
            Assert.NotNull(db.Get<DBQuest>(i));
        foreach (DBDungeon dungeon in db.GetAll<DBDungeon>().Values)
            Assert.NotEmpty(db.GetText(1000000203 + dungeon.Index));
        Assert.NotNull(db.Get<DBEffect>(1));
        Assert.All(db.GetAll<DBSkill>().Values, s => Assert.Contains("{0}", s.Name));
        Assert.All(db.GetAll<DBItem>().Values, i => Assert.NotNull(db.Get<DBSkill>(i.SkillIndex)));

        // Offsets from 1000000000 that must each have a non-empty text in the shipped table.
        int[] literal = { 1, 2, 4, 5, 6, 13, 14, 15, 16, 17, 19, 28, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44,
            45, 46, 47, 48, 49, 51, 52, 53, 55, 56, 59, 60, 62, 63, 64, 65, 66, 67, 69, 72, 73, 74, 76, 77, 81, 82, 83,
            84, 85, 86, 87, 88, 90, 91, 92, 93, 94, 95, 96, 97, 98, 99, 100, 101, 102, 103, 104, 111, 112, 113, 114,
            115, 116, 117, 120, 121, 122, 123, 124, 125, 126, 127, 128, 130, 131, 132, 133, 134, 135, 136, 137, 138,
            139, 140, 141, 142, 143, 144, 145, 146, 147, 148, 149, 150, 151, 152, 153, 154, 155, 156, 157, 158, 161,
            162, 164, 165, 166, 167, 172, 173, 174, 175, 176, 177, 178, 201, 203, 701, 801, 802, 803, 804, 805, 806,
            807, 808, 809, 810, 815, 816, 820, 821, 822, 823, 824, 901, 902, 903, 904, 905, 906, 907, 908, 909, 910,
            911, 912, 913, 914 };
        foreach (int n in literal)
            Assert.NotEmpty(db.GetText(1000000000 + n));
        // Each member of these four enums is a full text index, so its value goes to GetText
        // unchanged.
        foreach (Type type in new[] { typeof(TextDB), typeof(LANGKEY), typeof(CommonType), typeof(StoryType) })
            foreach (object id in Enum.GetValues(type))
                Assert.NotEmpty(db.GetText((int)id));
    }

    [Fact]
    public void NewGameIsSavedThenLoaded()
    {
        TestWorld.Fresh();
        SingleTon<DBMgr>.Instance.Initialize();
        SingleTon<DBMgr>.Instance.LoadDataBase();
        PlayerMgr player = SingleTon<PlayerMgr>.Instance;
        player.Initialize();
        // With no save present, CreateDefaultData returns true and writes the UserData file.
        Assert.True(player.CreateDefaultData());
        Assert.True(Util.FileExists("UserData"));
        int[] starters = { 24, 69, 73, 79 };
        // The starter indexes are sorted before comparing, so the order of the list is not
        // checked.
        Assert.Equal(starters, player.Soldier.Select(s => s.Index).OrderBy(i => i));
        Assert.Equal(5, player.SoldierBuy.Count);

        // Progress made in play, then saved as the game saves on quit.
        player.Gold = new BigInteger("123456789012345678901234567890", 10);
        player.Language = (int)Language.JA;
        QuestCellData quest = (QuestCellData)player.Quest[0];
        quest.Use = 1;
        quest.UpgradeLevel = 17;
        AchievementCellData achievement = (AchievementCellData)player.Achievement[2];
        achievement.Condition = 9;
        achievement.Success = true;
        player.DailyBonusTime = new DateTime(2026, 12, 1, 9, 30, 0);
        // The save holds a 30-digit gold value, far past the range of long, which checks that
        // BigInteger survives the round trip.
        player.AllSaveBytes(true);

        // A second start: fresh singletons over the same data folder load the save.
        TestWorld.ResetSingleTon(typeof(PlayerMgr));
        // DBMgr is reset too, so the second start reloads the tables as a new run would; the data
        // folder, with its save, stays.
        TestWorld.ResetSingleTon(typeof(DBMgr));
        SingleTon<DBMgr>.Instance.Initialize();
        SingleTon<DBMgr>.Instance.LoadDataBase();
        player = SingleTon<PlayerMgr>.Instance;
        player.Initialize();
        // Now a save exists, so CreateDefaultData returns false and writes nothing; the file has
        // to be loaded with AllLoad.
        Assert.False(player.CreateDefaultData());
        player.AllLoad(Util.FileToByteArray("UserData"));
        Assert.Equal(starters, player.Soldier.Select(s => s.Index).OrderBy(i => i));
        // Stage was never changed, so 1 is the new game's value coming back from the save.
        Assert.Equal(1, player.Stage);
        Assert.Equal("123456789012345678901234567890", Util.ParseString(player.Gold));
        Assert.Equal((int)Language.JA, player.Language);
        // The quest and the achievement are found by DB index rather than list position, because
        // the order of the loaded lists is not checked.
        QuestCellData loadedQuest = player.Quest.Cast<QuestCellData>().Single(q => q.DB.Index == quest.DB.Index);
        Assert.Equal(17, loadedQuest.UpgradeLevel);
        Assert.Equal(1, loadedQuest.Use);
        AchievementCellData loadedAchievement = player.Achievement.Cast<AchievementCellData>().Single(a => a.DB.Index == achievement.DB.Index);
        Assert.Equal(9, loadedAchievement.Condition);
        Assert.True(loadedAchievement.Success);
        Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0), player.DailyBonusTime);
    }

    [Fact]
    public void TwoWholeHoursAwayPayTheAutoQuestsAndShowTheTimeAway()
    {
        TestWorld.Fresh();
        TestWorld.LoadShipped();
        PlayerMgr player = SingleTon<PlayerMgr>.Instance;
        player.Initialize();
        player.CreateDefaultData();
        QuestCellData quest = (QuestCellData)player.Quest[0];
        quest.Use = 1;
        // The first quest is marked used and auto, and the expected gold below counts this quest
        // alone.
        quest.Auto = 1;
        // The welcome-back panel, bound by its own Initialize; no goods-plus effect in the pool.
        SingleTon<UIActiveMgr>.Instance.Initialize();
        UILabel time = TestWorld.Panel("Idle Panel", "Object Panel", "Message Label", "Yes Sprite", "Yes Label", "Last Connect Time Label",
            "Auto Quest Gold Label", "Auto Quest Gold Value Label", "High Stage Label").transform.Find("Last Connect Time Label").GetComponent<UILabel>();
        UnitySingleTon<UIMgr>.Instance.IdlePanel = new UIIdlePanel();
        UnitySingleTon<UIMgr>.Instance.IdlePanel.Initialize();
        TestWorld.EmptyPool();

        BigInteger gold = player.Gold;
        // LogoutTime is set two hours before GameTime, so the time away is exactly 2:00:00, which
        // the label must end with.
        player.LogoutTime = player.GameTime.AddHours(-2);
        player.IdleAction();
        // 7200 seconds away pay CalcGetGold once for each whole CalcEndTime in them, and integer
        // division drops a part run: with an end time of 1000 it pays 7 times, not 7.2.
        Assert.Equal(gold + quest.CalcGetGold * (7200 / quest.CalcEndTime), player.Gold);
        Assert.EndsWith("2:00:00", time.text);
    }
}
