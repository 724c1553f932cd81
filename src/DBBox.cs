/*
 * Stores one box row: a name, an EndMinute value, honor and carat minimum/maximum pairs and an
 * icon. The constructor assigns each argument unchecked, so nothing enforces MinHonor <= MaxHonor
 * or MinCarat <= MaxCarat.
 */
using System;
using UnityEngine;

public class DBBox : IDB
{
	public int Index { get; private set; }
	public string Name { get; set; }
	public int EndMinute { get; private set; }
	public int MinHonor { get; private set; }
	public int MaxHonor { get; private set; }
	public int MinCarat { get; private set; }
	public int MaxCarat { get; private set; }
	public int Icon { get; private set; }

	public DBBox(int index, string name, int endminute, int minhonor, int maxhonor, int mincarat, int maxcarat, int icon)
	{
		Index = index;
		Name = name;
		EndMinute = endminute;
		MinHonor = minhonor;
		MaxHonor = maxhonor;
		MinCarat = mincarat;
		MaxCarat = maxcarat;
		Icon = icon;
	}
}
