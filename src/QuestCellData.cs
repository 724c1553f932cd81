/*
 * Holds one quest's saved state against its DBQuest record and computes its duration, open price,
 * per-level upgrade price and reward on every read. Each Calc property sums Value plus
 * UpgradeValue times Level over the player's attributes and items of one SkillType, skipping items
 * whose Explan is true. It then applies that sum as a percentage to a DB value. Because PlayerMgr
 * is read each time, results change as soon as attributes, items or gold bonuses change.
 */
using System;
using UnityEngine;

public class QuestCellData : IReuseCellData
{
    int m_Index;
    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public DBQuest DB;

    //퀘스트 종료시간을 0이면 퀘스트가 실행되지 않은 상태
    //아니면 실행이 되어있다는 상태
    public long EndTimeTick;

    //1이면 퀘스트를 오픈했다는 상태, 0이면 아직 오픈되지 않은 상태
    public byte Use;

    //1이면 사용자가 직접 클릭해서 한번 돌렸다는 상태
    //0이면 사용자가 아직 클릭하지 않은 상태
    public byte Click;

    //1이면 항상 퀘스트가 Repeat상태이다 (오토플레이) 0이면 수동이다.
    public byte Auto;

    //레벨업 시키위한 업그레이드 변수
    public int UpgradeLevel;


