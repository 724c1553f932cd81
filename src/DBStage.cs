/*
 * Holds a stage's enemy count and Boss value, fixed at construction along with its index.
 */
using System;

public class DBStage : IDB
{
	public int Index { get; private set; }
	public int EnemyCount { get; private set; }
	public int Boss { get; private set; }

	public DBStage(int index, int enemycount, int boss)
	{
		Index = index;
		EnemyCount = enemycount;
		Boss = boss;
	}
}
