/*
 * Keeps the player profile in one singleton: currencies, counters, cooldown times and cell-data
 * lists for quests, soldiers, shop offers, achievements, boxes, items and attributes. Initialize
 * must run first, since it creates those lists and the GameTime clock; CreateDefaultData then
 * fills a new profile when no UserData file exists, or AllLoad rebuilds it from a FlatBuffers
 * array written by AllSaveBytes. SetGameTime advances GameTime and drives speed-boost expiry,
 * auto-quest gold and the daily reset. Shop, reward, upgrade and revival methods change currencies
 * through SetGold and SetGoods, which check balances, refresh labels and feed UpdateAchievement.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FlatBuffers;

/// <summary>
/// Reached both as PlayerMgr.Instance and as SingleTon&lt;PlayerMgr&gt;.Instance in the methods
/// below; both name the same inherited static member, so every call works on one shared profile
/// object.
/// </summary>
public sealed class PlayerMgr : SingleTon<PlayerMgr>
{
    #region Save

	/// <summary>
	/// Creates or truncates the file at the documents path and writes strData plus a line
	/// terminator; closing the writer flushes its buffer before the underlying stream is closed.
	/// Parse reads back only the first line, so strData that contains line breaks comes back cut at
	/// the first one.
	/// </summary>
	public void WriteData ( string filename, string strData ) {
		string path = Util.pathForDocumentsFile(filename);
		var outStream = new FileStream(path, FileMode.Create, FileAccess.Write);
		StreamWriter sw = new StreamWriter(outStream);
		sw.WriteLine(strData);
		sw.Close();
		outStream.Close();
	}

	/// <summary>
	/// Returns the first line of the file without its terminator, or null when the file does not
	/// exist; an empty file also yields null, because ReadLine returns null at the end of the
	/// stream.
	/// </summary>
	public string Parse ( string filename ) {
		string path = Util.pathForDocumentsFile(filename);

		if (File.Exists(path) == true)
		{
			var outStream = new FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader sr = new StreamReader(outStream);
			string readData = null;
			readData = sr.ReadLine();
			sr.Close();
			outStream.Close();
            return readData;
		}
        return null;
	}

    public int Story{ get; set; }

	/// <summary>
	/// Gold is a BigInteger, so it can exceed the int range used by Honor and Carat; AllSaveBytes
	/// stores it as a string through Util.ParseString and AllLoad turns it back with
	/// Util.ParseBigInteger.
	/// </summary>
	private BigInteger m_Gold;
    public BigInteger Gold {
        get {
            return m_Gold;
        }   
        set {
            m_Gold = value;
        } 
    }
    private int m_Honor;
    public int Honor { 
        get {
            return m_Honor;
        }   
        set {
            m_Honor = value;
        } 
    }
    private int m_Carat;
    public int Carat { 
        get {
            return m_Carat;
        }   
        set {
            m_Carat = value;
        } 
    }	
    private int m_RevivalCount;
    public int RevivalCount { 
        get {
            return m_RevivalCount;
        }   
        set {
            m_RevivalCount = value;
        } 
    }

    private int m_SoldierTeamLevel;
    public int SoldierTeamLevel { 
        get {
            return m_SoldierTeamLevel;
        }   
        set {
            m_SoldierTeamLevel = value;
        } 
    }

    private int m_AccumulateHonor;
    public int AccumulateHonor { 
        get {
            return m_AccumulateHonor;
        }   
        set {
            m_AccumulateHonor = value;
        } 
    }

    private int m_HighStage;
    public int HighStage { 
        get {
            return m_HighStage;
        }   
        set {
            m_HighStage = value;
        } 
    }

    private int m_Stage;
	public int Stage {
		get {
			return m_Stage;
		}	
		set {
			m_Stage = value;
		}
	}
    /// <summary>
    /// Grows by 100 per revival and stops at 5000 from the fiftieth revival on; for example 12
    /// revivals give 1200 and 73 revivals still give 5000. On the scale of the note below, each
    /// revival adds one percent.
    /// </summary>
    public int RevivalBonusQuestGetPer {
        get {
            if (RevivalCount >= 50)
            {
                return 5000;//50%
            }
            else
            {
                return RevivalCount * 100;
            }
        }
    }

    private DateTime m_SoldierChangeTime;
    private int      m_AutoQuestIndex;
    private DateTime m_PvpStartTime;
    private DateTime m_PvpEnemyFreeChangeTime;
    private DateTime m_LastFreeBoxTime;
    private DateTime m_LastDungeonTime;
    private int      m_FreeHonorCount;
    private DateTime m_FreeGoldTime;
    private DateTime m_InitializeTime;  
    private int      m_Language;
    private int      m_GameSpeedType;
    /// <summary>
    /// Cooldown length in milliseconds for the global skill, set by SetGlobalSkill; SkillCoolTime
    /// is GameTime plus this value at the moment of casting.
    /// </summary>
    public double    CoolTimeMilSec;
    public DateTime  SkillCoolTime;
    /// <summary>
    /// Records which reward the next finished ad should grant; ShopBuy sets it before
    /// AdMovieHelper.PlayAd, and RewardTime, RewardFreeGold and RewardFreeHonor put it back to
    /// None.
    /// </summary>
    public AdsRewardType AdsType;
    public object    AdsObject;

    public DateTime PvpEnemyFreeChangeTime { 
        get {
            return m_PvpEnemyFreeChangeTime;
        }   
        set {
            m_PvpEnemyFreeChangeTime = value;
        } 
    }
   
    public DateTime PvpStartTime { 
        get {
            return m_PvpStartTime;
        }   
        set {
            m_PvpStartTime = value;
        } 
    }

    public DateTime LastFreeBoxTime { 
        get {
            return m_LastFreeBoxTime;
        }   
        set {
            m_LastFreeBoxTime = value;
        }
    }

    public DateTime LastDungeonTime { 
        get {
            return m_LastDungeonTime;
        }   
        set {
            m_LastDungeonTime = value;
        }
    }

    public int FreeHonorCount { 
        get {
            return m_FreeHonorCount;
        }   
        set {
            m_FreeHonorCount = value;
        }
    }

    public DateTime FreeGoldTime { 
        get {
            return m_FreeGoldTime;
        }   
        set {
            m_FreeGoldTime = value;
        }
    }

    /// <summary>
    /// Set to GameTime when tutorial step 5 opens the daily bonus panel; a new profile starts it at
    /// tick 0, and it is saved and loaded with the other timestamps.
    /// </summary>
    public DateTime DailyBonusTime{ get; set; }

    public DateTime InitializeTime { 
        get {
            return m_InitializeTime;
        }   
        set {
            m_InitializeTime = value;
        }
    }

    public int Language { 
        get {
            return m_Language;
        }   
        set {
            m_Language = value;
        }
    }

    public int GameSpeedType { 
        get {
            return m_GameSpeedType;
        }   
        set {
            m_GameSpeedType = value;
        }
    }

    /// <summary>
    /// Holds one QuestCellData per database quest, rebuilt from the database on a new profile and
    /// on every revival, and from the save in AllLoad.
    /// </summary>
    public List<IReuseCellData> Quest;

    /// <summary>
    /// Internal clock that is not read from the system after startup: Initialize seeds it with
    /// DateTime.Now and only SetGameTime moves it forward. Every cooldown timestamp in this class
    /// is compared against it, so cooldowns follow the seconds passed to SetGameTime.
    /// </summary>
    public DateTime GameTime { get; private set; }
    /// <summary>
    /// Seconds of speed boost left; RewardTime sets 1200, SetGameTime counts it down, and AllLoad
    /// reapplies the time scale only while it is positive.
    /// </summary>
    public double   GameSpeedTime{ get; private set; }
    /// <summary>
    /// SetGameTime moves this two seconds ahead of GameTime each time GameTime passes it.
    /// </summary>
    public DateTime QuestSaveTime { get; private set; }
    /// <summary>
    /// Gate that lets the auto-quest block in SetGameTime run at most once per second of GameTime.
    /// </summary>
    public DateTime SecondCheck { get; private set; }
    /// <summary>
    /// Earliest GameTime for the next automatic quest payout; Initialize places the first one 10
    /// seconds after start.
    /// </summary>
    public DateTime RandGetQuest { get; private set; }

    /// <summary>
    /// Active team; the purchase and move logic keep it at 8 or fewer members, and SoldierChange
    /// refuses to leave it with fewer than one.
    /// </summary>
    public List<IReuseCellData> Soldier{get;set;}
    /// <summary>
    /// The five current shop offers built by SoldierBuyListChange; a bought offer stays in the
    /// list, marked SoldOut.
    /// </summary>
    public List<IReuseCellData> SoldierBuy{ get; set; }
    /// <summary>
    /// Storage for soldiers outside the active team; a new profile begins it with one Explan
    /// placeholder whose DB is null, which the loops below skip or save specially.
    /// </summary>
    public List<IReuseCellData> SoldierTeam{ get; set; }
    public List<IReuseCellData> Achievement{ get; set; }
    /// <summary>
    /// Boxes waiting to be opened, led by an Explan placeholder on a new profile; RewardStage
    /// subtracts one from the count for it and stops adding at 30 real boxes.
    /// </summary>
    public List<IReuseCellData> Box{ get; set; }
    /// <summary>
    /// Owned items, one cell per item type with a Count for copies, led by an Explan placeholder on
    /// a new profile.
    /// </summary>
    public List<IReuseCellData> Item{ get; set; }
    /// <summary>
    /// One AttributeCellData per attribute skill; several methods scan it for a SkillType and read
    /// Value + UpgradeValue × Level as the bonus.
    /// </summary>
    public List<IReuseCellData> Attribute{ get; set; }
    public List<IReuseCellData> Dungeon{ get; set; }
    /// <summary>
    /// Pages of up to seven soldier or item database entries, built by Initialize for display;
    /// AllSaveBytes does not write them.
    /// </summary>
    public List<IReuseCellData> CollectionSoldier{ get; set; }
    public List<IReuseCellData> CollectionItem{ get; set; }

    public DateTime SoldierChangeTime { 
        get {
            return m_SoldierChangeTime;
        }   
        set {
            m_SoldierChangeTime = value;
        }
    }

    public int AutoQuestIndex { 
        get {
            return m_AutoQuestIndex;
        }   
        set {
            m_AutoQuestIndex = value;
        }
    }

    public int        SoldierSlot;
    /// <summary>
    /// Copy of Time.timeScale taken whenever this class changes the scale; tween durations and
    /// delays below are multiplied by it.
    /// </summary>
    public float NowTimeScale;
    public string NowPvpEnemyName;
    /// <summary>
    /// Saved and loaded as a plain string; a new profile starts it empty.
    /// </summary>
    public string RalviLorUserId;
    public string Etc;
    /// <summary>
    /// IdleAction measures the time away from this value; AllLoad sets it to the current time when
    /// the save holds 0, which makes the idle gap zero.
    /// </summary>
    public DateTime LogoutTime;

    public int Alarm;
    /// <summary>
    /// 0 means no daily event yet; 1 to 4 choose the action that completes it, in the order free
    /// box open, dungeon entry, soldier purchase and revival, as matched in UpdateDailyEvent.
    /// </summary>
    public int DailyEventCode;
    /// <summary>
    /// 0 while the daily event is open and 1 once its action happened; when it holds 2 at the daily
    /// reset, DailyEventInitialize rolls a new code.
    /// </summary>
    public int DailyEventReward;

    /// <summary>
    /// Sums each used quest's CalcGetGold scaled to a 30-unit period of DB.Time: Time 10 gives cnt
    /// 3 and three times the gold, Time 60 gives cnt 2 and half the gold, and Time 45 gives cnt 1
    /// by integer division and the gold unchanged. Quests with Use 0 and entries that are not
    /// QuestCellData add nothing, so the result is 0 when no quest is in use.
    /// </summary>
    public BigInteger AllQuestGold {
        get {
            BigInteger AllQuestGold = 0;
            for ( int i = 0; i < Quest.Count; i++) {
                QuestCellData questData = Quest[i] as QuestCellData;
                if ( questData == null )
                    continue;

                if ( questData.Use == 0) {
                    continue;
                }

                BigInteger questgold = questData.CalcGetGold;
                if ( questData.DB.Time == 30 ) {
                    AllQuestGold += questgold;
                }
                else if ( questData.DB.Time < 30 ) {
                    int cnt = 30 / questData.DB.Time;
                    AllQuestGold += questgold * cnt;
                }
                else {
                    int cnt = questData.DB.Time / 30;
                    AllQuestGold += questgold / cnt;
                }
            }
            return AllQuestGold;
        }
    }

    /// <summary>
    /// Stages below 31 give 200. From 31 on, steps = (Stage - 21) / 10, and each step adds a
    /// growing increment: 100 first, then the increment rises by 32 on odd steps and by 36 on even
    /// steps. Stage 51 gives 3 steps, so 200 + 100 + 132 + 168 = 600; stage 31 gives one step and
    /// 300.
    /// </summary>
    public int RevivalHonor {
        get {
            int basic = 0;
            if ( Stage >= 31) {
                int stage = (Stage - 21) / 10;
                basic = 200;
                int addhonor = 0;
                for ( int i = 0; i < stage; i++) {
                    if ( i == 0) {
                        addhonor = 100;
                    }
                    else {
                        if ( i % 2 == 0) {
                            addhonor += 36;
                        }
                        else {
                            addhonor += 32;
                        }
                    }
                    basic += addhonor;
                }

            }
            else {
                basic = 200;
            }
            return basic;
        }
    }

    #endregion

    #region TimeCheck

    /// <summary>
    /// Advances GameTime by the given seconds and then runs every timer against the new time; the
    /// seconds are not scaled here, so the caller decides whether game speed affects them.
    /// </summary>
    public void SetGameTime ( double second ) {
        this.GameTime = this.GameTime.AddSeconds(second);
        // A positive boost only counts down here. The reset to normal speed happens on a later
        // call, once the remainder is zero or below, so the value may sit slightly negative for
        // one call.
        if ( GameSpeedTime > 0) {
            GameSpeedTime = GameSpeedTime - second;
        } else {
            // Checking NowTimeScale makes the reset happen once: afterwards the scale is 1 and
            // later calls skip this block.
            if ( NowTimeScale != 1) {
                GameSpeedTime = 0;
                GameSpeedType = 1;
                Time.timeScale = 1;
                NowTimeScale = Time.timeScale;
            }
        }
        
        //Save Check
        if ( QuestSaveTime < GameTime) {
            QuestSaveTime = GameTime.AddSeconds(2);
        }

        //1Second Check
        if ( SecondCheck < GameTime) {
            SecondCheck = GameTime.AddSeconds(1);
            
            //Quest Auto Get Gold
            if ( RandGetQuest < GameTime) {
                // The bonus from an Increase_Get_Quest attribute shortens the 60-second payout
                // interval; if several attributes match, the last one in the list wins.
                float value = 0;
                for ( int i = 0; i < PlayerMgr.Instance.Attribute.Count; i++) {
                    AttributeCellData attribuData = PlayerMgr.Instance.Attribute[i] as AttributeCellData;
                    DBSkill dbSkill = attribuData.DB;
                    if ( dbSkill == null )
                        continue;

                    if ( dbSkill.Type == SkillType.Increase_Get_Quest ) {
                        value = dbSkill.Value + (dbSkill.UpgradeValue * attribuData.Level);
                    }
                }

                int addsecond = (int)value;
                int sectime = 60;
                // A bonus of 15 gives a 45-second interval. An interval of exactly 0 skips payouts
                // entirely and leaves RandGetQuest in the past, so the check repeats every second.
                sectime -= addsecond;
                if ( sectime != 0) {
                    // Only auto quests with a running timer qualify. After shuffling, the loop
                    // pays the first quest and breaks, so one random quest is credited per payout.
                    // RandGetQuest moves forward only when such a quest exists; otherwise the
                    // check repeats the next second.
                    var searchAutoQuest = PlayerMgr.Instance.Quest.Cast<QuestCellData>().Where(item => item.Auto == 1 && item.EndTimeTick != 0);
                    if ( searchAutoQuest.Count() != 0) {
                        List<QuestCellData> quests = Util.ShuffleList(searchAutoQuest.ToList());
                        for ( int i = 0; i < quests.Count; i++) {
                            SetGold(GoodsType.Gold, SpendType.Plus, quests[i].CalcGetGold);
                            break;
                        }

                        RandGetQuest = GameTime.AddSeconds(sectime);
                    }
                }
            }
        }

        //Initialize
        if ( GameTime.Date > InitializeTime.Date) {
            this.DailyInitialize();
        }
    }

    #endregion

    #region Buy
    /// <summary>
    /// Dispatches a shop entry by data.Num. Entries 1, 4 and 6 set AdsType and play an ad, leaving
    /// the grant to the matching Reward method; entries 2 and 5, and entry 3 while its cooldown
    /// runs, open a yes/no popup whose type names the purchase; 7 to 12 go to store product slots.
    /// Any other Num does nothing.
    /// </summary>
    public void ShopBuy ( ShopCellData data ) {
        switch ( data.Num ) {
            case 1 :
                // The ad boost is refused while either boosted scale is active; 1.5 is the scale
                // RewardTime sets for type 2 and 2 the one for type 3.
                if ( Time.timeScale == 1.5f) {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000092));
                    return;
                }
                if ( Time.timeScale == 2) {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000145));
                    return;
                }
                PlayerMgr.Instance.AdsType = AdsRewardType.X2Speed;
                AdMovieHelper.Instance.PlayAd();
                break;
            case 2 :
                // Only the 2x scale blocks the paid boost, so it can replace an active 1.5 boost.
                if ( Time.timeScale == 2) {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000145));
                    return;
                }
                UIMgr.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000091), null, UiYesNoPopupType.PayX3Buy);
                break;
            case 3 :
                // A passed LastFreeBoxTime grants box 101 already opened and successful; RewardBox
                // with free true and buy false then sets the next free time 8 hours ahead.
                if ( PlayerMgr.Instance.LastFreeBoxTime < PlayerMgr.Instance.GameTime) {
                    DBBox dbNormalBox = SingleTon<DBMgr>.Instance.Get<DBBox>(101);
                    BoxCellData celldata = new BoxCellData(dbNormalBox);
                    celldata.Success = true;
                    celldata.Open = true;
                    celldata.EndTime = System.DateTime.Now;
                    celldata.Explan = false;
                    PlayerMgr.Instance.RewardBox(celldata, true, false);
                }
                else {
                    UIMgr.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000091), null, UiYesNoPopupType.BoxBuy);
                }
                break;
            case 4 :
                if ( PlayerMgr.Instance.FreeGoldTime < PlayerMgr.Instance.GameTime) {
                    PlayerMgr.Instance.AdsType = AdsRewardType.FreeGold;
                    AdMovieHelper.Instance.PlayAd();
                }
                else {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000116));
                }
                break;
            case 5 :
                UIMgr.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000091), null, UiYesNoPopupType.PayGoldBuy);
                break;
            case 6 :
                // Limits ad honor to ten a day; RewardFreeHonor increments the count and
                // DailyInitialize clears it.
                if ( PlayerMgr.Instance.FreeHonorCount >= 10 ) {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000100));
                    return;
                }
                PlayerMgr.Instance.AdsType = AdsRewardType.FreeHonor;
                AdMovieHelper.Instance.PlayAd();
                break;
            case 7 :
            case 8 :
            case 9 :
            case 10:
            case 11:
            case 12:
                // Num 7 maps to product slot 0 and Num 12 to slot 5.
                AndroidManager.Instance.PurchaseIAB(data.Num - 7);
                break;
        }
    }

    /// <summary>
    /// Starts a 1200-second boost. Type 2 sets scale 1.5 and type 3 scale 2, each with its button
    /// sprite; any other value still sets the 1200 seconds but leaves the scale and GameSpeedType
    /// unchanged, so SetGameTime simply counts the time down.
    /// </summary>
    public void RewardTime ( int gameSpeedType) {
        this.GameSpeedTime = 1200;
        if ( gameSpeedType == 2) {
            SingleTon<PlayerMgr>.Instance.GameSpeedType = gameSpeedType;
            UIMgr.Instance.X2Button.spriteName = "Menu_Top_Speedx2";
            Time.timeScale = 1.5f;
        }
        else if ( gameSpeedType == 3) {
            SingleTon<PlayerMgr>.Instance.GameSpeedType = gameSpeedType;
            UIMgr.Instance.X2Button.spriteName = "Menu_Top_Speedx3";
            Time.timeScale = 2;
        }
        NowTimeScale = Time.timeScale;

        UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000099));

        AdsType = AdsRewardType.None;
    }

    /// <summary>
    /// Pays out one AllQuestGold sum and sets the next free gold 900 seconds, fifteen minutes of
    /// GameTime, ahead.
    /// </summary>
    public void RewardFreeGold () {
        SetGold(GoodsType.Gold, SpendType.Plus, AllQuestGold);
        SingleTon<PlayerMgr>.Instance.FreeGoldTime = SingleTon<PlayerMgr>.Instance.GameTime.AddSeconds(900f);   
        UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000098));

        AdsType = AdsRewardType.None;
    }

    public void RewardFreeHonor () {
        // Random.Next excludes its upper bound, so the grant is 500 to 1500 inclusive.
        int honor = Constant.staticRandom.Next(500, 1501);
        PlayerMgr.Instance.SetGoods(GoodsType.Honor, SpendType.Plus, honor);

        UIBox.RewardInfo rwInfo = new UIBox.RewardInfo(0, honor, 0, 0);
        UIMgr.Instance.Box.BoxRewardAction(UIBoxRewardState.SingleHonor, rwInfo);
        FreeHonorCount++;
        UIMgr.Instance.NewShop.SetActive(true);

        AdsType = AdsRewardType.None;
    }

    #endregion

    #region Item
    /// <summary>
    /// Removes the whole cell, however many copies its Count holds, and credits CellPrice honor
    /// once; then closes the item popups and refreshes the item and quest views. Always returns
    /// true.
    /// </summary>
    public bool ItemSell ( ItemCellData celldata ) {
        Item.Remove(celldata);
        SetGoods(GoodsType.Honor, SpendType.Plus, celldata.CellPrice);
        UIMgr.Instance.Item.ScrollSetting();
        UIMgr.Instance.ItemInfoPopup.SetActive(false, null);
        UIMgr.Instance.Popup.SetActive(false, string.Empty, null, UiYesNoPopupType.None);
        UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000164));
        UIMgr.Instance.Quest.UpdateCellRefresh();
        return true;
    }
    #endregion

    #region LevelUp
    /// <summary>
    /// Only the Honor path changes anything: it needs Count of at least NeedLevelUpItemCount and a
    /// Level below the linked skill's MaxLevel, then spends HonorLevelUpPrice. Copies are taken
    /// only after the honor payment succeeds, so a refused payment leaves the item untouched. With
    /// Count 5 and need 3 the item ends at Count 2 and Level + 1.
    /// </summary>
    public bool ItemLevelUp ( ItemCellData celldata, GoodsType type) {
        if ( type == GoodsType.Honor ) {
            if ( celldata.Count < celldata.NeedLevelUpItemCount ) {
                UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000807));
                return false;
            }
            DBSkill skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(celldata.DB.SkillIndex);
            if ( celldata.Level >= skill.MaxLevel ) {
                UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000148));
                return false;
            }
            bool success = SetGoods(GoodsType.Honor, SpendType.Minus, celldata.HonorLevelUpPrice);
            if ( success == false ) {
                return false;
            }
            
            celldata.Count = celldata.Count - celldata.NeedLevelUpItemCount;
            celldata.Level = celldata.Level + 1;
            // The popup text is the localized label followed by a color markup tag and the new
            // level.
            string str = SingleTon<DBMgr>.Instance.GetText(1000000808) + "[92FF92FF] +" + celldata.Level.ToString();
            UIMgr.Instance.SystemCommentPopup.SetActive(true, str);
            UIMgr.Instance.ItemInfoPopup.DataRefresh(false);
            UIMgr.Instance.Item.UpdateCellRefresh();
            UIMgr.Instance.Quest.UpdateCellRefresh();
        }
        return true;
    }
    #endregion

    #region Soldier
    /// <summary>
    /// Credits the soldier's BuyHonorPrice in honor, then removes the cell from the list its
    /// ScrollType names: Soldier for the active team, SoldierTeam for storage. When the cell is in
    /// neither list, an error popup shows and false is returned.
    /// </summary>
    public bool SoldierSell (SoldierCellData celldata ) {
        SetGoods(GoodsType.Honor, SpendType.Plus, celldata.DB.BuyHonorPrice);
        bool remove = false;
        if ( celldata.ScrollType == SoldierScrollType.Soldier ) {
            remove = Soldier.Remove(celldata);
        }
        else if ( celldata.ScrollType == SoldierScrollType.SoldierStorage ) {
            remove = SoldierTeam.Remove(celldata);
        }

        if ( remove == false ) {
            UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000820));
            return false;
        }
        
        UIMgr.Instance.SoldierStatus.SetActive(false, null);
        UIMgr.Instance.Soldier.SetActive(UIMgr.Instance.Soldier.GetSoldierScrollType);
        UIMgr.Instance.Popup.SetActive(false, string.Empty, null, UiYesNoPopupType.None);
        UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000164));
        return true;
    }

    /// <summary>
    /// Moves a soldier between active team and storage by flipping ScrollType and swapping lists;
    /// ScrollType must stay in step with the list, because SoldierSell uses it to pick the list to
    /// remove from. The active team keeps at least one and at most eight members.
    /// </summary>
    public bool SoldierChange ( SoldierCellData celldata) {
        switch ( celldata.ScrollType ) {
            case SoldierScrollType.Soldier :
                if ( Soldier.Count() <= 1) {
                    UIMgr.Instance.SoldierStatus.SetActive(false, null);
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000035));
                    return false;
                }
                celldata.ScrollType = SoldierScrollType.SoldierStorage;
                SoldierTeam.Add(celldata);
                Soldier.Remove(celldata);
                if ( UIMgr.Instance.SoldierStatus.Active )
                    UIMgr.Instance.SoldierStatus.SetActive(false, null);
                UIMgr.Instance.Soldier.SetActive(SoldierScrollType.Soldier);
                break;
            case SoldierScrollType.SoldierStorage :
                if ( Soldier.Count() >= 8) {
                    if ( UIMgr.Instance.SoldierStatus.Active )
                        UIMgr.Instance.SoldierStatus.SetActive(false, null);
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000037));
                    return false;
                }
                celldata.ScrollType = SoldierScrollType.Soldier;
                Soldier.Add(celldata);
                SoldierTeam.Remove(celldata);
                if ( UIMgr.Instance.SoldierStatus.Active )
                    UIMgr.Instance.SoldierStatus.SetActive(false, null);
                // After a move out of storage, the storage view is shown again unless storage is
                // now empty, in which case the active view opens.
                if ( SoldierTeam.Count == 0 ) {
                    UIMgr.Instance.Soldier.SetActive(SoldierScrollType.Soldier);
                }
                else {
                    UIMgr.Instance.Soldier.SetActive(SoldierScrollType.SoldierStorage);
                }
                break;
        } 
        return true;
    }

    /// <summary>
    /// Enchant stops at 5 and needs HaveSoldier duplicates of at least EnchantNeedSoldier; honor is
    /// spent before the duplicates are consumed. With HaveSoldier 4 and need 3, a success leaves 1
    /// and raises Enchant by one. The confirmation popup closes whether or not the payment went
    /// through.
    /// </summary>
    public bool SoldierEnchant ( SoldierCellData celldata ) {
        if ( celldata.Enchant >= 5 ) {
            return false;
        }
        if ( celldata.EnchantNeedSoldier > celldata.HaveSoldier ) {
            return false;
        }

        bool success = false;

        success = SetGoods(GoodsType.Honor, SpendType.Minus, celldata.EnchantPrice);
        
        if (success) {
            celldata.HaveSoldier = celldata.HaveSoldier - celldata.EnchantNeedSoldier;
            celldata.Enchant = celldata.Enchant + 1;
            UIMgr.Instance.SoldierStatus.Refresh(true);

            string str = SingleTon<DBMgr>.Instance.GetText(1000000808) + "[92FF92FF] +" + celldata.Enchant.ToString();
            UIMgr.Instance.SystemCommentPopup.SetActive(true, str);
        }


        UIMgr.Instance.Popup.SetActive(false, string.Empty, null, UiYesNoPopupType.None);
        return success;
    }

    /// <summary>
    /// Pays the offer's honor or carat price according to its Type. A soldier already owned, in the
    /// active team or in storage, only gains one HaveSoldier; otherwise a new level-1 cell joins
    /// the active team while it has fewer than 8, else storage with a notice. The offer is marked
    /// SoldOut and SoldierBuy progress advances by one. The return value is true in every path;
    /// refusals show through SetGoods popups.
    /// </summary>
    public bool SoldierBuyGo ( SoldierCellData celldata ) {
        if ( celldata != null ) {
            bool success = false;
            if ( celldata.Type == GoodsType.Honor ) {
                success = SetGoods(celldata.Type, SpendType.Minus, celldata.DB.BuyHonorPrice);
            }
            else {
                success = SetGoods(celldata.Type, SpendType.Minus, celldata.DB.BuyCaratPrice);
            }
            UIMgr.Instance.Popup.SetActive(false, string.Empty, null, UiYesNoPopupType.None);
            if (success ) {
                SoldierCellData enableData = null;
                SoldierCellData addData = null;
                for ( int i = 0; i < Soldier.Count; i++ ) {
                    SoldierCellData s = Soldier[i] as SoldierCellData;
                    // Explan placeholders have no DB, so they are skipped before DB.Index is read.
                    if ( s.Explan ) {
                        continue;
                    }
                    if ( s.DB.Index == celldata.DB.Index ) {
                        s.HaveSoldier = s.HaveSoldier + 1;
                        enableData = s;
                        break;
                    }
                }
                if ( enableData == null ) {
                    for ( int i = 0; i < SoldierTeam.Count; i++ ) {
                        SoldierCellData s = SoldierTeam[i] as SoldierCellData;
                        if ( s.Explan ) {
                            continue;
                        }
                        if ( s.DB.Index == celldata.DB.Index ) {
                            s.HaveSoldier = s.HaveSoldier + 1;
                            enableData = s;
                            break;
                        }
                    }
                }

                if ( enableData == null ) {
                    addData = new SoldierCellData();
                    addData.Index = 0;
                    addData.DB = celldata.DB;
                    addData.Level = 1;
                    addData.Enchant = 0;
                    addData.SlotAdd = false;
                    addData.HaveSoldier = 0;
                    if ( Soldier.Count() < 8 ) {
                        addData.ScrollType = SoldierScrollType.Soldier;
                        
                        Soldier.Add(addData);
                    }
                    else {
                        addData.ScrollType = SoldierScrollType.SoldierStorage;
                        SoldierTeam.Add(addData);
                        UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000034));
                    }
                    
                }

                celldata.SoldOut = true;
                UpdateAchievement(AchievementType.SoldierBuy, 1);
                UIMgr.Instance.SoldierBuyPopup.SetActive(true, true);
                if ( enableData != null ) {
                    UIMgr.Instance.NewSoldierPopup.SetActive(true, enableData);
                }
                else if ( addData != null ) {
                    UIMgr.Instance.NewSoldierPopup.SetActive(true, addData);
                }

                UIMgr.Instance.Soldier.SetActive(UIMgr.Instance.Soldier.SoldierScrollType);
            }
        }
        
        return true;
    }

    /// <summary>
    /// Clears and refills the five offers: slots 0 to 3 draw from soldier gacha group 1 and cost
    /// honor, slot 4 draws from group 2 and costs carat. Each roll of 0 to 999999 picks the first
    /// entry in GachaList order whose Percent exceeds it, so Percent works as a rising threshold:
    /// with 300000, 700000 and 1000000, a roll of 450000 picks the second entry. A missing entry or
    /// soldier logs an error and returns false with the list only partly filled.
    /// </summary>
    public bool SoldierBuyListChange ( bool addsecond = true ) {
        SoldierBuy.Clear();
        for ( int i = 0; i < 5; i++) {
            int value = UnityEngine.Random.Range(0, 1000000);
            DBGacha dbGacha = null;
            int group = (i < 4) ? 1 : 2; 
            dbGacha = SingleTon<DBMgr>.Instance.GachaList.Where(p => p.Type == GachaType.SoldierGacha && p.Group == group).FirstOrDefault(p => p.Percent > value);

            if ( dbGacha == null ) {
                Debug.LogError("DBSoldierGacha Error : " + value);
                return false;
            }
            DBSoldier dbSoldier = SingleTon<DBMgr>.Instance.Get<DBSoldier>(dbGacha.ValueIndex);
            if ( dbSoldier == null ) {
                Debug.LogError("DBSoldierGacha in SoldierIndex Error : " + dbGacha.ValueIndex);
                return false;
            }
            SoldierCellData data = new SoldierCellData();
            data.DB = dbSoldier;
            data.Level = 1;
            data.Enchant = 0;
            data.Type = (i < 4) ? GoodsType.Honor : GoodsType.Carat;
            data.SlotAdd = false;
            data.SoldOut = false;
            data.ScrollType = SoldierScrollType.SoldierBuy;
            SoldierBuy.Add(data);
        }

        // With addsecond the next reroll is due 1800 seconds of GameTime later; CreateDefaultData
        // passes false and sets SoldierChangeTime itself.
        if ( addsecond ) {
            SoldierChangeTime = GameTime.AddSeconds(1800);
        }
        
        return true;
    }
    

    #endregion

    #region Item
    /// <summary>
    /// Adds one copy of the item index: an existing non-placeholder cell with that DB index gains
    /// Count, otherwise a new cell is appended. The item view is rebuilt or refreshed only while
    /// the item tab is showing; the quest view is refreshed every time.
    /// </summary>
    public bool AddEquip ( int index ) {
        ItemCellData celldata = null;
        for ( int i = 0; i < Item.Count; i++ ) {
            ItemCellData e = Item[i] as ItemCellData;
            if ( e == null ) {
                continue;
            }

            // Placeholder cells carry a null DB, so they must be skipped before DB.Index is read.
            if ( e.Explan ) {
                continue;
            }

            if ( e.DB.Index == index  ) {
                celldata = e;
                break;
            }
        }
        if ( celldata == null ) {
            DBItem dbEquip = SingleTon<DBMgr>.Instance.Get<DBItem>(index);
            celldata = new ItemCellData(dbEquip);
            celldata.Explan = false;
            Item.Add(celldata);
            if ( UIMgr.Instance.ContentsState == ContentsState.Item) {
                UIMgr.Instance.Item.ScrollSetting();
            }
        }
        else {
            celldata.Count = celldata.Count + 1;
            if ( UIMgr.Instance.ContentsState == ContentsState.Item ) {
                UIMgr.Instance.Item.UpdateCellRefresh();
            }
        }

        UIMgr.Instance.Quest.UpdateCellRefresh();
        return true;
    }
    #endregion

    #region Quest
    /// <summary>
    /// Acts only for GoodsType.Gold; other types return true untouched, and Honor and Carat go
    /// through SetGoods instead. Adding always succeeds and shows a floating amount from the object
    /// pool; spending fails with a popup and false when Gold is too low, leaving Gold unchanged.
    /// After either change the gold label and whichever tab is open are refreshed.
    /// </summary>
    public bool SetGold ( GoodsType goodstype, SpendType spendtype, BigInteger value) {
        if ( goodstype == GoodsType.Gold ) {
            if ( spendtype == SpendType.Plus ) {
                Gold = Gold + value;
                GameObject go = UnitySingleTon<ObjectPooling>.Instance.GetObject("Goods Plus Panel");
                if ( go != null ) {
                    GoodsPlusComponent gp = go.GetComponent<GoodsPlusComponent>();
                    gp.gameObject.SetActive(true);
                    gp.Go(UIMgr.Instance.GoldSprite.transform, goodstype, Util.ParseString(value));
                }
                
            }
            else {
                if ( Gold < value) {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000013));
                    return false;
                }
                Gold = Gold - value;
            }

            string str = Util.ParseString(Gold);

            if ( UIMgr.Instance.GoldLabel != null ) {
                UIMgr.Instance.GoldLabel.text = str;
            }

            if ( UIMgr.Instance.ContentsState == ContentsState.Soldier ) {
                UIMgr.Instance.Soldier.ScrollView.UpdateCellProgress("LevelUpCheckCover");
            }
            if ( UIMgr.Instance.ContentsState == ContentsState.Quest ) {
                UIMgr.Instance.Quest.SetAutoQuestCover(GoodsType.Gold);
                UIMgr.Instance.Quest.QuestScrollView.UpdateCellProgress("UpdateGoldSprite");

                // Used quests refresh their upgrade info; unused ones get a flag telling whether
                // their open cost is below Gold, strictly less, so an exact match counts as
                // unaffordable.
                foreach ( QuestCellData cellData in SingleTon<PlayerMgr>.Instance.Quest ) {
                    if ( cellData.Use == 1) {
                        QuestCell.UpdateStruct pm2;
                        pm2 = new QuestCell.UpdateStruct();
                        pm2.DBIndex = cellData.DB.Index;
                        UIMgr.Instance.Quest.QuestScrollView.UpdateCellProgress("UpdateUpgradeInfo", pm2);
                    }
                    else {
                        QuestCell.UpdateStruct pm;
                        pm = new QuestCell.UpdateStruct();
                        pm.DBIndex = cellData.DB.Index;
                        if ( cellData.CalcOpenGold < SingleTon<PlayerMgr>.Instance.Gold ) {
                            pm.Value = true;
                        }
                        else {
                            pm.Value = false;
                        }
                        UIMgr.Instance.Quest.QuestScrollView.UpdateCellProgress("UpdateGoldCell", pm);
                        // Tutorial hook: when quest 2 becomes affordable after tutorial bit 2 is
                        // set and bit 4 is not, bit 4 is recorded and step 4 starts unless bit 8
                        // is already set.
                        if ( pm.DBIndex == 2 ) {
                            if ( pm.Value == true && TutorialCompare(2) && !TutorialCompare(4) ) {
                                TutorialAdd(4);
                                if ( !TutorialCompare(8) ) {
                                    TutorialProgress(TutorialType.Tuto_4);
                                }
                            }
                        }
                    }
                    
                    
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Changes Honor or Carat; any other goods type is ignored and reported as success. Spending
    /// more than the balance shows a popup and returns false with nothing changed. Each label tween
    /// reads the old value before the field is updated, so its start and end frame the change; its
    /// duration is 0.3 seconds times NowTimeScale.
    /// </summary>
    public bool SetGoods ( GoodsType goodstype, SpendType spendtype, int value) {
        switch ( goodstype ) {
            case GoodsType.Honor :
                System.Action<float> setHonorFloatAction = delegate ( float honor ) {
                    int v = (int)honor;
                    UIMgr.Instance.HonorLabel.text = v.ToString();
                } ;
                if ( spendtype == SpendType.Plus ) {
                    
                    LeanTween.value(UIMgr.Instance.GoldLabel.gameObject, setHonorFloatAction, (float)m_Honor, (float)(m_Honor + value), 0.3f * PlayerMgr.Instance.NowTimeScale);
                    Honor = Honor + value;
                    UpdateAchievement(AchievementType.HonorGet, value);
                    // Gains also raise AccumulateHonor, a lifetime total that spending never
                    // lowers, which is then reported to the total-medals leaderboard.
                    AccumulateHonor = AccumulateHonor + value;
                    GPGSMgr.Instance.ReportScore(LeaderBoardType.leaderboard_total_medals, AccumulateHonor);

                    GameObject go = UnitySingleTon<ObjectPooling>.Instance.GetObject("Goods Plus Panel");
                    if ( go != null ) {
                        GoodsPlusComponent gp = go.GetComponent<GoodsPlusComponent>();
                        gp.gameObject.SetActive(true);
                        gp.Go(UIMgr.Instance.HonorSprite.transform, goodstype, value.ToString());
                    }
                    GoogleAvMgr.Instance.Honor(spendtype, (int)value, Honor);
                }
                else {
                    if ( Honor < value ) { 
                        UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000014));
                        return false;
                    }
                    LeanTween.value(UIMgr.Instance.GoldLabel.gameObject, setHonorFloatAction, (float)m_Honor, (float)(m_Honor - value), 0.3f * PlayerMgr.Instance.NowTimeScale);
                    Honor = Honor - value;
                    
                    GoogleAvMgr.Instance.Honor(spendtype, (int)value, Honor);
                }
                
                break;
            case GoodsType.Carat :
                System.Action<float> carateFloatAction = delegate ( float carat ) {
                    int v = (int)carat;
                    UIMgr.Instance.CaratLabel.text = v.ToString();
                } ;
                if ( spendtype == SpendType.Plus ) {
                    LeanTween.value(UIMgr.Instance.GoldLabel.gameObject, carateFloatAction, (float)Carat, (float)(Carat + value), 0.3f * PlayerMgr.Instance.NowTimeScale);
                    Carat = Carat + value;
                    UpdateAchievement(AchievementType.CaratGet, value);

                    GameObject go = UnitySingleTon<ObjectPooling>.Instance.GetObject("Goods Plus Panel");
                    if ( go != null ) {
                        GoodsPlusComponent gp = go.GetComponent<GoodsPlusComponent>();
                        gp.gameObject.SetActive(true);
                        gp.Go(UIMgr.Instance.CaratSprite.transform, goodstype, value.ToString());
                    }
                    GoogleAvMgr.Instance.Carat(spendtype, (int)value, Carat);
                }
                else {
                    if ( Carat < value ) {
                        UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000015));
                        return false;
                    }
                    LeanTween.value(UIMgr.Instance.GoldLabel.gameObject, carateFloatAction, (float)Carat, (float)(Carat - value), 0.3f * PlayerMgr.Instance.NowTimeScale);
                    Carat = Carat - value;
                    GoogleAvMgr.Instance.Carat(spendtype, (int)value, Carat);
                }

                // Every carat change, up or down, refreshes the auto-quest cover and writes the
                // full save to the UserData file; honor changes do not save here.
                UIMgr.Instance.Quest.SetAutoQuestCover(GoodsType.Carat);
                SingleTon<PlayerMgr>.Instance.AllSaveBytes();
                break;
        }

        return true;
    }

    /// <summary>
    /// Marks the daily event done when the reported action matches DailyEventCode; once
    /// DailyEventReward is above 0 nothing changes until a reset. UpdateAchievement calls this
    /// first, so every achievement update checks it.
    /// </summary>
    public void UpdateDailyEvent ( AchievementType type ) {
        if ( DailyEventReward > 0 ) {
            return;
        }

        if ( type == AchievementType.FreeBoxOpen && DailyEventCode == 1) {
            DailyEventReward = 1;
        }
        if ( type == AchievementType.EnterDungeon && DailyEventCode == 2) {
            DailyEventReward = 1;
        }
        if ( type == AchievementType.SoldierBuy && DailyEventCode == 3) {
            DailyEventReward = 1;
        }
        if ( type == AchievementType.Revival && DailyEventCode == 4) {
            DailyEventReward = 1;
        }
    }

    /// <summary>
    /// Draws a code from 1 to 4, since Next excludes 5, only when none is assigned, so calling it
    /// again keeps the current event.
    /// </summary>
    public void InitializeDailyEvent () {
        if ( DailyEventCode == 0) {
            int retry = Util.staticRandom.Next(1, 5);
            DailyEventCode = retry;
            DailyEventReward = 0;
        }
    }

    /// <summary>
    /// Runs on each daily reset. With no code it does nothing; when DailyEventReward is 2 it draws
    /// until the code differs from the current one and reopens the event; a reward of 0 or 1
    /// carries the same event and state into the new day.
    /// </summary>
    private void DailyEventInitialize () {
        if ( DailyEventCode == 0) {
            return;
        }
        if ( DailyEventReward == 2) {
            while ( true) {
                int retry = Util.staticRandom.Next(1, 5);
                if ( DailyEventCode == retry) {
                    continue;
                }
                DailyEventCode = retry;
                DailyEventReward = 0;
                break;
            }
        }
    }

    /// <summary>
    /// Clears the free honor count and every daily achievement's progress, success and reward
    /// flags, updates the daily event, and stamps InitializeTime with GameTime so SetGameTime waits
    /// for the next date change.
    /// </summary>
    public bool DailyInitialize () {
        this.FreeHonorCount = 0;

        foreach ( AchievementCellData p in Achievement ) {
            if ( p.DB.SubType == AchievementSubType.Daily ) {
                p.Condition = 0;
                p.Success = false;
                p.Reward = false;
            }
        }
        DailyEventInitialize();
        this.InitializeTime = this.GameTime;
        return true;
    }

    public byte[] GetSaveData () {
        return null;
    }
    
    /// <summary>
    /// Builds and saves a starting profile only when no UserData file exists; otherwise returns
    /// false without changes. The lists must already exist, as Initialize creates them. Timestamps
    /// start at tick 0, DateTime.MinValue, so every cooldown compared with GameTime has already
    /// passed.
    /// </summary>
    public bool CreateDefaultData () {
        if ( !Util.FileExists("UserData") ) {
            #region Initialize
            // Maps the device language to a game language; unlisted languages fall back to US, as
            // English does.
            SystemLanguage language = Application.systemLanguage;
            global::Language lang = global::Language.US;
            switch ( language ) {
                case SystemLanguage.Chinese :
                    lang = global::Language.ZH_S;
                    break;
                case SystemLanguage.ChineseSimplified :
                    lang = global::Language.ZH_S;
                    break;
                case SystemLanguage.ChineseTraditional :
                    lang = global::Language.ZH_T;
                    break;
                case SystemLanguage.English :
                    lang = global::Language.US;
                    break;
                case SystemLanguage.French :
                    lang = global::Language.FR;
                    break;
                case SystemLanguage.German :
                    lang = global::Language.DE;
                    break;
                case SystemLanguage.Indonesian :
                    lang = global::Language.ID;
                    break;
                case SystemLanguage.Italian :
                    lang = global::Language.IT;
                    break;
                case SystemLanguage.Japanese :
                    lang = global::Language.JA;
                    break;
                case SystemLanguage.Korean :
                    lang = global::Language.KR;
                    break;
                case SystemLanguage.Portuguese :
                    lang = global::Language.PT;
                    break;
                case SystemLanguage.Russian :
                    lang = global::Language.RU;
                    break;
                case SystemLanguage.Spanish :
                    lang = global::Language.ES;
                    break;
                case SystemLanguage.Thai :
                    lang = global::Language.TH;
                    break;
                case SystemLanguage.Vietnamese :
                    lang = global::Language.VI;
                    break;
                default :
                    lang = global::Language.US;
                    break;
            }

            // Starting balances are gold 2, honor 300 and carat 0, at stage 1 with team level 1.
            Story = 0;
            Gold = new BigInteger(2);
            Honor = 300;
            Carat = 0;
            Tutorial = 0;
            Stage = 1;
            RevivalCount = 0;
            SoldierTeamLevel = 1;
            AccumulateHonor = 0;
            HighStage = 1;
            AutoQuestIndex = 0;
            FreeHonorCount = 0;
            Language = (int)lang;
            GameSpeedType = 1;
            GameSpeedTime = 0;
            LastFreeBoxTime = new DateTime(System.Int64.Parse("0"));
            LastDungeonTime = new DateTime(System.Int64.Parse("0"));
            SoldierChangeTime = new DateTime(System.Int64.Parse("0"));
            FreeGoldTime = new DateTime(System.Int64.Parse("0"));
            InitializeTime = new DateTime(System.Int64.Parse("0"));
            DailyBonusTime = new DateTime(System.Int64.Parse("0"));
            PvpEnemyFreeChangeTime = new DateTime(System.Int64.Parse("0"));
            PvpStartTime = new DateTime(System.Int64.Parse("0"));
            RalviLorUserId = string.Empty;
            Etc = string.Empty;
            LogoutTime = new DateTime(System.Int64.Parse("0"));

            Alarm = 0;
            DailyEventCode = 0;
            DailyEventReward = 0;

            // One quest cell per database quest; progress fields stay at the values the
            // constructor gives.
            foreach ( DBQuest db in SingleTon<DBMgr>.Instance.GetAll<DBQuest>().Values ) {
                QuestCellData data = new QuestCellData();
                data.Index = db.Index;
                data.DB = db;
                Quest.Add(data);
            }

            //Soldier
            foreach ( DBSoldier db in SingleTon<DBMgr>.Instance.GetAll<DBSoldier>().Values ) {
                // Only the soldiers with these four database indices join the starting active
                // team.
                if ( db.Index == 69 || db.Index == 73 || db.Index == 79 || db.Index == 24 ) {
                    SoldierCellData data = new SoldierCellData();
                    data.Index = db.Index;
                    data.DB = db;
                    data.Level = 1;
                    data.Enchant = 0;
                    data.SlotAdd = false;
                    data.ScrollType = SoldierScrollType.Soldier;
                    data.HaveSoldier = 0;
                    data.Explan = false;
                    Soldier.Add(data);
                }
            }

            // The shop is rolled with addsecond false, so SoldierChangeTime stays at the current
            // GameTime and the next reroll is already due.
            SoldierChangeTime = GameTime;
            SoldierBuyListChange(false);

            //SoldierTeam
            SoldierCellData storageCell = new SoldierCellData();
            // Storage, box and item lists each start with an Explan placeholder holding Index
            // 1000000 and a null DB; AllSaveBytes writes these with their own Index and zeroed
            // fields.
            storageCell.Index = 1000000;
            storageCell.DB = null;
            storageCell.Explan = true;
            SoldierTeam.Add(storageCell);

            //Achievement
            foreach ( DBAchievement db in SingleTon<DBMgr>.Instance.GetAll<DBAchievement>().Values ) {
                AchievementCellData data = new AchievementCellData();
                data.Index = db.Index;
                data.DB = db;
                data.Condition = 0;
                data.Success = false;
                data.Reward = false;
                Achievement.Add(data);
            }

            //Box
            BoxCellData boxExplanCell = new BoxCellData();
            boxExplanCell.Index = 1000000;
            boxExplanCell.DB = null;
            boxExplanCell.Explan = true;
            Box.Add(boxExplanCell);
            
            //Item
            ItemCellData itemExplanCell = new ItemCellData();
            itemExplanCell.Index = 1000000;
            itemExplanCell.DB = null;
            itemExplanCell.Explan = true;
            Item.Add(itemExplanCell);

            //Attribute
            foreach ( IDB idb in SingleTon<DBMgr>.Instance.GetAll<DBSkill>().Values ) {
                //Attribute
                DBSkill db = idb as DBSkill;
                if ( db == null )
                    continue;
                // Only skills marked as attributes become upgradable entries, each starting at
                // level 0.
                if ( db.Include != SkillInclude.Attribute )
                    continue;

                Attribute.Add(new AttributeCellData ( db, 0 ));
            }

            // The default isFileSave writes the new profile to the UserData file.
            byte[] data2 = AllSaveBytes(true);
            #endregion
            return true;
        }
        else {
            return false;
        }
    }
        
    #region Initialize
    /// <summary>
    /// Prepares a session: seeds GameTime from the system clock, schedules the first auto-quest
    /// payout 10 seconds later, resets the time-scale copy and replaces every saved list with an
    /// empty one, so it must run before CreateDefaultData or AllLoad. It then builds the bot
    /// opponents, one dungeon cell per database dungeon and the collection pages.
    /// </summary>
    public bool Initialize ()
    {
        this.GameTime = System.DateTime.Now;
        this.RandGetQuest = GameTime.AddSeconds(10);
        this.NowTimeScale = 1;
        PlayerTeamObject = new List<FSMObject>();
        EnemyTeamObject = new List<FSMObject>();
        FirstObjectPosX = 0;

        SoldierSlot = 8;
        Quest = new List<IReuseCellData>();
        Soldier = new List<IReuseCellData>();
        SoldierBuy = new List<IReuseCellData>();
        SoldierTeam = new List<IReuseCellData>();
        Achievement = new List<IReuseCellData>();
        Box = new List<IReuseCellData>();
        Item = new List<IReuseCellData>();
        Attribute = new List<IReuseCellData>();

        AdsType = AdsRewardType.None;

        // InitializeTime is seeded only when it still holds DateTime.MinValue.
        if(InitializeTime == DateTime.MinValue)
            InitializeTime = GameTime;

        this.NowPvpEnemyName = string.Empty;
        InitBotUser();
        
        Dungeon = new List<IReuseCellData>();
        IEnumerable<DBDungeon> dbDungeons = SingleTon<DBMgr>.Instance.GetAll<DBDungeon>().Values.Cast<DBDungeon>().Select( db => db );
        foreach ( DBDungeon dbDungeon in dbDungeons ) {
            Dungeon.Add(new DungeonCellData (dbDungeon));
        }
        #region Collection Soldier
        CollectionSoldier = new List<IReuseCellData>();
        // Soldiers are sorted by Rank, highest first, and bosses and indices from 1001 up are left
        // out.
        IOrderedEnumerable<DBSoldier> soldiers = SingleTon<DBMgr>.Instance.GetAll<DBSoldier>().Values.Cast<DBSoldier>().Select(db => db).OrderByDescending(db => db.Rank);
        List<IDB> source = null;
        foreach ( DBSoldier soldier in soldiers ) {
            if ( soldier == null)
                continue;

            if ( soldier.Type == SoldierType.Boss )
                continue;

            if ( soldier.Index >= 1001)
                continue;
            
            if ( source == null ) {
                source = new List<IDB>();
            }
            // A page is closed when it already holds seven entries and the next one arrives; the
            // final, possibly shorter page is added after the loop. Sixteen soldiers give pages of
            // 7, 7 and 2.
            if ( source.Count == 7 ) {
                CollectionCellData collectionData = new CollectionCellData();
                collectionData.DB = source;
                collectionData.Type = ContentsIndex.Soldier;
                this.CollectionSoldier.Add(collectionData);
                source = new List<IDB>();
            }
            source.Add(soldier);
        }
        if ( source.Count > 0 ) {
            CollectionCellData collectionData = new CollectionCellData();
            collectionData.DB = source;
            collectionData.Type = ContentsIndex.Soldier;
            this.CollectionSoldier.Add(collectionData);
        }
        #endregion

        #region Collection Item
        CollectionItem = new List<IReuseCellData>();
        source = null;
        // Items use the same seven-per-page grouping, sorted by Rank with no further filter.
        IOrderedEnumerable<DBItem> items = SingleTon<DBMgr>.Instance.GetAll<DBItem>().Values.Cast<DBItem>().Select(db => db).OrderByDescending(db => db.Rank);
        foreach ( DBItem item in items ) {
            if ( item == null )
                continue;

            if ( source == null ) {
                source = new List<IDB>();
            }

            if ( source.Count == 7 ) {
                CollectionCellData collectionData = new CollectionCellData();
                collectionData.DB = source;
                collectionData.Type = ContentsIndex.Item;
                this.CollectionItem.Add(collectionData);
                source = new List<IDB>();
            }
            source.Add(item);
        }
        if ( source.Count > 0 ) {
            CollectionCellData collectionData = new CollectionCellData();
            collectionData.DB = source;
            collectionData.Type = ContentsIndex.Item;
            this.CollectionItem.Add(collectionData);
        }
        #endregion


        return true;
    }
    #endregion

    #region Player
    /// <summary>
    /// Battle objects currently spawned for each side; Reset destroys and clears them, and
    /// SetGlobalSkill scans the enemy list.
    /// </summary>
    public List<FSMObject> PlayerTeamObject { get; set; }
    public List<FSMObject> EnemyTeamObject { get; set; }
    public float FirstObjectPosX { get; set; }
    
    /// <summary>
    /// GameObject.Destroy takes effect at the end of the frame, while the lists are emptied
    /// immediately.
    /// </summary>
    public void Reset () {
        FirstObjectPosX = 0;
        for ( int i = 0; i < PlayerTeamObject.Count; i++ ) {
            GameObject.Destroy(PlayerTeamObject[i].gameObject);
        }
        PlayerTeamObject.Clear();
        for ( int i = 0; i < EnemyTeamObject.Count; i++ ) {
            GameObject.Destroy(EnemyTeamObject[i].gameObject);
        }
        EnemyTeamObject.Clear();
        EffectMgr.Instance.Clear();
    }

    /// <summary>
    /// Restarts the run for honor. The delegate passed to RevivalStart applies the reset;
    /// startFight, handed to the loading screen, starts the next stage, closes the revival UI,
    /// performs a cloud save when signed in or shows a delayed message otherwise, and writes a
    /// snapshot to the RData file without touching UserData. Always returns true; the work happens
    /// when the UI runs the callbacks.
    /// </summary>
    public bool Revival () {
        System.Action startFight = delegate () {
            StageMgr.Instance.NextStage();
            StageMgr.Instance.StageStart();
            UIMgr.Instance.Revival.SetActive(false);
            UIMgr.Instance.Loading.SetActive(false, null);
            UIMgr.Instance.CancelFade();
            UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000028));
            UIMgr.Instance.PlayerInfo.SetActive(true, true);
            if ( !GPGSMgr.Instance.IsLogin) {
                LeanTween.delayedCall(2f * PlayerMgr.Instance.NowTimeScale, () => {
                    UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000912));
                });
            }
            else {
                GPGSMgr.Instance.NotSmallLoadingSaveToCloud();
            }

            byte[] a2 = SingleTon<PlayerMgr>.Instance.AllSaveBytes(false);
            Util.ByteArrayToFile("RData", a2);
        } ;

        
        UIMgr.Instance.Revival.RevivalStart ( delegate () {
            UpdateAchievement(AchievementType.Revival, 1);

            // The honor bonus percent is 10 per team level plus each Increase_Revival_Honor
            // attribute value. With RevivalHonor 600, team level 2 and an attribute bonus of 15,
            // the bonus is 35 percent, rhonor 210 and the grant 810.
            int addper = SingleTon<PlayerMgr>.Instance.SoldierTeamLevel * 10;

            for ( int i = 0; i < Attribute.Count; i++ ) {
                AttributeCellData attribu = PlayerMgr.Instance.Attribute[i] as AttributeCellData;
                if ( attribu.DB.Type != SkillType.Increase_Revival_Honor )
                    continue;
                addper = addper + (int)(attribu.DB.Value + (attribu.DB.UpgradeValue * attribu.Level));
            }

            int rhonor = RevivalHonor * addper / 100;
            int allhonor = RevivalHonor + rhonor;
            this.SetGoods(GoodsType.Honor, SpendType.Plus, allhonor);
            // From stage 100 on, the team level becomes Stage / 100 when that is higher, capped at
            // 20; stage 345 gives level 3. It never goes down here.
            if ( Stage >= 100) {
                int soldierLevel = Stage / 100;
                if ( soldierLevel > SoldierTeamLevel) {
                    if ( soldierLevel > 20 ) {
                        soldierLevel = 20;
                    }
                    SoldierTeamLevel = soldierLevel;
                }
            }
            RevivalCount = RevivalCount + 1;
            SingleTon<GPGSMgr>.Instance.IncrementAchievement(RevivalCount);
            Stage = 1;
            // Soldier levels drop to 1 in both lists, while enchant and duplicate counts stay.
            foreach ( SoldierCellData cellData in Soldier) {
                cellData.Level = 1;
            }
            foreach ( SoldierCellData cellData in SoldierTeam ) {
                cellData.Level = 1;
            }

            // Gold is zeroed and then 20 added through SetGold, so the label and quest tab
            // refresh.
            Gold = 0;
            SetGold(GoodsType.Gold, SpendType.Plus, (BigInteger)20);

            // Quests are rebuilt from the database and the auto-quest index is cleared.
            Quest.Clear();
            AutoQuestIndex = 0;
            foreach ( DBQuest db in SingleTon<DBMgr>.Instance.GetAll<DBQuest>().Values ) {
                QuestCellData data = new QuestCellData();
                data.Index = db.Index;
                data.DB = db;
                Quest.Add(data);
            }

            // Enemy gold for the new run is one hundredth of AllQuestGold when that exceeds 100,
            // else 1; 12345 quest gold gives 123.
            if ( SingleTon<PlayerMgr>.Instance.AllQuestGold == (BigInteger)0) {
                StageMgr.Instance.NowStageEnemyGold = (BigInteger)1;
            }
            else if ( SingleTon<PlayerMgr>.Instance.AllQuestGold > (BigInteger)100) {
                StageMgr.Instance.NowStageEnemyGold = SingleTon<PlayerMgr>.Instance.AllQuestGold / (BigInteger)100;
            }
            else {
                StageMgr.Instance.NowStageEnemyGold = (BigInteger)1;
            }

            UIMgr.Instance.Quest.Reset();
            UIMgr.Instance.SetContentsState(ContentsState.Quest, false);
            UIMgr.Instance.Loading.SetActive(true, startFight);
        } );
        return true;
    }
    #endregion

    #region Function
    /// <summary>
    /// Casts the global skill: each point of a Decrease_Skill_Time attribute takes one second off
    /// the 30-second cooldown, so a value of 5 gives 25000 ms. The cooldown and the two effects,
    /// removed after 3 seconds, are set up before the boss check; without a boss, or with a boss
    /// whose MaxHP / 10 is 0, it returns false and deals no damage.
    /// </summary>
    public bool SetGlobalSkill ( int num ) {
        float value = 0f;
        for ( int i = 0; i < SingleTon<PlayerMgr>.Instance.Attribute.Count; i++ ) {
            AttributeCellData attribuData = SingleTon<PlayerMgr>.Instance.Attribute[i] as AttributeCellData;
            DBSkill dbSkill = attribuData.DB;
            if ( dbSkill == null )
                continue;

            if ( dbSkill.Type == SkillType.Decrease_Skill_Time ) {
                value = dbSkill.Value + (dbSkill.UpgradeValue * attribuData.Level);
            }
        }

        int subsecond = (int)value;
        this.CoolTimeMilSec = 30000 - (subsecond * 1000);
        this.SkillCoolTime = GameTime.AddMilliseconds(CoolTimeMilSec);

        GameObject lightning = GameObject.Instantiate(ResourcesMgr.Instance.GetObject("Global-NewDragon", ResourcesType.None)) as GameObject;
        lightning.transform.parent = GameObject.Find("World Effect Camera").transform;
        lightning.transform.localPosition = new Vector3(-5.5f, 2.5f, 0);
        

        GameObject bre = GameObject.Instantiate(ResourcesMgr.Instance.GetObject("Global-Bre", ResourcesType.None)) as GameObject;
        bre.transform.parent = GameObject.Find("World Effect Camera").transform;
        bre.transform.localPosition = new Vector3(-5.5f, 2.5f, 0);

        LeanTween.delayedCall(3f, delegate {
            GameObject.Destroy(lightning);
            GameObject.Destroy(bre);
        });

        // Damage per hit is one tenth of the MaxHP of the first boss found in the enemy list.
        BigInteger damage = new BigInteger(0);
        for ( int i = 0; i < EnemyTeamObject.Count; i++ ) {
            FSMObject enemyObj = EnemyTeamObject[i] as FSMObject;
            if ( enemyObj.Soldier.DB.Type != SoldierType.Boss ) {
                continue;
            }
            damage = enemyObj.MaxHP / 10;            
            break;
        }
        if ( damage == 0 ) {
            return false;
        }

        string damagetext = string.Empty;
        // Every living non-boss enemy takes five hits 0.3 seconds apart, from 1.5 to 2.7 seconds,
        // half the boss's MaxHP in total. enemyObj is declared inside the loop body, so each
        // delegate captures its own enemy.
        for (int i = 0; i < EnemyTeamObject.Count; i++) {
            FSMObject enemyObj = EnemyTeamObject[i] as FSMObject;
            if ( enemyObj.ObjState == ObjectState.Die ) {
                continue;
            }
            if ( enemyObj.Soldier.DB.Type == SoldierType.Boss ) {
                continue;
            }
            
            LeanTween.delayedCall ( 1.5f, delegate() {
                enemyObj.SetDamage(damage, damagetext);
            } );
            LeanTween.delayedCall ( 1.8f, delegate() {
                enemyObj.SetDamage(damage, damagetext);
            } );
            LeanTween.delayedCall ( 2.1f, delegate() {
                enemyObj.SetDamage(damage, damagetext);
            } );
            LeanTween.delayedCall ( 2.4f, delegate() {
                enemyObj.SetDamage(damage, damagetext);
            } );
            LeanTween.delayedCall ( 2.7f, delegate() {
                enemyObj.SetDamage(damage, damagetext);
            } );

        }

        SoundMgr.Instance.PlayOneShot(SoundType.skill01, 1f);
        return true;
    }

    public void RewardPvp ( WinType type ) {
        UIMgr.Instance.PvpRewardPanel.SetActive(true, type);
    }

    /// <summary>
    /// Handles a stage clear: rolls stage gacha group 1, records StageClear progress with the
    /// current Stage, and may drop a box. A gacha ValueIndex of 0 means no box.
    /// </summary>
    public void RewardStage () {
        if ( UIMgr.Instance.WorldBoxSprite.alpha == 1f ) {
            UIMgr.Instance.WorldBoxSprite.alpha = 0f;
        }
        int value = UnityEngine.Random.Range(0, 1000000);
        DBGacha dbGacha = null;
        int clearStage = 1;

        #region Gacha
        float increaseValue = 0f;
        // The Increase_BoxOpenInstant bonus is a percent; the last matching attribute wins.
        for ( int i = 0; i < PlayerMgr.Instance.Attribute.Count; i++ ) {
            AttributeCellData attribuData = PlayerMgr.Instance.Attribute[i] as AttributeCellData;
            DBSkill dbSkill = attribuData.DB;
            if ( dbSkill == null )
                continue;

            if ( dbSkill.Type == SkillType.Increase_BoxOpenInstant ) {
                increaseValue = dbSkill.Value + (dbSkill.UpgradeValue * attribuData.Level);
            }
        }

        dbGacha = SingleTon<DBMgr>.Instance.GachaList.Where(p => p.Type == GachaType.StageGacha && p.Group == clearStage).FirstOrDefault( p => p.Percent > value );

        #endregion
        int index = dbGacha.ValueIndex;
        // Progress is recorded before the no-drop and full-list checks, so every clear counts.
        UpdateAchievement(AchievementType.StageClear, Stage);
        if ( index == 0) {
            return;
        }

        // One is subtracted for the Explan placeholder, so at most 30 real boxes wait in the list.
        int count = PlayerMgr.Instance.Box.Count() - 1;
        if ( count >= 30 )
            return;


        DBBox dbBox = SingleTon<DBMgr>.Instance.Get<DBBox>(index);
        if ( dbBox == null ) {
            Debug.LogError("DBBox null . . index : " + index);
            return;
        }
        if ( increaseValue == 0 ) {
            BoxCellData celldata = new BoxCellData(dbBox);
            celldata.Explan = false;
            Box.Add(celldata);
        }
        else {
            int value1 = Constant.staticRandom.Next(0, 1000000);
            // The percent is truncated to an int and scaled to the 0 to 999999 roll: a bonus of 5
            // gives 50000, a 5 percent chance that the box arrives opened and successful.
            int percentage = (int)increaseValue * 10000;
            if ( percentage > value1 ) {
                BoxCellData celldata = new BoxCellData(dbBox);
                celldata.Success = true;
                celldata.Open = true;
                celldata.EndTime = System.DateTime.Now;
                celldata.Explan = false;
                Box.Add(celldata);
            }
            else {
                BoxCellData celldata = new BoxCellData(dbBox);
                celldata.Explan = false;
                Box.Add(celldata);
            }            
        }

        // The drop animation and new-content marker run only when a box was actually added.
        UIMgr.Instance.Box.BoxDrop.Go(index);

        UIMgr.Instance.CompareNewSprite();
    }

    /// <summary>
    /// Sets the stage state to None before the dungeon result panel opens with the current dungeon
    /// info.
    /// </summary>
    public void RewardTypeDungeon ( bool win ) {
        StageMgr.Instance.State = StageState.None;
        UIMgr.Instance.TypeDungeonReward.SetActive(true, win, StageMgr.Instance.NowDungeonInfo);
    }

    /// <summary>
    /// Only unopened boxes are removed; opened ones stay in the list, but the new-content marker is
    /// refreshed in both cases.
    /// </summary>
    public void RemoveBox ( BoxCellData celldata ) {
        if ( celldata.Open == false ) {
            Box.Remove(celldata);
            UIMgr.Instance.Box.ScrollSetting();
        }
        UIMgr.Instance.CompareNewSprite();
    }

    /// <summary>
    /// Rolls the contents of a successful box and hands them to BoxRewardAction; this method does
    /// not itself add honor, carat or the item. Honor and carat are drawn inclusively between the
    /// box's minimum and maximum. A normal box is then removed and counted as BoxOpen; a free box
    /// with buy false counts as FreeBoxOpen and moves LastFreeBoxTime 28800 seconds, eight hours,
    /// ahead; a bought free box does neither.
    /// </summary>
    public void RewardBox ( BoxCellData celldata, bool free = false, bool buy = false ) {
        #region Reward
        if ( celldata.Success ) {
            #region Random
            int honor = Util.staticRandom.Next(celldata.DB.MinHonor, celldata.DB.MaxHonor + 1);
            int carat = 0;
            int equip = 0;
            bool box = false;
            carat = Util.staticRandom.Next(celldata.DB.MinCarat, celldata.DB.MaxCarat + 1);
            box = true;
            if ( box ) {
                DBGacha gacha = null;
                // Two-stage draw: the box gacha group named by the box's DB index picks an item
                // gacha group, then a second roll in that group picks the item index. Both take
                // the first entry whose Percent exceeds the roll.
                int per = Util.staticRandom.Next(1000000);
                foreach ( DBGacha value in SingleTon<DBMgr>.Instance.GachaList.Where ( p => p.Type == GachaType.BoxGacha && p.Group == celldata.DB.Index ) ) {
                    if ( value.Percent > per ) {
                        gacha = value;
                        break;
                    }
                }
                per = Util.staticRandom.Next(1000000);
                foreach ( DBGacha item in SingleTon<DBMgr>.Instance.GachaList.Where ( p => p.Type == GachaType.ItemGacha && p.Group == gacha.ValueIndex ) ) {
                    if ( item.Percent > per ) {
                        Debug.Log("item.Percent : " + item.Percent);
                        Debug.Log("per : " + per);
                        gacha = item;
                        break;
                    }
                }

                equip = gacha.ValueIndex;
            }
            #endregion

            UIBox.RewardInfo rwInfo = new UIBox.RewardInfo(celldata.DB.Index, honor, carat, equip);
            UIMgr.Instance.Box.BoxRewardAction ( UIBoxRewardState.Start, rwInfo );
            
            if ( free == false ) {
                Box.Remove(celldata);
                UIMgr.Instance.Box.ScrollSetting();
                UpdateAchievement(AchievementType.BoxOpen, 1);
            } else {
                if ( buy == false ) {
                    UpdateAchievement(AchievementType.FreeBoxOpen, 1);
                    LastFreeBoxTime = GameTime.AddSeconds(28800);
                }
            }
        }
        UIMgr.Instance.CompareNewSprite();
        #endregion
        return;
    }

    /// <summary>
    /// Grants the achievement's carat through SetGoods, which also saves, and marks it rewarded.
    /// The old and new totals are captured first so the achievement panel can animate its own
    /// counter. Claiming any daily achievement other than DailyAllClear advances DailyAllClear by
    /// one.
    /// </summary>
    public void RewardAchievement ( AchievementCellData celldata, AchievementSubType type ) {
        System.Action<float> carateFloatAction = delegate ( float carat ) {
            int v = (int)carat;
            if ( type == AchievementSubType.Normal ) {
                UIMgr.Instance.Achievement.RefreshGoods(v.ToString());
            }
            else if ( type == AchievementSubType.Daily ) {
                UIMgr.Instance.DailyAchievement.RefreshGoods(v.ToString());
            }
        } ;
        int currentCarat = this.Carat;
        int plusCarat = currentCarat + celldata.DB.RewardCarat;
        this.SetGoods(GoodsType.Carat, SpendType.Plus, celldata.DB.RewardCarat);
        celldata.Reward = true;

        if ( type == AchievementSubType.Daily ) {
            if ( celldata.DB.Type != AchievementType.DailyAllClear ) {
                UpdateAchievement(AchievementType.DailyAllClear, 1);
            }
        }

        //Box Panel
        UIBox.RewardInfo rwInfo = new UIBox.RewardInfo(0, 0, celldata.DB.RewardCarat, 0);
        UIMgr.Instance.Box.BoxRewardAction(UIBoxRewardState.SingleCarat, rwInfo);

        LeanTween.value(UIMgr.Instance.GoldLabel.gameObject, carateFloatAction, (float)currentCarat, (float)plusCarat, 0.3f * PlayerMgr.Instance.NowTimeScale);

        // Normal achievements rebuild their list; a claimed DailyAllClear switches the daily panel
        // to its completed layout.
        if ( UIMgr.Instance.Achievement != null ) {
            if ( type == AchievementSubType.Normal ) {
                UIMgr.Instance.Achievement.ScrollSetting();
            }
            else if ( type == AchievementSubType.Daily ) {
                if ( celldata.DB.Type == AchievementType.DailyAllClear ) {
                    UIMgr.Instance.DailyAchievement.CompleteSetting();
                }
                else {
                    UIMgr.Instance.DailyAchievement.ScrollSetting();
                }
            }
        }

        UIMgr.Instance.CompareNewSprite();
    }

    /// <summary>
    /// Advances every incomplete achievement of the given type after checking the daily event.
    /// Normal achievements are taken in DB index order so tiers fill one after another; the queries
    /// run lazily during each foreach. Types not listed in the switch only trigger the panel
    /// refresh.
    /// </summary>
    public void UpdateAchievement ( AchievementType type, int count ) {
        UpdateDailyEvent ( type );

        IEnumerable<AchievementCellData> dailyList = Achievement.Cast<AchievementCellData>().Where(cell => cell.DB.SubType == AchievementSubType.Daily && cell.DB.Type == type && cell.Success == false);
        IOrderedEnumerable<AchievementCellData> normalLIst = Achievement.Cast<AchievementCellData>().Where(cell => cell.DB.SubType == AchievementSubType.Normal && cell.DB.Type == type && cell.Success == false).OrderBy(cell => cell.DB.Index);
        switch ( type ) {
            // StageClear treats count as an absolute stage, not an increment: every tier with
            // Count up to it completes, and the first tier above it records count and stops the
            // loop. Reaching the tier with index 102 also opens the review popup.
            case AchievementType.StageClear :
                foreach ( AchievementCellData achievement in normalLIst ) {
                    if ( achievement.DB.Count <= count ) {
                        achievement.Condition = achievement.DB.Count;
                        achievement.Success = true;

                        UIMgr.Instance.Notify.SetActive(true, NotifyType.NormalAchievement, achievement.DB.Name);
                        if ( achievement.DB.Index == 102 ) {
                            UIMgr.Instance.Popup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000901), null, UiYesNoPopupType.Review);
                        }
                        continue;
                    }
                    achievement.Condition = count;
                    break;
                }
                break;
            case AchievementType.SoldierLevel :
			case AchievementType.HonorGet :
			case AchievementType.CaratGet :
            case AchievementType.FreeBoxOpen :
			case AchievementType.Pvp :
            case AchievementType.EnterDungeon :
            case AchievementType.SoldierBuy :
            case AchievementType.BoxOpen :
            case AchievementType.Revival :
            case AchievementType.DayDungeon :
            case AchievementType.DailyAllClear :
                // Other types are cumulative and carry any surplus into the next tier. With tiers
                // of 10 and 50, a first tier at 8 and count 5, the sum 13 completes the first
                // tier, the surplus 3 goes on, and the second tier ends at 3.
                foreach ( AchievementCellData achievement in normalLIst ) {
                    if ( achievement.DB.Count <= (achievement.Condition + count) ) {
                        count = (achievement.Condition + count) - achievement.DB.Count;
                        achievement.Condition = achievement.DB.Count;
                        achievement.Success = true;

                        UIMgr.Instance.Notify.SetActive(true, NotifyType.NormalAchievement, achievement.DB.Name);
                        continue;
                    }
                    else {
                        achievement.Condition = achievement.Condition + count;
                        break;
                    }
                }



                foreach ( AchievementCellData achievement in dailyList ) {
                    if ( achievement.DB.Count <= (achievement.Condition + count) ) {
                        count = (achievement.Condition + count) - achievement.DB.Count;
                        achievement.Condition = achievement.DB.Count;
                        achievement.Success = true;

                        UIMgr.Instance.Notify.SetActive(true, NotifyType.DailyAchievement, achievement.DB.Name);
                        continue;
                    }
                    else {
                        achievement.Condition = achievement.Condition + count;
                        break;
                    }
                }

                

                break;
        }

        if ( UIMgr.Instance.Achievement != null && UIMgr.Instance.Achievement.Active ) {
            UIMgr.Instance.Achievement.ScrollSetting();
        }
        
    }
    #endregion

    #region Attribute
    /// <summary>
    /// Refuses at MaxLevel, pays UpgradePrice in the currency the skill names, and raises the level
    /// only after payment succeeds.
    /// </summary>
    public bool UpgradeAttribute ( AttributeCellData celldata ) {
        if ( celldata.Level >= celldata.DB.MaxLevel ) {
            UIMgr.Instance.SystemCommentPopup.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000148));
            return false;
        }

        bool success = false;

        success = this.SetGoods(celldata.DB.Goods, SpendType.Minus, celldata.UpgradePrice);
        
        if ( success == false) {
            return false;
        }

        celldata.Level = celldata.Level + 1;
        UIMgr.Instance.CompareNewSprite();
        return true;
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// Bit set of completed tutorial steps, tested by TutorialCompare, extended by TutorialAdd and
    /// saved through Tutorial.
    /// </summary>
    private int m_Tutorial;
    /// <summary>
    /// Most recent step passed to TutorialAdd; IsTutorial uses it to decide which UI element may be
    /// used.
    /// </summary>
    private TutorialType m_NowTutorial;
    public int Tutorial {
        get {
            return m_Tutorial;
        }   
        set {
            m_Tutorial = value;
        }
    }

    /// <summary>
    /// Gates input during the tutorial: outside the game scene, or when the current step names no
    /// element, anything is allowed; otherwise only the element with exactly the step's name
    /// passes.
    /// </summary>
    public bool IsTutorial ( string name ) {
        if ( SceneMgr.Instance.NowScene != SceneType.Game ) {
            return true;
        }

        string searchName = string.Empty;

        switch ( m_NowTutorial ) {
            case TutorialType.Tuto_1 :
                searchName = "Message Sprite";
                break;
            case TutorialType.Tuto_2 :
                searchName = "Quest Gold Sprite";
                break;
            case TutorialType.Tuto_3 :
                searchName = "Quest Texture";
                break;
            case TutorialType.Tuto_4 :
                searchName = "Quest Gold Sprite";
                break;
            case TutorialType.Tuto_5 :
                break;
            case TutorialType.Tuto_6 :
                searchName = "Message Sprite";
                break;
            case TutorialType.Tuto_7 :
                searchName = "Soldier Buy Sprite";
                break;
            case TutorialType.Tuto_8 :
                break;
        }

        if ( searchName == string.Empty ) 
            return true;

        if ( searchName != name ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shows the UI for a step. Steps 1, 5, 6 and 8 show helper text and record their bit; the
    /// others only move or end the pointing finger. Step 1 chains straight into step 2, and step
    /// 6's text chains into step 7 when closed. Always returns true.
    /// </summary>
    public bool TutorialProgress ( TutorialType type ) {
        switch ( type ) {
            case TutorialType.Tuto_1 :
                UIMgr.Instance.Helper.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000069), null);
                TutorialAdd((int)type);

                TutorialProgress(TutorialType.Tuto_2);

                break;
            case TutorialType.Tuto_2 :
                // Finger positions are UI-local coordinates of the element each step points at.
                Vector3 fingerpos = new Vector3(280f, -270f, 0f);
                UIMgr.Instance.Helper.FingerAction(fingerpos);
                break;
            case TutorialType.Tuto_3 :
                UIMgr.Instance.Helper.EndFinger();
                fingerpos = new Vector3(-270f, -270f, 0f);
                UIMgr.Instance.Helper.FingerAction(fingerpos);
                break;
            case TutorialType.Tuto_4 :
                UIMgr.Instance.Helper.EndFinger();
                fingerpos = new Vector3(280f, -380f, 0f);
                UIMgr.Instance.Helper.FingerAction(fingerpos);
                break;
            case TutorialType.Tuto_5 :
                UIMgr.Instance.Helper.EndFinger();
                UIMgr.Instance.Helper.SetActive(true,  SingleTon<DBMgr>.Instance.GetText(1000000072), null);
                TutorialAdd((int)type);

                // Completing step 5 grants 300 carat, which also saves, stamps the daily bonus
                // time, opens the daily bonus panel and re-enables quest scrolling.
                SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, 300);
                SingleTon<PlayerMgr>.Instance.DailyBonusTime = SingleTon<PlayerMgr>.Instance.GameTime;
                UIMgr.Instance.DailyBonusPanel.SetActive(true);
                UnitySingleTon<UIMgr>.Instance.Quest.ReuseScrollView.enabled = true;
                break;
            case TutorialType.Tuto_6 :
                System.Action callback = delegate () {
                    TutorialProgress(TutorialType.Tuto_7);
                } ;
                UIMgr.Instance.Helper.EndFinger();
                UIMgr.Instance.Helper.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000073), callback);
                TutorialAdd((int)type);
                break;
            case TutorialType.Tuto_7 :
                fingerpos = new Vector3(296f, -148f, 0f);
                UIMgr.Instance.Helper.FingerAction(fingerpos);
                break;
            case TutorialType.Tuto_8 :
                System.Action callback2 = delegate () {
                } ;
                UIMgr.Instance.Helper.EndFinger();
                UIMgr.Instance.Helper.SetActive(true, SingleTon<DBMgr>.Instance.GetText(1000000701), callback2);
                TutorialAdd((int)type);
                break;
        }
        
        return true;
    }

    /// <summary>
    /// True when any bit of the mask is set; with m_Tutorial 6, bit 4 gives true and bit 8 false.
    /// </summary>
    public bool TutorialCompare ( int bit ) {
        if ( (m_Tutorial & bit) > 0 ) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// ORs the bits in and casts the same value to the current step; a combined mask would match no
    /// single step in IsTutorial's switch.
    /// </summary>
    public int TutorialAdd ( int addbit ) {
        m_Tutorial = m_Tutorial | addbit;
        m_NowTutorial = (TutorialType)addbit;
        return m_Tutorial;
    }

    #endregion

    #region Pvp
    /// <summary>
    /// Picks a random position from 0 to 99 and takes the bot name at that position in the
    /// dictionary's enumeration order; InitBotUser fills exactly 100 entries, so a name is found.
    /// With fewer entries NowPvpEnemyName keeps its previous value.
    /// </summary>
    public string GetPvpUser () {
        
        int random = Constant.staticRandom.Next(0, 100);
        int index = 0;
        foreach ( KeyValuePair<string, List<MatchUserData>> kvp in BotUserDictionary ) {
            if ( random == index ) {
                NowPvpEnemyName = kvp.Key;
                break;
            }
            index++;
        }

        return NowPvpEnemyName;
    }


    #endregion
    
    #region Idle Action
    /// <summary>
    /// Grants offline progress for the gap between LogoutTime and GameTime when it is at least a
    /// minute. Stage advances while active soldiers are strong enough, quest gold is paid for at
    /// most 10 hours, and the idle panel shows the full gap as hours:minutes:seconds with the gold
    /// earned. Always returns true.
    /// </summary>
    public bool IdleAction () {
        System.TimeSpan dateTime = GameTime - LogoutTime;
        if ( dateTime.TotalMinutes >= 1 ) {
            Debug.Log(dateTime.Minutes);
            double second = 0;
            if ( dateTime.TotalSeconds >= (60 * 60 * 10) ) {
                second = (60 * 60 * 10);
            }
            else {
                second = dateTime.TotalSeconds;
            }
            //StageCheck
            int largestLevel = 0;
            for ( int i = 0; i < Soldier.Count; i++ ) {
                SoldierCellData s = Soldier[i] as SoldierCellData;
                // Strength is Level plus 20 per enchant; the strongest active soldier caps the
                // offline stage gain.
                int value = s.Level + (s.Enchant * 20);
                if ( value > largestLevel ) {
                    largestLevel = value;
                }
            }
            int prevStage = Stage;
            if ( largestLevel > prevStage ) {
                Debug.Log("now stage : " + Stage);
                int add = 0;
                // Two stages per offline minute, stopping before passing the cap: stage 10, cap 17
                // and 5 minutes give 12, 14, 16, then 18 exceeds 17, so Stage ends at 16. This
                // loop uses the uncapped minutes.
                for ( int i = 0; i < dateTime.TotalMinutes; i++ ) {
                    int stage = prevStage + add + 2;
                    if ( stage > largestLevel ) {
                        break;
                    }
                    add = add + 2;
                }

                if ( add != 0 ) {
                    Stage = prevStage + add;
                }
            }
            //QuestGoldCheck            
            BigInteger gold = 0;
            for ( int i = 0; i < Quest.Count; i++ ) {
                QuestCellData q = Quest[i] as QuestCellData;
                if ( q.Auto == 0 ) {
                    continue;
                }
                // Each auto quest pays its CalcGetGold once per full CalcEndTime within the capped
                // seconds: 3600 seconds over a 30-second quest pay 120 times.
                int checkTime = (int)second / q.CalcEndTime;
                if ( checkTime <= 0 ) {
                    continue;
                }

                gold = gold + ( q.CalcGetGold * checkTime );
            }
            if ( gold != 0 ) {
                SetGold(GoodsType.Gold, SpendType.Plus, gold);
            }
            

            string goldstr = Util.ParseString(gold);
            string hour = ((int)dateTime.TotalHours).ToString();
            // Adding the char '0' to a string concatenates, giving two-digit minutes and seconds
            // such as 05.
            string minutes = dateTime.Minutes < 10 ? '0'+dateTime.Minutes.ToString() : dateTime.Minutes.ToString();
            string seconds = dateTime.Seconds < 10 ? '0'+dateTime.Seconds.ToString() : dateTime.Seconds.ToString();
            
            UIMgr.Instance.IdlePanel.SetActive(true, hour + ":" + minutes + ":" + seconds ,goldstr );
        }

        return true;
    }
    #endregion

    #region Bot User
    /// <summary>
    /// Bot opponents keyed User_0 to User_99, each a list of eight soldier picks.
    /// </summary>
    public Dictionary<string, List<MatchUserData>> BotUserDictionary;
    public bool InitBotUser () {
        BotUserDictionary = new Dictionary<string, List<MatchUserData>>();
        for ( int i = 0; i < 100; i++ ) {
            string key = "User_" + i;
            List<MatchUserData> list = new List<MatchUserData>();
            for ( int k = 0; k < 8; k++ ) {
                int index = 0;
                int enchant = 0;
                // 80 percent of picks use soldier indices 1 to 72 and the rest 73 to 111, since
                // Next excludes its upper bound.
                if (Constant.staticRandom.Next(0, 10) < 8) 
                    index = Constant.staticRandom.Next(1, 73);
                else
                    index = Constant.staticRandom.Next(73, 112);

                // Enchant odds from the 0 to 999999 roll: 70 percent 0, 10 percent each for 1 and
                // 2, 5 percent 3, 3 percent 4 and 2 percent 5.
                int ench = Constant.staticRandom.Next(0, 1000000);
                if ( ench < 700000 ) {
                    enchant = 0;
                }
                else if ( ench < 800000 ) {
                    enchant = 1;
                }
                else if ( ench < 900000 ) {
                    enchant = 2;
                }
                else if ( ench < 950000 ) {
                    enchant = 3;
                }
                else if ( ench < 980000 ) {
                    enchant = 4;
                }
                else {
                    enchant = 5;
                }
                list.Add(new MatchUserData(index, enchant));
            }
            BotUserDictionary.Add(key, list);
        }
        return true;
    }

    #endregion

    #region Match Data
    /// <summary>
    /// Immutable soldier index and enchant pair used for bot teams and parsed match data.
    /// </summary>
    public class MatchUserData {
        public MatchUserData ( int index, int enchant ) {
            Index = index;
            Enchant = enchant;
        }

        public int Index{ get; private set; }
        public int Enchant{ get; private set; }
    }
    #endregion

    #region FlatBuffer Test
    /// <summary>
    /// Serializes the whole profile into one FlatBuffers root table and returns it, also writing
    /// UserData unless isFileSave is false. FlatBuffers builds bottom-up: strings and child tables
    /// are created first and their offsets kept in arrays, then vectors from those arrays, and the
    /// root table last, because a table can only refer to offsets already written.
    /// </summary>
    public byte[] AllSaveBytes ( bool isFileSave = true ) {
        // The builder starts at 1 byte and grows as needed.
        var fbb = new FlatBufferBuilder(1);
 
        var Quest_items = new Offset<Common.Flat_Quest> [Quest.Count];
        var Soldier_items = new Offset<Common.Flat_Soldier> [Soldier.Count];
        var SoldierBuy_items = new Offset<Common.Flat_Soldier> [SoldierBuy.Count];
        var SoldierTeam_items = new Offset<Common.Flat_Soldier> [SoldierTeam.Count];
        var Achievement_items = new Offset<Common.Flat_Achievement> [Achievement.Count];
        var Box_items = new Offset<Common.Flat_Box> [Box.Count];
        var Item_items = new Offset<Common.Flat_Item> [Item.Count];
        var Attribut_items = new Offset<Common.Flat_Attribute> [Attribute.Count];

        // Gold goes in as a string so BigInteger values beyond 64 bits survive.
        var goldStr = fbb.CreateString(Util.ParseString(Gold));
        var springStr = fbb.CreateString(RalviLorUserId);
        var etcStr = fbb.CreateString(Etc);

        //Quest
        for ( int i = 0; i < Quest.Count; i++) {
            QuestCellData celldata = Quest[i] as QuestCellData;
            if ( celldata == null )
                continue;

            var currentQuest = Common.Flat_Quest.CreateFlat_Quest(fbb, celldata.DB.Index, celldata.EndTimeTick, celldata.Use, celldata.Auto, celldata.UpgradeLevel);
            Quest_items[i] = currentQuest;
        }

        //Soldier
        for ( int i = 0; i < Soldier.Count; i++) {
            SoldierCellData celldata = Soldier[i] as SoldierCellData;
            if ( celldata == null )
                continue;
            var sol = Common.Flat_Soldier.CreateFlat_Soldier(fbb, celldata.DB.Index, celldata.Level, 
                                                        celldata.Enchant, (int)celldata.Type, celldata.SlotAdd, 
                                                        (int)celldata.ScrollType, celldata.SoldOut, celldata.HaveSoldier, 
                                                        celldata.Explan);
            Soldier_items[i] = sol;
        }

        //SoldierBuy
        for ( int i = 0; i < SoldierBuy.Count; i++) {
            SoldierCellData celldata = SoldierBuy[i] as SoldierCellData;
            if ( celldata == null )
                continue;
            
            var sol = Common.Flat_Soldier.CreateFlat_Soldier(fbb, celldata.DB.Index, celldata.Level, 
                                                        celldata.Enchant, (int)celldata.Type, celldata.SlotAdd, 
                                                        (int)celldata.ScrollType, celldata.SoldOut, celldata.HaveSoldier, 
                                                        celldata.Explan);
            SoldierBuy_items[i] = sol;
        }

        //SoldierTeam
        for ( int i = 0; i < SoldierTeam.Count; i++) {
            SoldierCellData celldata = SoldierTeam[i] as SoldierCellData;
            if ( celldata == null )
                continue;
            
            // Placeholders have no DB, so they are written with their own Index and zeroed fields
            // instead of DB.Index.
            if ( celldata.Explan ) {
                var sol = Common.Flat_Soldier.CreateFlat_Soldier(fbb, celldata.Index, 0, 
                                                        0, 0, false, 
                                                        0, false, 0, 
                                                        celldata.Explan);
                SoldierTeam_items[i] = sol;
            }
            else {
                var sol = Common.Flat_Soldier.CreateFlat_Soldier(fbb, celldata.DB.Index, celldata.Level, 
                                                            celldata.Enchant, (int)celldata.Type, celldata.SlotAdd, 
                                                            (int)celldata.ScrollType, celldata.SoldOut, celldata.HaveSoldier, 
                                                            celldata.Explan);
                SoldierTeam_items[i] = sol;
            }
            
        }

        //Achievement
        for ( int i = 0; i < Achievement.Count; i++) {
            AchievementCellData celldata = Achievement[i] as AchievementCellData;
            if ( celldata == null )
                continue;
            var sol = Common.Flat_Achievement.CreateFlat_Achievement(fbb, celldata.DB.Index, celldata.Condition, 
                                                        celldata.Success, celldata.Reward);
            Achievement_items[i] = sol;
        }

        //Box
        for ( int i = 0; i < Box.Count; i++) {
            BoxCellData celldata = Box[i] as BoxCellData;
            if ( celldata == null )
                continue;
            if ( celldata.Explan ) {
                // Placeholder boxes store DateTime.MinValue ticks and false flags.
                var src = Common.Flat_Box.CreateFlat_Box(fbb, celldata.Index, System.DateTime.MinValue.Ticks, 
                                                false, 
                                                false, 
                                                celldata.Explan);
                Box_items[i] = src;
            }
            else {
                var src = Common.Flat_Box.CreateFlat_Box(fbb, celldata.DB.Index, celldata.EndTime.Ticks, 
                                                    celldata.Success, 
                                                    celldata.Open, 
                                                    celldata.Explan);
                Box_items[i] = src;
            }
            
        }

        //Item
        for ( int i = 0; i < Item.Count; i++) {
            ItemCellData celldata = Item[i] as ItemCellData;
            if ( celldata == null )
                continue;
            if ( celldata.Explan ) {
                // Placeholder items keep their Count but store level 0.
                var src = Common.Flat_Item.CreateFlat_Item(fbb, celldata.Index, 0, 
                                                    celldata.Count, 
                                                    celldata.Explan);
                Item_items[i] = src;
            }
            else {
                var src = Common.Flat_Item.CreateFlat_Item(fbb, celldata.DB.Index, celldata.Level, 
                                                    celldata.Count, 
                                                    celldata.Explan);
                Item_items[i] = src;
            }
            
        }

        //Attribute
        for ( int i = 0; i < Attribute.Count; i++) {
            AttributeCellData celldata = Attribute[i] as AttributeCellData;
            if ( celldata == null )
                continue;

            var src = Common.Flat_Attribute.CreateFlat_Attribute(fbb, celldata.DB.Index, celldata.Level);
            Attribut_items[i] = src;
        }

        var QuestVector = Common.Flat_All_Data.CreateQuestVector(fbb, Quest_items);
        var SoldierVector = Common.Flat_All_Data.CreateSoldierVector ( fbb, Soldier_items );
        var SoldierBuyVector = Common.Flat_All_Data.CreateSoldierBuyVector( fbb, SoldierBuy_items );
        var SoldierTeamVector = Common.Flat_All_Data.CreateSoldierTeamVector( fbb, SoldierTeam_items );
        var AchievementVector = Common.Flat_All_Data.CreateAchievementVector( fbb, Achievement_items );
        var BoxVector = Common.Flat_All_Data.CreateBoxVector( fbb, Box_items );
        var ItemVector = Common.Flat_All_Data.CreateItemVector( fbb, Item_items );
        var AttribuVector = Common.Flat_All_Data.CreateAttribuVector( fbb, Attribut_items );
 
        var time = System.DateTime.Now.Ticks;
        // Arguments are positional and must follow the generated schema's parameter order exactly;
        // time carries the current wall-clock ticks of the snapshot.
        var allDataOffset = Common.Flat_All_Data.CreateFlat_All_Data( fbb, 
                                                Story,
                                                goldStr,
                                                Honor,
                                                Carat,
                                                Tutorial,
                                                Stage,
                                                RevivalCount,
                                                SoldierTeamLevel,
                                                AccumulateHonor,
                                                HighStage,
                                                AutoQuestIndex,
                                                FreeHonorCount,
                                                Language,
                                                GameSpeedType,
                                                GameSpeedTime,
                                                LastFreeBoxTime.Ticks,
                                                LastDungeonTime.Ticks,
                                                SoldierChangeTime.Ticks,
                                                FreeGoldTime.Ticks,
                                                InitializeTime.Ticks,
                                                DailyBonusTime.Ticks,
                                                PvpEnemyFreeChangeTime.Ticks,
                                                PvpStartTime.Ticks,
                                                springStr,
                                                etcStr,
                                                QuestVector,
                                                SoldierVector,
                                                SoldierBuyVector,
                                                SoldierTeamVector,
                                                AchievementVector,
                                                BoxVector,
                                                ItemVector,
                                                AttribuVector,
                                                time, 
                                                Alarm,
                                                DailyEventCode, 
                                                DailyEventReward);

        // SizedByteArray copies out only the finished bytes, not the builder's whole buffer.
        fbb.Finish(allDataOffset.Value);
        System.Byte[] data = fbb.SizedByteArray();
        if ( isFileSave == true ) {
            Util.ByteArrayToFile("UserData", data);
        }
        return data;
    }

    /// <summary>
    /// Overwrites every saved field and list from a FlatBuffers array produced by AllSaveBytes. The
    /// lists are cleared, not recreated, so Initialize must have run. Database entries are looked
    /// up again by each saved Index, and placeholder cells come back with their saved Index and
    /// Explan flag.
    /// </summary>
    public void AllLoad ( byte[] array ) {
        ByteBuffer bf = new ByteBuffer(array);
        Common.Flat_All_Data allData = Common.Flat_All_Data.GetRootAsFlat_All_Data(bf);

        //All Save
        this.Story = allData.Story;
        Gold = Util.ParseBigInteger(allData.Gold);
        Honor = allData.Honor;
        Carat = allData.Carat;
        Tutorial = allData.Tutorial;
        Stage = allData.Stage;
        RevivalCount = allData.RevivalCount;
        SoldierTeamLevel = allData.SoldierTeamLevel;
        AccumulateHonor = allData.AccumulateHonor;
        HighStage = allData.HighStage;
        AutoQuestIndex = allData.AutoQuestIndex;
        FreeHonorCount = allData.FreeHonorCount;
        Language = allData.Language;
        GameSpeedType = allData.GameSpeedType;
        GameSpeedTime = allData.GameSpeedTime;
        LastFreeBoxTime = new DateTime(allData.LastFreeBoxTime);
        LastDungeonTime = new DateTime(allData.LastDungeonTime);        
        SoldierChangeTime = new DateTime(allData.SoldierChangeTime);
        FreeGoldTime = new DateTime(allData.FreeGoldTime);
        InitializeTime = new DateTime(allData.InitializeTime);
        DailyBonusTime = new DateTime(allData.DailyBonusTime);
        PvpEnemyFreeChangeTime = new DateTime(allData.PvpEnemyFreeChangeTime);
        PvpStartTime = new DateTime(allData.PvpStartTime);
        RalviLorUserId = allData.RalviLorUserId;
        Etc = allData.Etc;

        // A save holding 0 sets LogoutTime to now, so IdleAction sees less than a minute and
        // grants nothing.
        if ( allData.LogoutTime == 0f ) {
            LogoutTime = System.DateTime.Now;
        }
        else {
            LogoutTime = new DateTime(allData.LogoutTime);
        }
        
        Alarm = allData.Alarm;
        DailyEventCode = allData.DailyEventCode;
        DailyEventReward = allData.DailyEventReward;

        //GameSpeedType
        if ( GameSpeedTime > 0 ) {
            if ( GameSpeedType == 2) {
                Time.timeScale = 1.5f;
            }
            else if ( GameSpeedType == 3) {
                Time.timeScale = 2;
            }
            NowTimeScale = Time.timeScale;
        }
        
        //Quest
        Quest.Clear();
        for ( int i = 0; i < allData.QuestLength; i++ ) {
            Common.Flat_Quest q = allData.GetQuest(i);
            QuestCellData data = new QuestCellData();
            data.Index = q.Index;
            data.EndTimeTick = q.EndTimeTick;
            data.Use = q.Use;
            // Click is not part of the save and always restarts at 0.
            data.Click = 0;
            data.Auto = q.Auto;
            data.UpgradeLevel = q.UpgradeLevel;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBQuest>(data.Index);
            Quest.Add(data);
        }

        //Soldier
        Soldier.Clear();
        for ( int i = 0; i < allData.SoldierLength; i++) {
            Common.Flat_Soldier s = allData.GetSoldier(i);
            SoldierCellData data = new SoldierCellData();
            data.Index = s.Index;
            data.Level = s.Level;
            data.Enchant = s.Enchant;
            data.Type = (GoodsType)s.Type;
            data.SlotAdd = s.SlotAdd;
            data.ScrollType = (SoldierScrollType)s.ScroolType;
            data.SoldOut = s.SoldOut;
            data.HaveSoldier = s.HaveSoldier;
            data.Explan = s.Explan;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBSoldier>(data.Index);
            Soldier.Add(data);
        }

        //SoldierBuyList
        SoldierBuy.Clear();
        for ( int i = 0; i < allData.SoldierBuyLength; i++) {
            Common.Flat_Soldier s = allData.GetSoldierBuy(i);
            SoldierCellData data = new SoldierCellData();
            data.Index = s.Index;
            data.Level = s.Level;
            data.Enchant = s.Enchant;
            data.Type = (GoodsType)s.Type;
            data.SlotAdd = s.SlotAdd;
            data.ScrollType = (SoldierScrollType)s.ScroolType;
            data.SoldOut = s.SoldOut;
            data.HaveSoldier = s.HaveSoldier;
            data.Explan = s.Explan;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBSoldier>(data.Index);
            SoldierBuy.Add(data);
        }

        //SoldierTeam
        SoldierTeam.Clear();
        for ( int i = 0; i < allData.SoldierTeamLength; i++) {
            Common.Flat_Soldier s = allData.GetSoldierTeam(i);
            SoldierCellData data = new SoldierCellData();
            data.Index = s.Index;
            data.Level = s.Level;
            data.Enchant = s.Enchant;
            data.Type = (GoodsType)s.Type;
            data.SlotAdd = s.SlotAdd;
            data.ScrollType = (SoldierScrollType)s.ScroolType;
            data.SoldOut = s.SoldOut;
            data.HaveSoldier = s.HaveSoldier;
            data.Explan = s.Explan;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBSoldier>(data.Index);
            SoldierTeam.Add(data);
        }

        //Achievement
        Achievement.Clear();
        for ( int i = 0; i < allData.AchievementLength; i++) {
            Common.Flat_Achievement a = allData.GetAchievement(i);
            AchievementCellData data = new AchievementCellData();
            data.Index = a.Index;
            data.Condition = a.Condition;
            data.Success = a.Success;
            data.Reward = a.Reward;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBAchievement>(data.Index);
            Achievement.Add(data);
        }

        //Box
        Box.Clear();
        for ( int i = 0; i < allData.BoxLength; i++) {
            Common.Flat_Box a = allData.GetBox(i);
            BoxCellData data = new BoxCellData();
            data.Index = a.Index;
            data.EndTime = new DateTime(a.EndTime);
            data.Success = a.Success;
            data.Open = a.Open;
            data.Explan = a.Explan;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBBox>(data.Index);
            Box.Add(data);
        }

        //Item
        Item.Clear();
        for ( int i = 0; i < allData.ItemLength; i++) {
            Common.Flat_Item a = allData.GetItem(i);
            ItemCellData data = new ItemCellData();
            data.Index = a.Index;
            data.Level = a.Level;
            data.Count = a.Count;
            data.Explan = a.Explan;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBItem>(data.Index);
            Item.Add(data);
        }

        //Attribute
        Attribute.Clear();
        for ( int i = 0; i < allData.AttribuLength; i++) {
            Common.Flat_Attribute a = allData.GetAttribu(i);
            AttributeCellData data = new AttributeCellData();
            data.Index = a.Index;
            data.Level = a.Level;
            data.DB = SingleTon<DBMgr>.Instance.Get<DBSkill>(data.Index);
            Attribute.Add(data);
        }
    }

    /// <summary>
    /// For MultyUser, encodes each active soldier as DB index, comma, enchant, then a bar; soldiers
    /// 12 at enchant 0 and 40 at enchant 3 give 12,0|40,3|. Any other content returns an empty
    /// string. MultyPlayParseData reads this format back.
    /// </summary>
    public string ContentStr ( string content ) {
        string str = string.Empty;
        switch ( content ) {
            case "MultyUser" :
                for ( int i = 0; i < Soldier.Count; i++ ) {
                    SoldierCellData s = Soldier[i] as SoldierCellData;
                    if ( s == null )
                        continue;
                    str += s.DB.Index + "," + s.Enchant + '|';
                }
                break;
        }

        return str;
    }

    #endregion

    #region Language
    private EventHandler m_LanguageHandler;
    /// <summary>
    /// Explicit accessors store subscribers in m_LanguageHandler, which ChangeLanguage raises.
    /// </summary>
    public event EventHandler Languaged {
        add {
            m_LanguageHandler += value;
        }
        remove {
            m_LanguageHandler -= value;
        }
    }

    /// <summary>
    /// Stores the language, reloads database texts for it, refreshes the bottom labels and then
    /// notifies subscribers, passing the language as the sender.
    /// </summary>
    public void ChangeLanguage ( Language lang ) {
        this.Language = (int)lang;
        SingleTon<DBMgr>.Instance.LanguageSetting(lang);
        UIMgr.Instance.BottomLabelRefresh();
        if ( m_LanguageHandler != null ) {
            m_LanguageHandler(lang, EventArgs.Empty);  
        }
    }
    #endregion

    #region Function
    /// <summary>
    /// Unlike the other attribute scans, this one stops at the first Increase_DungeonCount entry.
    /// </summary>
    public bool CheckEnterDungeon() {
        float value = 0;
        for ( int i = 0; i < SingleTon<PlayerMgr>.Instance.Attribute.Count; i++ ) {
            AttributeCellData attribuData = SingleTon<PlayerMgr>.Instance.Attribute[i] as AttributeCellData;
            DBSkill dbSkill = attribuData.DB;
            if ( dbSkill == null )
                continue;

            if ( dbSkill.Type == SkillType.Increase_DungeonCount ) {
                value = dbSkill.Value + (dbSkill.UpgradeValue * attribuData.Level);
                break;
            }
        }

        // Entry is refused while LastDungeonTime + 600 s is later than GameTime + addMinute × 600
        // s, that is, while GameTime is more than (addMinute - 1) × 600 s before LastDungeonTime.
        // With no bonus, entry waits until GameTime reaches LastDungeonTime; a bonus of 2 allows
        // entry up to 1200 seconds earlier.
        int addMinute = (int)value + 1;
        if ( LastDungeonTime.AddSeconds(600) > GameTime.AddSeconds(addMinute * 600)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reverses ContentStr: splits on bars, skips pieces without a comma such as the empty piece
    /// after the last bar, and parses the first two fields. 12,0|40,3| yields two entries;
    /// int.Parse throws FormatException on non-numeric fields.
    /// </summary>
    public List<MatchUserData> MultyPlayParseData(string str) {
        string[] strarr = str.Split('|');
        List<MatchUserData> dataList = new List<MatchUserData>();
        for ( int i = 0; i < strarr.Length; i++ ) {
            if ( strarr[i].Contains(',') == false ) {
                continue;
            }
            string[] data = strarr[i].Split(',');
            MatchUserData User = new MatchUserData(int.Parse(data[0]), int.Parse(data[1]));
            dataList.Add(User);
        }

        return dataList;
    }
    #endregion
}
#endregion
