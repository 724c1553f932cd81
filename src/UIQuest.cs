/*
 * Runs the quest screen: a scroll list of PlayerMgr.Quest cells plus an auto-quest offer that can
 * be bought with gold or carat. PlayerMgr.AutoQuestIndex is the shared cursor. AutoQuestSetting
 * points it at the first quest not yet automated, SetAutoQuest charges for that quest, marks it
 * Auto and advances the cursor, and SetAutoQuestCover greys out a price the player cannot pay.
 * Update runs every frame after Initialize: it counts down each active quest's EndTimeTick, pays
 * CalcGetGold when it passes, restarts automated quests and pushes progress to the scroll view
 * cells.
 */
using System;
using UnityEngine;

public class UIQuest : UIBase
{
    public UIReuseScrollView ReuseScrollView;
    public GUITestScrollView QuestScrollView;
    public UITexture AutoQuestTexture;
    public UILabel AutoQuestTitleLabel;
    public UISprite AutoQuestGoldSprite;
    public UISprite AutoQuestGoldCoverSprite;
    public UISprite AutoQuestCaratSprite;
    public UISprite AutoQuestCaratCoverSprite;
    public UILabel AutoQuestGoldLabel;
    public UILabel AutoQuestCaratLabel;
    public UILabel m_AutoQuestAccessLabel;
    public UILabel m_AutoQuestLabel;

