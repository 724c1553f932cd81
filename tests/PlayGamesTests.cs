using System;
using UnityEngine;
using Xunit;

/// <summary>
/// GPGSMgr against the Play Games stand-in, which prints what the service is asked to do.
/// </summary>
public class PlayGamesTests : WorldTest
{
	[Fact]
	public void RevivalAchievementsAndScoresReachThePlatformOnlyWhenSignedIn()
	{
		TestWorld.Fresh();
		GPGSMgr gpgs = SingleTon<GPGSMgr>.Instance;
		gpgs.InitializeGPGS();

		string signedOut = TestWorld.Printed(delegate
		{
			gpgs.IncrementAchievement(3);
			gpgs.ReportScore(LeaderBoardType.leaderboard_highest_stages, 12);
		});
		// Before LoginGPGS nothing is printed, so both calls are dropped while signed out.
		Assert.Equal(string.Empty, signedOut);

		gpgs.LoginGPGS(delegate(bool success) { Assert.True(success); });
		// A count of 3 unlocks achievements 1 and 3 but not 4. Counts 5 and 6 each print five
		// UnlockAchievement calls, so 6 unlocks no more than 5.
		string three = TestWorld.Printed(delegate { gpgs.IncrementAchievement(3); });
		Assert.Contains(GPGSIds.achievement_1_, three);
		Assert.Contains(GPGSIds.achievement_3_, three);
		Assert.DoesNotContain(GPGSIds.achievement_4_, three);
		foreach (int count in new int[] { 5, 6 })
		{
			string all = TestWorld.Printed(delegate { gpgs.IncrementAchievement(count); });
			Assert.Contains(GPGSIds.achievement_5_, all);
			Assert.Equal(5, all.Split(new string[] { "UnlockAchievement" }, StringSplitOptions.None).Length - 1);
		}

		string score = TestWorld.Printed(delegate { gpgs.ReportScore(LeaderBoardType.leaderboard_highest_stages, 12); });
		Assert.Contains("ReportScore 12 " + GPGSIds.leaderboard_highest_stages, score);
	}

	[Fact]
	public void CloudSaveThenCloudLoadGivesTheSavedProfileBack()
	{
		TestWorld.Fresh();
		TestWorld.LoadShipped();
		SingleTon<UIActiveMgr>.Instance.Initialize();
		SingleTon<PlayerMgr>.Instance.Initialize();
		SingleTon<PlayerMgr>.Instance.CreateDefaultData();

		UIMgr ui = UnitySingleTon<UIMgr>.Instance;
		TestWorld.Panel("Small Loading Panel", "Object Panel", "Loading Sprite");
		ui.SmallLoading = new UISmallLoading();
		ui.SmallLoading.Initialize();
		UILabel message = TestWorld.CommentPopup();

		GPGSMgr gpgs = SingleTon<GPGSMgr>.Instance;
		gpgs.InitializeGPGS();
		SingleTon<PlayerMgr>.Instance.Gold = 12345;
		SingleTon<PlayerMgr>.Instance.Stage = 7;
		gpgs.SaveToCloud();
		// SaveToCloud signs in by itself: IsLogin is true without any LoginGPGS call.
		Assert.True(gpgs.IsLogin);
		Assert.Equal(SingleTon<DBMgr>.Instance.GetText((int)LANGKEY.COMPLETE_SAVE), message.text);

		SingleTon<PlayerMgr>.Instance.Gold = 1;
		SingleTon<PlayerMgr>.Instance.Stage = 1;
		// After loading, the game scene's quest panel is refreshed; there is no scene here.
		Assert.Throws<NullReferenceException>(delegate { gpgs.LoadFromCloud(); });
		// The load shows its message and restores gold and stage before the exception is thrown,
		// so these checks hold after the throw.
		Assert.Equal(SingleTon<DBMgr>.Instance.GetText((int)LANGKEY.COMPLETE_LOAD), message.text);
		Assert.Equal("12345", Util.ParseString(SingleTon<PlayerMgr>.Instance.Gold));
		Assert.Equal(7, SingleTon<PlayerMgr>.Instance.Stage);
	}
}
