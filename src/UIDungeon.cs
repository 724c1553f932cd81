/*
 * Drives the dungeon screen. Initialize finds the scroll view and name label under "Dungeon
 * Group", and ScrollSetting refills the list from the player's dungeon entries. Update redraws the
 * entry counter every frame while dungeon contents are shown: the maximum comes from an
 * Increase_DungeonCount skill in the player's attributes, and the current count and timer come
 * from the gap between LastDungeonTime and GameTime. Initialize must run first, because Update and
 * ScrollSetting return early until IsInitialize is set.
 */
using UnityEngine;
using System;

public class UIDungeon : UIBase
{
    GUITestScrollView m_ScrollView;
    UILabel m_NameLabel;
    public BoxDropComponent BoxDrop;

    public UIDungeon()
    {

    }

    public override bool Initialize()
    {
        // Children are matched by exact name and any other child is ignored; if a named child is
        // absent, its field stays null.
        GameObject root = GameObject.Find("Dungeon Group");
        Transform[] transforms = root.GetComponentsInChildren<Transform>();

        foreach (Transform trans in transforms)
        {
            switch (trans.name)
            {
                case "Scroll View":
                    m_ScrollView = trans.GetComponent<GUITestScrollView>();
                    break;
                case "Name Label":
                    m_NameLabel = trans.GetComponent<UILabel>();
                    break;
            }
        }

        IsInitialize = true;

        return IsInitialize;
    }

    public override void OnLanguage(object sender, EventArgs e)
    {
        ScrollSetting();
    }

    public void Update()
    {
        if (!IsInitialize)
        {
            return;
        }

        if (UnitySingleTon<UIMgr>.Instance.ContentsState != ContentsState.Dungeon)
        {
            return;
        }

        // Scans the attributes for the first skill of type Increase_DungeonCount and computes
        // value = Value + UpgradeValue × Level, e.g. 1 + 0.5 × 2 = 2. Without such a skill, value
        // stays 0.
        float value = 0f;

        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Attribute.Count; i++)
        {
            AttributeCellData data = SingleTon<PlayerMgr>.Instance.Attribute[i] as AttributeCellData;
            DBSkill skill = data.DB;

            if (skill == null)
            {
                continue;
            }

            if (skill.Type == SkillType.Increase_DungeonCount)
            {
                value = skill.Value + (skill.UpgradeValue * (float)data.Level);
                break;
            }
        }

        // A base count of one plus the truncated skill bonus: a value of 2.7 gives an offset of 3.
        int offset = (int)value + 1;

        // Once LastDungeonTime has passed, the label shows the full count and a zero timer.
        if (SingleTon<PlayerMgr>.Instance.LastDungeonTime < SingleTon<PlayerMgr>.Instance.GameTime)
        {
            m_NameLabel.text = "[FFBE66FF]" + SingleTon<DBMgr>.Instance.GetText(1000000174) + " : " + "[BDE9FFFF]" + offset + "/" + offset + " " + "[BDBDBDFF]" + "(00:00)";
        }
        else
        {
            TimeSpan span = SingleTon<PlayerMgr>.Instance.LastDungeonTime - SingleTon<PlayerMgr>.Instance.GameTime;

            int add = 0;

            // Each started 600-second band of remaining time takes one off the count, so 700
            // seconds left gives add 2. At 3600 seconds or more no branch matches and add stays 0.
            if (span.TotalSeconds < 600)
            {
                add = 1;
            }
            else if (span.TotalSeconds < 1200)
            {
                add = 2;
            }
            else if (span.TotalSeconds < 1800)
            {
                add = 3;
            }
            else if (span.TotalSeconds < 2400)
            {
                add = 4;
            }
            else if (span.TotalSeconds < 3000)
            {
                add = 5;
            }
            else if (span.TotalSeconds < 3600)
            {
                add = 6;
            }

            // Only the minutes component modulo 10 is shown. With 700 seconds left (11 min 40 s),
            // the timer reads 01:40 and the count reads offset − 2 over offset.
            int min = span.Minutes % 10;
            int sec = span.Seconds;

            string minStr = (min < 10) ? '0' + min.ToString() : min.ToString();
            string secStr = (sec < 10) ? '0' + sec.ToString() : sec.ToString();

            m_NameLabel.text = "[FFBE66FF]" + SingleTon<DBMgr>.Instance.GetText(1000000174) + " : " + "[BDE9FFFF]" + (offset - add) + "/" + offset + " " + "[BDBDBDFF]" + "(" + minStr + ":" + secStr + ")";
        }
    }

    public void SetActive(bool isActive)
    {
        // Rebuilds the list whatever the value of isActive.
        ScrollSetting();
    }

    public void ScrollSetting()
    {
        if (!IsInitialize)
        {
            return;
        }

        // Clears the view and re-adds each DungeonCellData entry in the player's list; entries of
        // other types are skipped.
        m_ScrollView.RemoveAll();

        foreach (IReuseCellData data in SingleTon<PlayerMgr>.Instance.Dungeon)
        {
            DungeonCellData cell = data as DungeonCellData;

            if (cell == null)
            {
                continue;
            }

            m_ScrollView.Add(cell);
        }
    }

    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Get Sprite":
                break;
        }
    }
}