    /// <summary>
    /// Items are looked up through their DBItem.SkillIndex, and an item whose skill is missing
    /// contributes nothing.
    /// </summary>
    public int CalcEndTime
    {
        get 
        {
            //퀘스트 시간에 대한 능력
            var attrlist = SingleTon<PlayerMgr>.Instance.Attribute;
            float value = 0;
            for (int i = 0; i < attrlist.Count; i++)
            {
                AttributeCellData data = attrlist[i] as AttributeCellData;
                if (data == null)
                    continue;

                if(data.DB.Type != SkillType.Decrease_QuestTime)
                {
                    continue;
                }

                value += data.DB.Value + (data.DB.UpgradeValue * data.Level);
            }

            //유물에 대한 능력
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Item.Count; i++)
            {
                ItemCellData data = SingleTon<PlayerMgr>.Instance.Item[i] as ItemCellData;
                if (data == null)
                    continue;

                if (data.Explan == true)
                    continue;

                DBSkill item_skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(data.DB.SkillIndex);
                if (item_skill == null)
                    continue;

                if (item_skill.Type != SkillType.Decrease_QuestTime)
                    continue;
                value += item_skill.Value + (data.Level * item_skill.UpgradeValue);
            }


            // The bonus divides the base time. For example, DB.Time 60 with a bonus of 50 gives
            // 60/1.5 = 40 seconds, and a bonus of 0 leaves the time unchanged.
            float calcvalue = DB.Time / (1 + value / 100);

            int second = 0;

            // The result is truncated to whole seconds and never goes below 1, so a started quest
            // always has a duration.
            if (calcvalue < 1)
                second = 1;
            else
                second = (int)calcvalue;
			
            return second;
            
        }
    }


    public BigInteger CalcUpgradeGold//BigInteger
    {
        get
        {
            var attrlist = SingleTon<PlayerMgr>.Instance.Attribute;
            float value = 0;
            for (int i = 0; i < attrlist.Count; i++)
            {
                AttributeCellData data = attrlist[i] as AttributeCellData;
                if (data == null)
                    continue;

                if (data.DB.Type != SkillType.Decrease_QuestUpgradeGold)
                {  
                    continue;
                }
                value += data.DB.Value + (data.DB.UpgradeValue * data.Level);
            }

            //유물에 대한 능력
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Item.Count; i++)
            {
                ItemCellData data = SingleTon<PlayerMgr>.Instance.Item[i] as ItemCellData;
                if (data == null)
                    continue;

                if (data.Explan == true)
                    continue;

                DBSkill item_skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(data.DB.SkillIndex);
                if (item_skill == null)
                    continue;

                if (item_skill.Type != SkillType.Decrease_QuestUpgradeGold)
                    continue;
                value += item_skill.Value + (data.Level * item_skill.UpgradeValue);
            }

			// The bonus becomes an integer in hundredths by truncation, with any fraction dropped
			// after scaling by 100. For example, a bonus of 25 gives 125, so an UpgradeGold of
			// 1000 becomes 1000*100/125 = 800.
			float calculateDecreaseValue = 1 + value / 100;
			calculateDecreaseValue *= 100;

			int final = (int)calculateDecreaseValue;

            BigInteger upgradeprice = DB.UpgradeGold * 100 / final;

			// The floor of 1 keeps a quest's price from reaching zero even when the division
			// truncates down.
			if (upgradeprice == 0)
				return 1;

			return upgradeprice;
          

        }
    }

	/// <summary>
	/// Follows the same steps as CalcUpgradeGold but reads Decrease_QuestOpenGold bonuses and
	/// DB.OpenGold.
	/// </summary>
	public BigInteger CalcOpenGold
	{
		get
		{
			var attrlist = SingleTon<PlayerMgr>.Instance.Attribute;
			float value = 0;
			for (int i = 0; i < attrlist.Count; i++)
			{
				AttributeCellData data = attrlist[i] as AttributeCellData;
				if (data == null)
					continue;

				if (data.DB.Type != SkillType.Decrease_QuestOpenGold)
				{
					continue;
				}
				value += data.DB.Value + (data.DB.UpgradeValue * data.Level);
			}

			//유물에 대한 능력
			for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Item.Count; i++)
			{
				ItemCellData data = SingleTon<PlayerMgr>.Instance.Item[i] as ItemCellData;
				if (data == null)
					continue;

				if (data.Explan == true)
					continue;

				DBSkill item_skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(data.DB.SkillIndex);
				if (item_skill == null)
					continue;

				if (item_skill.Type != SkillType.Decrease_QuestOpenGold)
					continue;
				value += item_skill.Value + (data.Level * item_skill.UpgradeValue);
			}

			float calculateDecreaseValue = 1 + value / 100;
			calculateDecreaseValue *= 100;

			int final = (int)calculateDecreaseValue;

			BigInteger upgradeprice = DB.OpenGold * 100 / final;

			if (upgradeprice == 0)
				return 1;

			return upgradeprice;
		}
	}
    /// <summary>
    /// Adds the PlayerMgr revival bonus to the attribute and item sum before scaling the reward.
    /// </summary>
    public BigInteger CalcGetGold
    {
        get 
        {
            var attrlist = SingleTon<PlayerMgr>.Instance.Attribute;
            float value = 0;
            for (int i = 0; i < attrlist.Count; i++)
            {
                AttributeCellData data = attrlist[i] as AttributeCellData;
                if (data == null)
                    continue;

                if(data.DB.Type != SkillType.Increase_QuestGold)
                {
                    continue;
                }

                value += data.DB.Value + (data.DB.UpgradeValue * data.Level);
            }

            //유물에 대한 능력
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Item.Count; i++)
            {
                ItemCellData data = SingleTon<PlayerMgr>.Instance.Item[i] as ItemCellData;
                if (data == null)
                    continue;

                if (data.Explan == true)
                    continue;
                
                DBSkill item_skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(data.DB.SkillIndex);
                if (item_skill == null)
                    continue;

                if (item_skill.Type != SkillType.Increase_QuestGold)
                    continue;
                value += item_skill.Value + (data.Level * item_skill.UpgradeValue);
            }

            // 연금술 - 부활 퀘스트 보상 %
			value += SingleTon<PlayerMgr>.Instance.RevivalBonusQuestGetPer;
           
            float calceadd = 1 + value / 100;
			calceadd *= 100;
            int final = (int)calceadd;
           
            // The base reward grows linearly with level. For example, GetGold 10, AddGold 2 and
            // UpgradeLevel 5 give 20; a bonus of 30 then gives 20*130/100 = 26, with integer
            // division dropping any remainder.
            BigInteger gold = DB.GetGold + DB.AddGold * UpgradeLevel;

            gold *= final;

            return gold / 100;
        }
    }

    
}
