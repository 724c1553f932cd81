/*
 * Pairs an effect index with a name, both fixed at construction.
 */
using System;
using UnityEngine;

public class DBEffect : IDB
{
	public int Index { get; private set; }
	public string Name { get; private set; }

	public DBEffect(int index, string name)
	{
		Index = index;
		Name = name;
	}
}
