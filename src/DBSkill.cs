/*
 * Stores one skill row: an Include value, a type, a Value and UpgradeValue pair, a Goods type, a
 * default upgrade price, a maximum level and an icon. Name is not a constructor argument and stays
 * null until set.
 */
using System;


public class DBSkill : IDB
{
	public int Index { get; private set; }
	public string Name { get; set; }
	public SkillInclude Include { get; private set; }
	public SkillType Type { get; private set; }
	public float Value { get; private set; }
	public float UpgradeValue { get; private set; }
	public GoodsType Goods { get; private set; }
	public int DefaultUpgradePrice { get; private set; }
	public int MaxLevel { get; private set; }
	public int Icon { get; private set; }

	public DBSkill(int index, SkillInclude include, SkillType type, float value, float upgradevalue, GoodsType goods, int defaultupgradeprice, int maxlevel, int icon)
	{
		Index = index;
		Include = include;
		Type = type;
		Value = value;
		UpgradeValue = upgradevalue;
		Goods = goods;
		DefaultUpgradePrice = defaultupgradeprice;
		MaxLevel = maxlevel;
		Icon = icon;
	}
}
