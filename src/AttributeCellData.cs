/*
 * Holds one skill row, made of its DB record and current level, and derives the price of the next
 * upgrade from them.
 */
using UnityEngine;

public class AttributeCellData : IReuseCellData
{
    public int m_Index;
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

    public DBSkill DB;
    public int Level;
    public int UpgradePrice
    {
        get
        {
            int price = 0;
            // For the five listed types, carat prices rise by 10 per level, e.g. a default of 50
            // at Level 3 costs 80; other carat skills cost the flat default.
            if (DB.Goods == GoodsType.Carat)
            {
                if (DB.Type == SkillType.Increase_QuestGold ||
                   DB.Type == SkillType.Decrease_QuestOpenGold ||
                   DB.Type == SkillType.Decrease_QuestTime ||
                   DB.Type == SkillType.Decrease_QuestUpgradeGold ||
                   DB.Type == SkillType.Decrease_SoldierLevelup)
                {
                    price = DB.DefaultUpgradePrice + (Level * 10);
                }
                else
                {
                    price = DB.DefaultUpgradePrice;
                }
            }
            else if (Level == 0)
            {
                price = DB.DefaultUpgradePrice;
            }
            else
            {
                // Non-carat prices grow with a triangular sum: the default plus the default times
                // 1+2+...+Level, e.g. a default of 100 at Level 3 costs 100+100+200+300 = 700.
                int addprice = 0;
                for (int i = 0; i < Level; i++)
                {
                    addprice += DB.DefaultUpgradePrice * (i + 1);
                }

                price = DB.DefaultUpgradePrice + addprice;
            }

            return price;
        }
    }

    public AttributeCellData()
    {
        
    }

    public AttributeCellData(DBSkill db, int level)
    {
        DB = db;
        Level = level;
    }
}
