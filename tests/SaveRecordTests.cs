/*
 * Checks two save helpers: a dictionary survives a JSON write and read, and each logged error
 * becomes its own line in Error.txt in the test's fresh data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;

/// <summary>
/// The first-commit save helpers: the JSON wrapper and the error log.
/// </summary>
public class SaveRecordTests : WorldTest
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
		// Convert.ToInt32 lets whatever numeric type the reader returns for 12 pass.
		Assert.Equal(12, Convert.ToInt32(back["Level"]));
	}

	[Fact]
	public void LogErrorAppendsALineToErrorTxtInTheDataFolder()
	{
		string folder = TestWorld.Fresh();
		// Log is internal to the game assembly.
		var error = typeof(PlayerMgr).Assembly.GetType("Log").GetMethod("Error");

		// The target is null because Error is static.
		error.Invoke(null, new object[] { "first" });
		error.Invoke(null, new object[] { "second" });

		string[] lines = File.ReadAllLines(Path.Combine(folder, "Error.txt"));
		// The folder starts empty, so two lines show the second call appended rather than
		// overwrote.
		Assert.Equal(2, lines.Length);
		Assert.EndsWith(" : first", lines[0]);
		Assert.EndsWith(" : second", lines[1]);
	}
}
