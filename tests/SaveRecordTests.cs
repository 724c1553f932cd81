using System;
using System.Collections.Generic;
using System.IO;
using Common;
using FlatBuffers;
using Xunit;

/// <summary>
/// The first-commit save helpers: the JSON wrapper, the error log and the FlatBuffers save records.
/// </summary>
public class SaveRecordTests
{
	[Fact]
	public void JsonWritesADictionaryAndReadsItBack()
	{
		TestWorld.Fresh();
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic["Name"] = "Knight";
		dic["Level"] = 12;

		string json = Json.Write(dic);
		Dictionary<string, object> back = Json.Read<Dictionary<string, object>>(json);

		Assert.Equal(2, back.Count);
		Assert.Equal("Knight", back["Name"]);
		Assert.Equal(12, Convert.ToInt32(back["Level"]));
	}

	[Fact]
	public void LogErrorAppendsALineToErrorTxtInTheDataFolder()
	{
		string folder = TestWorld.Fresh();
		// Log is internal to the game assembly.
		var error = typeof(PlayerMgr).Assembly.GetType("Log").GetMethod("Error");

		error.Invoke(null, new object[] { "first" });
		error.Invoke(null, new object[] { "second" });

		string[] lines = File.ReadAllLines(Path.Combine(folder, "Error.txt"));
		Assert.Equal(2, lines.Length);
		Assert.EndsWith(" : first", lines[0]);
		Assert.EndsWith(" : second", lines[1]);
	}

	[Fact]
	public void SaveRecordsReadBackEveryFieldSet()
	{
		TestWorld.Fresh();
		FlatBufferBuilder fbb = new FlatBufferBuilder(1);
		StringOffset gold = fbb.CreateString("123456789012345678901234567890");
		StringOffset userId = fbb.CreateString("user-1");
		StringOffset etc = fbb.CreateString("");
		Offset<Flat_Quest> quest = Flat_Quest.CreateFlat_Quest(fbb, 3, 636000000000000000L, 1, 2, 40);
		Offset<Flat_Soldier> soldier = Flat_Soldier.CreateFlat_Soldier(fbb, 1001, 25, 3, 2, true, 1, true, 1, true);
		Offset<Flat_Achievement> achievement = Flat_Achievement.CreateFlat_Achievement(fbb, 7, 500, true, true);
		VectorOffset quests = Flat_All_Data.CreateQuestVector(fbb, new Offset<Flat_Quest>[] { quest });
		VectorOffset soldiers = Flat_All_Data.CreateSoldierVector(fbb, new Offset<Flat_Soldier>[] { soldier });
		VectorOffset achievements = Flat_All_Data.CreateAchievementVector(fbb, new Offset<Flat_Achievement>[] { achievement });
		Offset<Flat_All_Data> root = Flat_All_Data.CreateFlat_All_Data(fbb, 2, gold, 30, 40, 1, 15,
			GameSpeedTime: 2.5, LastFreeBoxTime: 636000000000000001L, RalviLorUserId: userId, Etc: etc,
			quest: quests, soldier: soldiers, achievement: achievements, LogoutTime: -1L, DailyEventReward: 9);
		fbb.Finish(root.Value);

		Flat_All_Data all = Flat_All_Data.GetRootAsFlat_All_Data(new ByteBuffer(fbb.SizedByteArray()));

		Assert.Equal(2, all.Story);
		Assert.Equal("123456789012345678901234567890", all.Gold);
		Assert.Equal(30, all.Honor);
		Assert.Equal(40, all.Carat);
		Assert.Equal(1, all.Tutorial);
		Assert.Equal(15, all.Stage);
		Assert.Equal(2.5, all.GameSpeedTime);
		Assert.Equal(636000000000000001L, all.LastFreeBoxTime);
		Assert.Equal("user-1", all.RalviLorUserId);
		Assert.Equal("", all.Etc);
		Assert.Equal(-1L, all.LogoutTime);
		Assert.Equal(9, all.DailyEventReward);
		Assert.Equal(0, all.BoxLength);

		Assert.Equal(1, all.QuestLength);
		Flat_Quest q = all.GetQuest(0);
		Assert.Equal(3, q.Index);
		Assert.Equal(636000000000000000L, q.EndTimeTick);
		Assert.Equal(1, q.Use);
		Assert.Equal(2, q.Auto);
		Assert.Equal(40, q.UpgradeLevel);

		Assert.Equal(1, all.SoldierLength);
		Flat_Soldier s = all.GetSoldier(0);
		Assert.Equal(1001, s.Index);
		Assert.Equal(25, s.Level);
		Assert.Equal(3, s.Enchant);
		Assert.Equal(2, s.Type);
		Assert.True(s.SlotAdd);
		Assert.Equal(1, s.ScroolType);
		Assert.True(s.SoldOut);
		Assert.Equal(1, s.HaveSoldier);
		Assert.True(s.Explan);

		Assert.Equal(1, all.AchievementLength);
		Flat_Achievement a = all.GetAchievement(0);
		Assert.Equal(7, a.Index);
		Assert.Equal(500, a.Condition);
		Assert.True(a.Success);
		Assert.True(a.Reward);
	}
}
