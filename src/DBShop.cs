/*
 * Wraps a shop row index, set once in the constructor and read-only afterwards.
 */
using System;
using UnityEngine;

public class DBShop : IDB
{
	public int Index { get; private set; }

	public DBShop(int index)
	{
		Index = index;
	}
}
