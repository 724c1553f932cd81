/*
 * Holds an index fixed at construction; Name stays null until assigned.
 */
using System;

public class DBEtc : IDB
{
	public int Index { get; private set; }
	public string Name { get; set; }

	public DBEtc(int index)
	{
		Index = index;
	}
}
