/*
 * Holds one achievement row: reward carats, a type and subtype, a Count, an icon, and Name and
 * Explain text. The constructor copies each argument unchecked, and only Name and Explain can be
 * reassigned afterwards.
 */
using System;
using UnityEngine;

public class DBAchievement : IDB
{
	public int Index { get; private set; }
	public string Name { get; set; }
	public string Explain { get; set; }
	public int RewardCarat { get; private set; }
	public AchievementType Type { get; private set; }
	public AchievementSubType SubType { get; private set; }
	public int Count { get; private set; }
	public int Icon { get; private set; }

	public DBAchievement(int index, string name, string explain, int rewardcarat, AchievementType type, AchievementSubType subtype, int count, int icon)
	{
		Index = index;
		Name = name;
		Explain = explain;
		RewardCarat = rewardcarat;
		Type = type;
		SubType = subtype;
		Count = count;
		Icon = icon;
	}
}
