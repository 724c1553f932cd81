/*
 * Stores one gacha row: a type, a group number, a ValueIndex and a Percent value, all set once by
 * the constructor.
 */
using System;

public class DBGacha : IDB
{
	public int Index { get; private set; }
	public GachaType Type { get; private set; }
	public int Group { get; private set; }
	public int ValueIndex { get; private set; }
	public int Percent { get; private set; }

	public DBGacha(int index, GachaType type, int group, int valueindex, int percent)
	{
		Index = index;
		Type = type;
		Group = group;
		ValueIndex = valueindex;
		Percent = percent;
	}
}
