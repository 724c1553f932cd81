/*
 * Holds one achievement row: its DB record plus the progress count and the completion and reward
 * flags that AchievementCell reads.
 */
using UnityEngine;

public class AchievementCellData : IReuseCellData
{
    int m_Index;
    public int Index
    {
        get
        {
            return m_Index;
        }
        set
        {
            m_Index = value;
        }
    }

    public DBAchievement DB;
    public int Condition;
    public bool Success;
    public bool Reward;

    public AchievementCellData()
    {

    }

    public AchievementCellData(DBAchievement db)
    {
        DB = db;
    }
}
