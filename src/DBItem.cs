/*
 * Stores an item's rank, skill index and icon; Name is not a constructor argument, so it stays
 * null until set.
 */
using System;

public class DBItem : IDB
{
	public int Index { get; private set; }
	public string Name { get; set; }
	public int Rank { get; private set; }
	public int SkillIndex { get; private set; }
	public int Icon { get; private set; }

	public DBItem(int index, int rank, int skillindex, int icon)
	{
		Index = index;
		Rank = rank;
		SkillIndex = skillindex;
		Icon = icon;
	}
}
