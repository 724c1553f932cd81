/*
 * Stores one quest row: BigInteger gold amounts for get, add, open, upgrade and auto, plus integer
 * AutoCash, Time and Icon values.
 */
using System;
using UnityEngine;

public class DBQuest : IDB
{
	public int Index { get; private set; }
	public string Name { get; set; }
	public BigInteger GetGold { get; private set; }
	public BigInteger AddGold { get; private set; }
	public BigInteger OpenGold { get; private set; }
	public BigInteger UpgradeGold { get; private set; }
	public BigInteger AutoGold { get; private set; }
	public int AutoCash { get; private set; }
	public int Time { get; private set; }
	public int Icon { get; private set; }

	/// <summary>
	/// Values arrive already parsed and are stored without checks, so any range limits rest with
	/// the caller.
	/// </summary>
	public DBQuest(int index, string name, BigInteger getgold, BigInteger addgold, BigInteger opengold, BigInteger upgradegold, BigInteger autogold, int autocash, int time, int icon)
	{
		Index = index;
		Name = name;
		GetGold = getgold;
		AddGold = addgold;
		OpenGold = opengold;
		UpgradeGold = upgradegold;
		AutoGold = autogold;
		AutoCash = autocash;
		Time = time;
		Icon = icon;
	}
}
