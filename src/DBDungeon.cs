/*
 * Stores one dungeon row: type, grade, level, an integer Soldier list, and a reward type with
 * minimum and maximum values, all fixed by the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DBDungeon : IDB
{
	public int Index { get; private set; }
	public DungeonType Type { get; private set; }
	public int Grade { get; private set; }
	public List<int> Soldier { get; private set; }
	public int Level { get; private set; }
	public DungeonRewardType D_RewardType { get; private set; }
	public int RewardMinValue { get; private set; }
	public int RewardMaxValue { get; private set; }

	public DBDungeon(int index, DungeonType type, int grade, List<int> soldier, int level, DungeonRewardType dr_type, int rewardmin, int rewardmax)
	{
		Index = index;
		Type = type;
		Grade = grade;
		// The caller's list reference is kept rather than copied, so later changes to that list
		// show through Soldier.
		Soldier = soldier;
		Level = level;
		D_RewardType = dr_type;
		RewardMinValue = rewardmin;
		RewardMaxValue = rewardmax;
	}
}