    /// <summary>
    /// Binds widgets by the exact child names under "Quest Group". A renamed child leaves its field
    /// unassigned, and AutoQuestSetting or ScrollSetting then fails when writing to it. Both price
    /// sprites share OnClickSprite, which tells them apart by the same names.
    /// </summary>
    public override bool Initialize()
    {
        foreach (Transform item in GameObject.Find("Quest Group").GetComponentsInChildren<Transform>())
        {
            switch (item.name)
            {
            case "Auto Quest Sprite":
                this.AutoQuestTexture = item.GetComponent<UITexture>();
                break;
            case "Auto Quest Title Label":
                this.AutoQuestTitleLabel = item.GetComponent<UILabel>();
                break;
            case "Auto Quest Gold Sprite":
                this.AutoQuestGoldSprite = item.GetComponent<UISprite>();
                UIEventListener.Get(AutoQuestGoldSprite.gameObject).onClick = OnClickSprite;
                break;
            case "Auto Quest Gold Cover Sprite":
                this.AutoQuestGoldCoverSprite = item.GetComponent<UISprite>();
                break;
            case "Auto Quest Carat Sprite":
                this.AutoQuestCaratSprite = item.GetComponent<UISprite>();
                UIEventListener.Get(AutoQuestCaratSprite.gameObject).onClick = OnClickSprite;
                break;
            case "Auto Quest Carat Cover Sprite":
                this.AutoQuestCaratCoverSprite = item.GetComponent<UISprite>();
                break;
            case "Auto Quest Gold Label":
                this.AutoQuestGoldLabel = item.GetComponent<UILabel>();
                break;
            case "Auto Quest Carat Label":
                this.AutoQuestCaratLabel = item.GetComponent<UILabel>();
                break;
            case "Auto Quest Access Label":
                this.m_AutoQuestAccessLabel = item.GetComponent<UILabel>();
                break;
            case "Auto Quest Label":
                this.m_AutoQuestLabel = item.GetComponent<UILabel>();
                break;
            }
        }
        QuestScrollView = GameObject.Find("Quest Scroll View").GetComponent<GUITestScrollView>();
        QuestScrollView.ReuseCellData = SingleTon<PlayerMgr>.Instance.Quest;

        ReuseScrollView = QuestScrollView.GetComponent<UIReuseScrollView>();

        AutoQuestSetting();
        ScrollSetting();

        // IsInitialize gates Update. It is set only after both setup calls, so the per-frame
        // countdown never runs before the widgets are bound.
        IsInitialize = true;
        return IsInitialize;
    }
    /// <summary>
    /// A language change re-reads every localized string and rebuilds both the offer and the list;
    /// Reset does the same work.
    /// </summary>
    public override void OnLanguage(object sender, EventArgs e)
    {
        AutoQuestSetting();
        ScrollSetting();
    }
    public void Reset()
    {
        AutoQuestSetting();
        ScrollSetting();
    }
    void ScrollSetting()
    {
        this.m_AutoQuestAccessLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.Access);
        this.m_AutoQuestLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.AutoQuest);

        // Rebuilds the list from scratch. Entries that are not QuestCellData are skipped, so the
        // view can hold fewer cells than PlayerMgr.Quest has items.
        QuestScrollView.RemoveAll();
        foreach (IReuseCellData item in SingleTon<PlayerMgr>.Instance.Quest)
        {
            QuestCellData cell = item as QuestCellData;
            if (cell == null)
                continue;
            QuestScrollView.Add(cell);
        }
    }
    /// <summary>
    /// Chooses which quest the auto-quest panel offers and stores its index in
    /// PlayerMgr.AutoQuestIndex. Covers are refreshed first for the current cursor and again after
    /// the cursor moves.
    /// </summary>
    void AutoQuestSetting()
    {
        UnitySingleTon<UIMgr>.Instance.Quest.SetAutoQuestCover(GoodsType.Gold);
        UnitySingleTon<UIMgr>.Instance.Quest.SetAutoQuestCover(GoodsType.Carat);

        // A cursor one past Count is the finished state SetAutoQuest can leave when no next
        // DBQuest exists. With 10 quests the cursor is 11; if quest 10 is already Auto, the panel
        // shows that quest with MAX prices and the cursor is left alone.
        if (SingleTon<PlayerMgr>.Instance.AutoQuestIndex != 0 && SingleTon<PlayerMgr>.Instance.AutoQuestIndex - 1 == SingleTon<PlayerMgr>.Instance.Quest.Count)
        {            

            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Quest.Count; i++)
            {
                QuestCellData cell = SingleTon<PlayerMgr>.Instance.Quest[i] as QuestCellData;
                if (cell.DB.Index == SingleTon<PlayerMgr>.Instance.AutoQuestIndex - 1 && cell.Auto == 1)
                {
                    AutoQuestTitleLabel.text = cell.DB.Name;
                    AutoQuestTexture.selectTextureNum = cell.DB.Icon;
                    AutoQuestGoldLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.MAX);
                    AutoQuestCaratLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.MAX);

                    return;
                }
            }
        }

        // Otherwise the first quest in list order that is not yet automated becomes the offer. If
        // every quest is Auto and the finished test above failed, the labels and cursor keep their
        // earlier values.
        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Quest.Count; i++)
        {
            QuestCellData cell = SingleTon<PlayerMgr>.Instance.Quest[i] as QuestCellData;
            if (cell == null)
                continue;
            if (cell.Auto == 1)
                continue;

            AutoQuestTitleLabel.text = cell.DB.Name;
            AutoQuestTexture.selectTextureNum = cell.DB.Icon;
            AutoQuestGoldLabel.text = Util.ParseString(cell.DB.AutoGold);
            AutoQuestCaratLabel.text = cell.DB.AutoCash.ToString();
            SingleTon<PlayerMgr>.Instance.AutoQuestIndex = cell.DB.Index;
            // The covers again, for the offer just chosen.
            UnitySingleTon<UIMgr>.Instance.Quest.SetAutoQuestCover(GoodsType.Gold);
            UnitySingleTon<UIMgr>.Instance.Quest.SetAutoQuestCover(GoodsType.Carat);

            break;
        }
    }
    /// <summary>
    /// Buys automation for the quest at the cursor with the chosen currency. A quest already Auto
    /// only shows the Auto_Already popup, and nothing is charged.
    /// </summary>
    void SetAutoQuest(GoodsType type)
    {
        DBQuest set = SingleTon<DBMgr>.Instance.Get<DBQuest>(SingleTon<PlayerMgr>.Instance.AutoQuestIndex);

        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Quest.Count; i++)
        {
            QuestCellData cell = SingleTon<PlayerMgr>.Instance.Quest[i] as QuestCellData;
            if (cell == null)
                continue;
            if (cell.DB.Index == SingleTon<PlayerMgr>.Instance.AutoQuestIndex)
            {
                if (cell.Auto == 1)
                {
                    UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText((int)TextDB.Auto_Already));
                    return;
                }
            }
        }

        // check stays false for any type other than Gold or Carat, and also when the spend call
        // reports failure. In those cases nothing below runs and no cell changes.
        bool check = false;
        if (type == GoodsType.Gold)
        {
            check = SingleTon<PlayerMgr>.Instance.SetGold(type, SpendType.Minus, set.AutoGold);
        }
        else if (type == GoodsType.Carat)
        {
            check = SingleTon<PlayerMgr>.Instance.SetGoods(type, SpendType.Minus, set.AutoCash);
        }

        if (check)
        {
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Quest.Count; i++)
            {
                QuestCellData cell = SingleTon<PlayerMgr>.Instance.Quest[i] as QuestCellData;
                if (cell == null)
                    continue;

                if (cell.DB.Index == SingleTon<PlayerMgr>.Instance.AutoQuestIndex)
                {
                    cell.Auto = 1;

                    // Tells the matching cell to refresh its touch state now that it is automated;
                    // only the first matching cell is updated.
                    QuestCell.UpdateStruct work = new QuestCell.UpdateStruct();
                    work.DBIndex = cell.DB.Index;
                    QuestScrollView.UpdateCellProgress("UpdateActiveTouch", work);
                    break;
                }
            }
            // Moves the offer to the next DBQuest by index. Without one, the bought quest stays on
            // show with MAX prices, yet the cursor still advances past it. That one-past state is
            // what AutoQuestSetting and SetAutoQuestCover test for.
            DBQuest next = SingleTon<DBMgr>.Instance.Get<DBQuest>(SingleTon<PlayerMgr>.Instance.AutoQuestIndex + 1);
            if (next != null)
            {
                AutoQuestTitleLabel.text = next.Name;
                AutoQuestTexture.selectTextureNum = next.Icon;
                AutoQuestGoldLabel.text = Util.ParseString(next.AutoGold);
                AutoQuestCaratLabel.text = next.AutoCash.ToString();
                SingleTon<PlayerMgr>.Instance.AutoQuestIndex += 1;
            }
            else
            {
                AutoQuestTitleLabel.text = set.Name;
                AutoQuestTexture.selectTextureNum = set.Icon;
                AutoQuestGoldLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.MAX);
                AutoQuestCaratLabel.text = SingleTon<DBMgr>.Instance.GetText((int)TextDB.MAX);
                SingleTon<PlayerMgr>.Instance.AutoQuestIndex += 1;
            }
            // Only the paid currency's cover is recomputed here; the other cover keeps its state
            // until the next AutoQuestSetting.
            SetAutoQuestCover(type);
        }
    }

    /// <summary>
    /// Shows a currency's cover sprite when the player cannot afford the offer at the cursor,
    /// comparing AutoGold with Gold or AutoCash with Carat. Other goods types change nothing.
    /// </summary>
    public void SetAutoQuestCover(GoodsType type)
    {
        DBQuest auto = SingleTon<DBMgr>.Instance.Get<DBQuest>(SingleTon<PlayerMgr>.Instance.AutoQuestIndex);

        // When the cursor is past the last DBQuest and the quest just before it is automated, both
        // covers go on because nothing is left to buy. A cursor of 0 with no DBQuest simply
        // returns.
        if (auto == null && SingleTon<PlayerMgr>.Instance.AutoQuestIndex != 0)
        {            
            for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Quest.Count; i++)
            {
                QuestCellData cell = SingleTon<PlayerMgr>.Instance.Quest[i] as QuestCellData;
                if (cell == null)
                    continue;

                if (cell.DB.Index == SingleTon<PlayerMgr>.Instance.AutoQuestIndex - 1 && cell.Auto == 1)
                {
                    AutoQuestGoldCoverSprite.gameObject.SetActive(true);
                    AutoQuestCaratCoverSprite.gameObject.SetActive(true);
                    return;
                }
            }
        }

        if (auto == null)
            return;

        switch (type)
        {
        case GoodsType.Gold:
            // Example: AutoGold 500 with 300 gold shows the cover, while 500 with exactly 500 gold
            // hides it, since the test is strictly greater.
            if (auto.AutoGold > SingleTon<PlayerMgr>.Instance.Gold)
                AutoQuestGoldCoverSprite.gameObject.SetActive(true);
            else
                AutoQuestGoldCoverSprite.gameObject.SetActive(false);
            break;
        case GoodsType.Carat:
            if (auto.AutoCash > SingleTon<PlayerMgr>.Instance.Carat)
                AutoQuestCaratCoverSprite.gameObject.SetActive(true);
            else
                AutoQuestCaratCoverSprite.gameObject.SetActive(false);
            break;
        }
    }
    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
        case "Auto Quest Gold Sprite":
            SetAutoQuest(GoodsType.Gold);
            break;
        case "Auto Quest Carat Sprite":
            SetAutoQuest(GoodsType.Carat);
            break;
        }
    }

    public void UpdateCellRefresh()
    {
        QuestScrollView.UpdateCellProgress("Refresh");
    }

    /// <summary>
    /// Per-frame timer for every quest cell, running only after Initialize. Cells that are not
    /// QuestCellData or have Use 0 are skipped.
    /// </summary>
    public void Update()
    {
        if (IsInitialize == false)
            return;

        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Quest.Count; i++)
        {
            QuestCellData cell = SingleTon<PlayerMgr>.Instance.Quest[i] as QuestCellData;
            if (cell == null)
                continue;
            if (cell.Use == 0)
                continue;

            // A manual quest is idle while it has neither an end time nor a click. An automated
            // quest with no end time starts a new run of CalcEndTime seconds from GameTime.
            if (cell.Auto == 0)
            {
                if (cell.EndTimeTick == 0 && cell.Click == 0)
                    continue;
            }
            else
            {
                if (cell.EndTimeTick == 0)
                    cell.EndTimeTick = SingleTon<PlayerMgr>.Instance.GameTime.AddSeconds(cell.CalcEndTime).Ticks;
            }

            // A manual quest that has Click set but no EndTimeTick yet is skipped here.
            if (cell.EndTimeTick == 0)
                continue;

            long endtime = cell.EndTimeTick - SingleTon<PlayerMgr>.Instance.GameTime.Ticks;
            // Remaining ticks become a fraction of the full run. There are 10,000,000 ticks per
            // second, so endtime/1000 over CalcEndTime*10000 equals endtime over the run length in
            // ticks. Example: CalcEndTime 60 with 30 s left is 300,000,000 ticks, and 300,000 /
            // 600,000 = 0.5.
            float progress = (float)endtime / 1000f;
            float maxprogress = (float)cell.CalcEndTime * 10000f;
            float setprog = (float)progress / maxprogress;
            // Whole seconds left, using the same 10,000,000 ticks per second.
            long seconds = endtime / 10000000;
            string setendtime = Util.ParseSecond(seconds);
            bool mailvalue = false;

            // When the run has finished, it pays CalcGetGold once, clears EndTimeTick and Click,
            // and shows a full bar with the full duration. Value is true only for manual quests;
            // an automated quest has EndTimeTick 0 on the next frame and so restarts at once.
            if (SingleTon<PlayerMgr>.Instance.GameTime.Ticks > cell.EndTimeTick)
            {
                cell.EndTimeTick = 0;
                SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Plus, cell.CalcGetGold);
                cell.Click = 0;
                setprog = 1;
                setendtime = Util.ParseSecond(cell.CalcEndTime);
                if (cell.Auto == 1)
                    mailvalue = false;
                else
                    mailvalue = true;
            }

            QuestCell.UpdateStruct work = new QuestCell.UpdateStruct();
            work.DBIndex = cell.DB.Index;
            work.Progress = setprog;
            work.Time = setendtime;
            work.Value = mailvalue;
            QuestScrollView.UpdateCellProgress("UpdateCell", work);
        }
    }
}
