/*
 * Wraps a player skill index, set once in the constructor and read-only afterwards.
 */
using System;


public class DBPlayerSkill : IDB
{
	public int Index { get; private set; }

	public DBPlayerSkill(int index)
	{
		Index = index;
	}
}
