/*
 * Stores one soldier row with combat stats, a skill list, sizes and a model name. Three prices are
 * derived from Rank through fixed lookup tables rather than from row data, and only Name can be
 * changed after construction.
 */
using System;
using System.Collections.Generic;

public class DBSoldier : IDB
{
	public int Index { get; private set; }
	public string Name { get; set; }
	public int Rank { get; private set; }
	public int Attribute { get; private set; }
	public SoldierType Type { get; private set; }
	public int Attack { get; private set; }
	public int Hp { get; private set; }
	public float AttackSpeed { get; private set; }
	public float MoveSpeed { get; private set; }
	public SoldierType AttackType { get; private set; }
	public int AttackRange { get; private set; }
	public float Critical { get; private set; }
	public int RevivalTime { get; private set; }
	public List<int> Skill { get; private set; }
	public int SkillHitCnt { get; private set; }
	public int ObjectSize { get; private set; }
	public int ShadowSize { get; private set; }
	public string ModelName { get; private set; }
	public int Icon { get; private set; }

	/// <summary>
	/// Ranks 1 to 6 map to a fixed honor price; any other rank, including 0, yields 0.
	/// </summary>
	public int BuyHonorPrice
	{
		get
		{
			switch (Rank)
			{
				case 1: return 80;
				case 2: return 300;
				case 3: return 700;
				case 4: return 4000;
				case 5: return 15000;
				case 6: return 50000;
				default: return 0;
			}
		}
	}
	/// <summary>
	/// Only ranks 4 to 6 have a carat price: Rank 2, for example, returns 0 here but 300 from
	/// BuyHonorPrice.
	/// </summary>
	public int BuyCaratPrice
	{
		get
		{
			switch (Rank)
			{
				case 4: return 2500;
				case 5: return 5700;
				case 6: return 12000;
				default: return 0;
			}
		}
	}

	/// <summary>
	/// Base upgrade cost rises from 500 at rank 1 to 800 at rank 6; any other rank yields 0.
	/// </summary>
	public int DefaultUpgradePrice
	{
		get
		{
			switch (Rank)
			{
				case 1: return 500;
				case 2: return 550;
				case 3: return 605;
				case 4: return 700;
				case 5: return 732;
				case 6: return 800;
				default: return 0;
			}
		}
	}

	public DBSoldier(int index, string name, int rank, SoldierType type, int attack, int hp, float attackspeed, float movespeed, SoldierType attacktype, int attackrange, float critical, int revivaltime, List<int> skill, int skillhitcnt, int objectsize, int shadowsize, string modelname, int icon)
	{
		Index = index;
		Name = name;
		Rank = rank;
		Type = type;
		Attack = attack;
		Hp = hp;
		AttackSpeed = attackspeed;
		MoveSpeed = movespeed;
		AttackType = attacktype;
		AttackRange = attackrange;
		Critical = critical;
		RevivalTime = revivaltime;
		// The list reference is stored as given, so changes to the caller's list appear in Skill.
		Skill = skill;
		SkillHitCnt = skillhitcnt;
		ObjectSize = objectsize;
		ShadowSize = shadowsize;
		ModelName = modelname;
		Icon = icon;
	}
}
