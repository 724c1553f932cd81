using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: registers each scene's start script, loads the first scene,
/// runs the given game seconds of frames and quits the way Unity does.
/// Usage: Player [seconds] [--data folder] [--language SystemLanguage]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = 30f;
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				data = Path.GetFullPath(args[++i]);
			else if (args[i] == "--language" && i + 1 < args.Length)
				EngineHost.SystemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true);
			else
				seconds = float.Parse(args[i], System.Globalization.CultureInfo.InvariantCulture);
		}

		RegisterScenes();
		EngineHost.SetDataFolder(data);

		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("00.Empty");
		EngineHost.RunSeconds(seconds);
		EngineHost.Quit();
		return 0;
	}

	/// <summary>
	/// The start script of each scene, as the scene names in SceneMgr and the scripts' own lookups show.
	/// </summary>
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene("00.Empty", typeof(Empty));
		EngineHost.RegisterScene("00.ClauseScene", typeof(Clause));
		EngineHost.RegisterScene("00.DataLoad", typeof(DataLoad));
		EngineHost.RegisterScene("01.TitleScene", typeof(Title));
		EngineHost.RegisterScene("02.StoryScene", typeof(Story));
		EngineHost.RegisterScene("03.GameScene", typeof(NewBehaviourScript));
	}
}
