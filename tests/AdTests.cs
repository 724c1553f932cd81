using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewarded videos through AdMovieHelper and the ad SDK stand-in: the video completes at once and
/// pays what PlayerMgr.AdsType names. There is no game scene, so the test makes only what the
/// reward code reaches: the texts it shows, the player's lists, and the two panels it opens.
/// </summary>
public class AdTests : WorldTest
{
	const string TextHeader = "Index,KR,US,JA,FR,RU,PT,DE,ES,TH,IT,ID,VI,ZHT,ZHS\n";

	/// <summary>
	/// One text row, the same text in every language.
	/// </summary>
	static string Text(int index, string text)
	{
		string row = index.ToString();
		for (int i = 0; i < 14; i++)
			row += "," + text;
		return row + "\n";
	}

	/// <summary>
	/// Texts 1000000098 (free gold paid) and 1000000016 (the box reward's Get label), the player's
	/// lists empty but for one open quest, an empty object pool (no goods-plus effect), the
	/// message popup and the box reward panel bound by the game's own Initialize, and the shop
	/// left uninitialised (its SetActive then does nothing).
	/// </summary>
	static PlayerMgr SetUp()
	{
		TestWorld.Fresh();
		TestWorld.UseTables("DBLocalizing", TextHeader + Text(1000000098, "Free gold") + Text(1000000016, "Get"));
		SingleTon<DBMgr>.Instance.Initialize();
		SingleTon<DBMgr>.Instance.LoadLocalizing();

		PlayerMgr player = SingleTon<PlayerMgr>.Instance;
		player.NowTimeScale = 1;
		player.Quest = new List<IReuseCellData>();
		player.Attribute = new List<IReuseCellData>();
		player.Item = new List<IReuseCellData>();
		player.Achievement = new List<IReuseCellData>();

		// GetGold 100 + AddGold 10 x level 2, Time 30: AllQuestGold is 120.
		QuestCellData quest = new QuestCellData();
		quest.DB = new DBQuest(1, "Quest", 100, 10, 0, 0, 0, 0, 30, 1);
		quest.Use = 1;
		quest.UpgradeLevel = 2;
		player.Quest.Add(quest);

		TestWorld.EmptyPool();

		UIMgr ui = UnitySingleTon<UIMgr>.Instance;
		ui.GoldLabel = new GameObject("Gold Label").AddComponent<UILabel>();
		ui.HonorLabel = new GameObject("Honor Label").AddComponent<UILabel>();

		TestWorld.CommentPopup();

		TestWorld.Panel("Box Reward Panel", "Box Reward BG Sprite", "Box Sprite", "Light Sprite", "Circle Sprite", "Tap Left Label",
			"Goods Sprite", "Reward Label", "Get Sprite", "Get Label", "Icon Texture", "Reward Object");
		ui.Box = new UIBox();
		ui.Box.Initialize();

		ui.NewShop = new UINewShop();

		UnitySingleTon<GoogleAvMgr>.Instance.Initialize();
		UnitySingleTon<AdMovieHelper>.Instance.Initialize();
		return player;
	}

	[Fact]
	public void FreeGoldVideoPaysTheQuestGoldOnce()
	{
		PlayerMgr player = SetUp();
		player.Gold = 1000;
		player.AdsType = AdsRewardType.FreeGold;

		Assert.True(UnitySingleTon<AdMovieHelper>.Instance.CheckAdMovie());
		UnitySingleTon<AdMovieHelper>.Instance.PlayAd();

		Assert.Equal("1120", player.Gold.ToString());
		Assert.Equal(AdsRewardType.None, player.AdsType);
		Assert.Equal(player.GameTime.AddSeconds(900), player.FreeGoldTime);

		// The next video is loaded at once; with nothing requested it pays nothing.
		Assert.True(UnitySingleTon<AdMovieHelper>.Instance.CheckAdMovie());
		UnitySingleTon<AdMovieHelper>.Instance.PlayAd();
		EngineHost.RunFrames(10);
		Assert.Equal("1120", player.Gold.ToString());
	}

	[Fact]
	public void FreeHonorVideoPaysAndShowsTheAmount()
	{
		PlayerMgr player = SetUp();
		player.Honor = 50;
		player.AdsType = AdsRewardType.FreeHonor;

		UnitySingleTon<AdMovieHelper>.Instance.PlayAd();

		int paid = player.Honor - 50;
		Assert.InRange(paid, 500, 1500);
		Assert.Equal(paid.ToString(), GameObject.Find("Reward Label").GetComponent<UILabel>().text);
		Assert.Equal(1, player.FreeHonorCount);
		Assert.Equal(AdsRewardType.None, player.AdsType);
	}

	[Fact]
	public void BoxVideoShortensTheOpeningTimeByHalfAnHour()
	{
		PlayerMgr player = SetUp();
		BoxCellData box = new BoxCellData();
		box.Open = true;
		box.EndTime = new DateTime(2016, 1, 1, 12, 0, 0);
		player.AdsType = AdsRewardType.DecreaseBoxOpenTime;
		player.AdsObject = box;

		UnitySingleTon<AdMovieHelper>.Instance.PlayAd();

		Assert.Equal(new DateTime(2016, 1, 1, 11, 30, 0), box.EndTime);
		Assert.Equal(AdsRewardType.None, player.AdsType);
		Assert.Null(player.AdsObject);
	}
}
