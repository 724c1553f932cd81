/*
 * Wraps a soldier skill index, fixed in the constructor and read-only afterwards.
 */
using System;


public class DBSoldierSkill : IDB
{
	public int Index { get; private set; }

	public DBSoldierSkill(int index)
	{
		Index = index;
	}
}
