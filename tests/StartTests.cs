using UnityEngine;
using Xunit;

/// <summary>
/// The start path through the engine stand-in, as the player runs it: from 00.Empty on the shipped tables.
/// </summary>
public class StartTests : WorldTest
{
	/// <summary>
	/// One run of the player over the given data folder; returns what it printed.
	/// </summary>
	static string Run(string folder, params string[] options)
	{
		TestWorld.NewRun();
		string[] args = options.Length > 0 ? options : new string[] { "30", "--data", folder };
		return TestWorld.Printed(delegate { Program.Main(args); });
	}

	[Fact]
	public void FirstRunSeesTheStoryAndSavesItSecondRunSkipsIt()
	{
		string folder = TestWorld.Fresh();

		string first = Run(folder);
		Assert.Contains("Scene: 00.DataLoad", first);
		Assert.Contains("Scene: 01.TitleScene", first);
		Assert.Contains("Scene: 02.StoryScene", first);
		Assert.Contains("Scene: 03.GameScene", first);
		Assert.Equal(SceneType.Game, UnitySingleTon<SceneMgr>.Instance.NowScene);

		// The save written on quit has the story marked seen.
		string second = Run(folder);
		Assert.Contains("Scene: 01.TitleScene", second);
		Assert.DoesNotContain("Scene: 02.StoryScene", second);
		Assert.Contains("Scene: 03.GameScene", second);
	}

	[Fact]
	public void KoreanFirstRunGoesToTheTermsUnlessTheyWereAccepted()
	{
		string folder = TestWorld.Fresh();

		string first = Run(folder, "1", "--data", folder, "--language", "Korean");
		Assert.Contains("Scene: 00.ClauseScene", first);
		Assert.DoesNotContain("Scene: 00.DataLoad", first);

		Util.ByteArrayToFile("Clause", new byte[] { 1 });
		string second = Run(folder, "1", "--data", folder, "--language", "Korean");
		Assert.DoesNotContain("Scene: 00.ClauseScene", second);
		Assert.Contains("Scene: 00.DataLoad", second);
	}

	[Fact]
	public void ASkipDuringTheStorysLastWaitLeavesForTheGameOnce()
	{
		TestWorld.Fresh();
		Program.RegisterScenes();
		TestWorld.LoadShipped();
		SingleTon<PlayerMgr>.Instance.Initialize();
		SingleTon<PlayerMgr>.Instance.CreateDefaultData();
		UnitySingleTon<SceneMgr>.Instance.Initialize();
		string lastPage = SingleTon<DBMgr>.Instance.GetText((int)StoryType.Story_2);

		string printed = TestWorld.Printed(delegate
		{
			UnitySingleTon<SceneMgr>.Instance.Go(SceneType.Story);
			EngineHost.RunSeconds(6f);
			// Page 1 is typed and faded out by then, and the last page is being typed. Once it is
			// typed out, the story waits three seconds before it leaves.
			UILabel message = GameObject.Find("Message Label").GetComponent<UILabel>();
			for (int i = 0; i < 3600 && message.text != lastPage; i++)
				EngineHost.RunFrames(1);
			GameObject skip = GameObject.Find("Skip Sprite");
			UIEventListener.Get(skip).onClick(skip);
			EngineHost.RunSeconds(5f);
		});
		Assert.Equal(2, printed.Split(new string[] { "Scene: 03.GameScene" }, System.StringSplitOptions.None).Length);
	}
}
