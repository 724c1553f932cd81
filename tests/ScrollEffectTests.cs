using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The reuse scroll view as the panels drive it, with a real achievement cell under it, and the
/// effects EffectMgr places and clears.
/// </summary>
public class ScrollEffectTests : WorldTest
{
	#region Scroll view
	/// <summary>
	/// A scroll view object with AchievementCells under it, 100 apart, each carrying the widgets its
	/// Awake binds by name.
	/// </summary>
	static GUITestScrollView ScrollWithCells(int count)
	{
		GameObject view = new GameObject("Achievement Scroll View");
		GUITestScrollView scroll = view.AddComponent<GUITestScrollView>();

		for (int i = 0; i < count; i++)
		{
			GameObject row = Child(view, "Achievement Cell");
			row.transform.localPosition = new Vector3(0f, -100f * i, 0f);
			foreach (string name in new string[] { "Title Label", "Explain Label", "Reward Label" })
				Child(row, name).AddComponent<UILabel>();
			Child(row, "Icon Texture").AddComponent<UITexture>();
			Child(row, "Reward Sprite").AddComponent<UISprite>();
			Child(row, "Cover Sprite").AddComponent<UISprite>();
			row.AddComponent<AchievementCell>();
		}
		return scroll;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static string Label(AchievementCell cell, string name)
	{
		return cell.GetComponentsInChildren<UILabel>().First(l => l.name == name).text;
	}

	static AchievementCellData Achievement(string name, int condition)
	{
		AchievementCellData data = new AchievementCellData(new DBAchievement(1, name, "Kill", 5, AchievementType.SoldierLevel, AchievementSubType.Normal, 10, 1));
		data.Condition = condition;
		return data;
	}

	[Fact]
	public void AddShowsTheRowAndAMethodCalledByNameRedrawsIt()
	{
		TestWorld.Fresh();
		GUITestScrollView scroll = ScrollWithCells(1);
		AchievementCell cell = scroll.GetComponentInChildren<AchievementCell>();

		AchievementCellData data = Achievement("Hunter", 3);
		scroll.RemoveAll();
		scroll.Add(data);
		Assert.Equal("Hunter", Label(cell, "Title Label"));
		Assert.Equal("Kill (3/10)", Label(cell, "Explain Label"));

		// Refresh is found by name on the cell; the data object the cell holds is the one added.
		data.Condition = 7;
		scroll.UpdateCellProgress("Refresh");
		Assert.Equal("Kill (7/10)", Label(cell, "Explain Label"));

		var listed = from AchievementCellData row in scroll.GetListData() select row;
		Assert.Same(data, listed.Single());

		// With no rows left the cell is hidden and not called any more.
		scroll.RemoveAll();
		data.Condition = 9;
		scroll.UpdateCellProgress("Refresh");
		Assert.Empty(scroll.GetListData().Cast<IReuseCellData>());
		Assert.False(cell.gameObject.activeSelf);
		Assert.Equal("Kill (7/10)", cell.GetComponentsInChildren<UILabel>(true).First(l => l.name == "Explain Label").text);
	}

	[Fact]
	public void ALongerListGetsACellPerRowAndAShorterOneHidesTheStaleCells()
	{
		TestWorld.Fresh();
		GUITestScrollView scroll = ScrollWithCells(2);

		List<IReuseCellData> rows = new List<IReuseCellData>();
		foreach (string name in new string[] { "A", "B", "C", "D" })
			rows.Add(Achievement(name, 1));
		scroll.ReuseCellData = rows;
		AchievementCell[] cells = scroll.GetComponentsInChildren<AchievementCell>();
		Assert.Equal(new string[] { "A", "B", "C", "D" }, cells.Select(c => Label(c, "Title Label")));
		Assert.Equal(new float[] { 0f, -100f, -200f, -300f }, cells.Select(c => c.transform.localPosition.y));

		// A shorter list (a row sold or opened) leaves only its own rows shown.
		scroll.ReuseCellData = rows.GetRange(0, 1);
		Assert.Equal(new string[] { "A" }, scroll.GetComponentsInChildren<AchievementCell>().Select(c => Label(c, "Title Label")));
		Assert.Equal(4, scroll.GetComponentsInChildren<AchievementCell>(true).Length);
		scroll.Add(rows[3]);
		Assert.Equal(new string[] { "A", "D" }, scroll.GetComponentsInChildren<AchievementCell>().Select(c => Label(c, "Title Label")));
	}

	[Fact]
	public void ASharedListIsKeptAndRemoveAllLeavesItAlone()
	{
		TestWorld.Fresh();
		GUITestScrollView scroll = ScrollWithCells(1);
		AchievementCell cell = scroll.GetComponentInChildren<AchievementCell>();

		List<IReuseCellData> shared = new List<IReuseCellData>();
		shared.Add(Achievement("Shared", 1));
		scroll.ReuseCellData = shared;
		Assert.Same(shared, scroll.GetListData());
		Assert.Equal("Shared", Label(cell, "Title Label"));

		// UIQuest rebuilds from PlayerMgr.Quest right after sharing it, so RemoveAll must not
		// empty that list.
		scroll.RemoveAll();
		foreach (IReuseCellData row in shared)
			scroll.Add(row);
		Assert.Single(shared);
		Assert.Single(scroll.GetListData().Cast<IReuseCellData>());
	}

	[Fact]
	public void ACollectionRowWithFewerEntriesHidesTheIconsPastThem()
	{
		TestWorld.Fresh();
		SingleTon<DBMgr>.Instance.Initialize();
		SingleTon<DBMgr>.Instance.LoadDataBase();
		PlayerMgr player = SingleTon<PlayerMgr>.Instance;
		player.Initialize();
		GameObject row = new GameObject("Collection Cell");
		for (int i = 0; i < 7; i++)
		{
			Child(row, "Icon Texture " + i).AddComponent<UITexture>();
			Child(row, "Icon Texture BG " + i).AddComponent<UITexture>();
		}
		CollectionCell cell = row.AddComponent<CollectionCell>();

		// The last row of items is short; the cell drew a full row before.
		CollectionCellData last = (CollectionCellData)player.CollectionItem[player.CollectionItem.Count - 1];
		cell.UpdateData(player.CollectionItem[0]);
		cell.UpdateData(last);
		Assert.True(row.transform.Find("Icon Texture " + (last.DB.Count - 1)).gameObject.activeSelf);
		Assert.False(row.transform.Find("Icon Texture " + last.DB.Count).gameObject.activeSelf);
	}
	#endregion

	#region Effects
	/// <summary>
	/// The same start as the effect test scene: tables, prefab registry, effect manager.
	/// </summary>
	static EffectMgr Effects()
	{
		TestWorld.Fresh();
		SingleTon<DBMgr>.Instance.Initialize();
		SingleTon<DBMgr>.Instance.LoadDataBase();
		UnitySingleTon<ResourcesMgr>.Instance.Initialize();
		UnitySingleTon<EffectMgr>.Instance.Initialize();
		return UnitySingleTon<EffectMgr>.Instance;
	}

	[Fact]
	public void UIPlayPutsTheEffectUnderItsParentAndClearRemovesIt()
	{
		EffectMgr effects = Effects();
		GameObject dummy = new GameObject("Revival Dummy");

		GameObject effect = effects.UIPlay("Efx-Revival", dummy);
		Assert.Same(dummy.transform, effect.transform.parent);
		Assert.Equal(Vector3.zero, effect.transform.localPosition);
		EngineHost.RunFrames(2);
		Assert.True(effect != null);

		effects.Clear();
		EngineHost.RunFrames(1);
		Assert.True(effect == null);
		Assert.True(dummy != null);
	}

	[Fact]
	public void AStunLastsItsDurationOfGameTime()
	{
		EffectMgr effects = Effects();
		GameObject dummy = new GameObject("dummy_hp");

		effects.Stun("Efx-Hit", dummy, Vector3.one, 1f);
		GameObject stun = dummy.transform.GetChild(0).gameObject;
		EngineHost.RunSeconds(0.5f);
		Assert.True(stun != null);
		EngineHost.RunSeconds(1f);
		Assert.True(stun == null);
	}
	#endregion
}
