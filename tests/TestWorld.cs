using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a fresh engine, fresh game singletons and its own data folder.
/// </summary>
public static class TestWorld
{
	static readonly string DefaultResources = EngineHost.ResourcesPath;
	static string m_Folder;
	static string m_Tables;

	public static string Fresh()
	{
		NewRun();
		m_Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_Folder);
		EngineHost.SetDataFolder(m_Folder);
		EngineHost.ResourcesPath = DefaultResources;
		m_Tables = null;
		return m_Folder;
	}

	/// <summary>
	/// Removes the folder Fresh made, with the tables written into it.
	/// </summary>
	public static void RemoveFolder()
	{
		if (m_Folder != null && Directory.Exists(m_Folder))
			Directory.Delete(m_Folder, true);
		m_Folder = null;
	}

	/// <summary>
	/// What a new start of the player begins with: no objects, new game singletons, no ad video object
	/// (the SDK's one video object outlives the engine's objects). The data folder is kept.
	/// </summary>
	public static void NewRun()
	{
		EngineHost.Reset();
		foreach (Type type in new Type[] { typeof(PlayerMgr), typeof(DBMgr), typeof(GPGSMgr), typeof(UIActiveMgr) })
			ResetSingleTon(type);
		typeof(GoogleMobileAds.Api.RewardBasedVideoAd).GetField("s_Instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>
	/// Starts the game's own singletons anew, as a new run of the player would.
	/// </summary>
	public static void ResetSingleTon(Type type)
	{
		foreach (var field in typeof(SingleTon<>).MakeGenericType(type).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
			if (field.FieldType == type)
				field.SetValue(null, null);
	}

	/// <summary>
	/// What the action prints to the console: the stand-ins print what the device or service would do.
	/// </summary>
	public static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// A panel of the missing scene with the named children its Initialize binds.
	/// </summary>
	public static GameObject Panel(string name, params string[] children)
	{
		GameObject panel = new GameObject(name);
		foreach (string child in children)
			new GameObject(child).transform.parent = panel.transform;
		return panel;
	}

	/// <summary>
	/// The game's message popup, bound by its own Initialize; returns its message label.
	/// </summary>
	public static UILabel CommentPopup()
	{
		UILabel message = Panel("System Comment Popup Panel", "BG Sprite", "Message Label").transform.Find("Message Label").GetComponent<UILabel>();
		UISystemCommentPopup popup = new UISystemCommentPopup();
		popup.Initialize();
		typeof(UIMgr).GetProperty("SystemCommentPopup").SetValue(UnitySingleTon<UIMgr>.Instance, popup);
		return message;
	}

	/// <summary>
	/// The shipped tables and texts, in English.
	/// </summary>
	public static DBMgr LoadShipped()
	{
		DBMgr db = SingleTon<DBMgr>.Instance;
		db.Initialize();
		db.LoadDataBase();
		db.LoadLocalizing();
		db.LanguageSetting(Language.US);
		return db;
	}

	/// <summary>
	/// An object pool with nothing in it, so no goods-plus effect is shown.
	/// </summary>
	public static void EmptyPool()
	{
		typeof(ObjectPooling).GetField("m_Pool", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.SetValue(UnitySingleTon<ObjectPooling>.Instance, new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GameObject>>());
	}

	/// <summary>
	/// Writes one table the way the shipped ones are made; every table the test does not write is missing.
	/// </summary>
	public static void UseTables(string table, string csv)
	{
		if (m_Tables == null)
		{
			m_Tables = Path.Combine(m_Folder, "Resources");
			Directory.CreateDirectory(Path.Combine(m_Tables, "DataBase"));
			EngineHost.ResourcesPath = m_Tables;
		}
		File.WriteAllText(Path.Combine(m_Tables, "DataBase", table + ".txt"), Cryptography.EncryptAES256(csv));
	}
}

/// <summary>
/// Base of the test classes: after each test the folder TestWorld.Fresh made is removed.
/// </summary>
public abstract class WorldTest : IDisposable
{
	public void Dispose()
	{
		TestWorld.RemoveFolder();
	}
}
