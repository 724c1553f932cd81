/*
 * Holds one owned item's level and count next to its DBItem record and derives its prices, the
 * material count needed to level it and its enchant percentages from Rank and Level. The quest
 * bonus sums in QuestCellData read Level and skip items whose Explan is true.
 */
using System;

public class ItemCellData : IReuseCellData
{
    public int m_Index = 0;
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }
    public DBItem DB;
    public int Level;
    public int Count;
    public bool Explan = false;

    public ItemCellData() { }
    public ItemCellData( DBItem db)
    {
        DB = db;
        Level = 1;
        Count = 0;
    }

    public int CellPrice   //item 한셀에 가격
    {
        get 
        {
            int rank = DB.Rank * DB.Rank;
            int u = 250;
            int level = Level * Level;
            // The first term is zero at Level 1 because Level squared minus Level is zero. For
            // example, Rank 2, Level 3 and Count 1 give 4*250*(9-3) = 6000, plus 1*2*300 = 600,
            // for a total of 6600.
            int price = (rank * u) * (level - Level) + Count * DB.Rank * 300;
            return price;
        }
    }

    public int HonorLevelUpPrice
    {
        get 
        {
            int rank = DB.Rank * DB.Rank;
            int u = 250;
            int level = Level * Level;
            // The added 2 keeps the price above zero at Level 1. For example, Rank 2 and Level 1
            // give 4*250*2 = 2000.
            int price = rank * u * (level - Level + 2);
            return price;
        }
    }


    public int NeedLevelUpItemCount
    {
        get 
        {
            // The count equals Level, capped at 10 from Level 10 upward.
            int count = Level;
            if (count > 10)
            {
                count = 10;
            }
            return count;
        }
    }

    public int CaratLevelUpPrice
    {
        get { return 10; }
    }

    public float EnchantCaratPercent
    {
        get { return 100 - Level * 2.5f; }
    }

    public float EnchantHonorPercent
    {
        get { return 100 - Level * 3; }
    }
}
