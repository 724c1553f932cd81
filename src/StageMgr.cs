/*
 * Builds and runs battle stages: it finds the scene's world, dummy and map objects, fills the
 * world with soldier objects for a normal stage, a PvP match or a dungeon, picks map sprites and
 * staggers each unit's start time. Stage flow runs through fade callbacks: Initialize subscribes
 * OnFade to UpdateFade, a finished fade-in calls NextStage and a finished fade-out calls
 * StageStart, so the stage number, units and labels change while the screen is covered. NextStage
 * moves the stage by WinLoseType, rebuilds enemies through SetStage and may show a bonus box that
 * WorldBoxReward pays out. ThreadManager holds a thread field that it aborts when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class StageMgr : UnitySingleTon<StageMgr>
{
	private GameObject m_World;
	/// <summary>
	/// Its world y position is the ground line that InstantiateObject aligns each unit's shadow
	/// dummy to.
	/// </summary>
	private GameObject m_StartDummy;
	private GameObject m_EndDummy;

	/// <summary>
	/// The back sprite is named after the front sprite plus "_back" in both SetMapSprite overloads,
	/// and is slid horizontally by MoveMapSprite and Reset.
	/// </summary>
	private UISprite m_MapFrontSprite;
	private UISprite m_MapBackSprite;

	/// <summary>
	/// Set by StageStart to AllQuestGold / 100, or 1 when that gold is 100 or less.
	/// </summary>
	public BigInteger NowStageEnemyGold;

	/// <summary>
	/// Invoked with the fade phase; Initialize adds OnFade, so calling Initialize twice would make
	/// each fade event advance the stage twice.
	/// </summary>
	public Action<ObjectFade, object> UpdateFade;
    public StageState State { get; set; }
	public WinType WinLoseType { get; set; }

	

	/// <summary>
	/// Must run before any other method, since they all use the objects found here; if a named
	/// object is missing, Find returns null and the GetComponent calls throw. SetStage has to come
	/// before StageStart because StageStart times the units that SetStage spawns.
	/// </summary>
	public void Initialize()
	{
		UpdateFade += OnFade;
        State = StageState.None;

		m_World = GameObject.Find("World");
		m_StartDummy = GameObject.Find("Start Dummy");
		m_EndDummy = GameObject.Find("End Dummy");

		m_MapFrontSprite = GameObject.Find("Map Front Sprite").GetComponent<UISprite>();
		m_MapBackSprite = GameObject.Find("Map Back Sprite").GetComponent<UISprite>();
        UnitySingleTon<UIMgr>.Instance.StageCountLabel.text = SingleTon<PlayerMgr>.Instance.Stage.ToString();

        SetStage(SingleTon<PlayerMgr>.Instance.Stage);

		StageStart();
	}

	/// <summary>
	/// Reached from OnFade when a fade-in ends: it clears the map offset, the player manager and
	/// the camera, then moves the stage number and rebuilds the world for it.
	/// </summary>
	public void NextStage()
	{       
		Reset();

		SingleTon<PlayerMgr>.Instance.Reset();
		UnitySingleTon<CameraMgr>.Instance.Reset();
        
        if (WinLoseType == WinType.Win)
        {
			// Each matching attribute overwrites this, so only the last Increase_Clear_Stage skill
			// counts; e.g. Value 1, UpgradeValue 0.5 and Level 4 give 3.
			float DoubleStage = 0.0f;
			for (int i = 0; i < SingleTon<PlayerMgr>.Instance.Attribute.Count; i++)
			{
				// A list entry that is not AttributeCellData becomes null here and cd.DB then
				// throws.
				AttributeCellData cd = SingleTon<PlayerMgr>.Instance.Attribute[i] as AttributeCellData;

				DBSkill DB = cd.DB;
				if (DB == null) continue;
		   
					if (DB.Type == SkillType.Increase_Clear_Stage)
					{
					DoubleStage = DB.Value + DB.UpgradeValue * cd.Level;
					}

			}
			if (DoubleStage > 0){
                // Next(0, 1000000) returns 0 to 999999.
                int index = Constant.staticRandom.Next(0,1000000);
				// Chance is DoubleStage*10000 out of 1,000,000, so DoubleStage is a percentage: 5
				// gives 50000, a 5% chance to skip a stage, and 0.25 gives 2500.
				int viewDou = (int)(DoubleStage * 10000);
				
                // With DoubleStage 3, viewDou is 30000 and the roll wins for index 0 to 29999, so
                // the stage jumps by two and a text popup from DBMgr is shown.
                if (viewDou > index) {
					SingleTon<PlayerMgr>.Instance.Stage += 2;
					UnitySingleTon<UIMgr>.Instance.SystemCommentPopup.SetActive (true, SingleTon<DBMgr>.Instance.GetText (1000000162));
                }
				else
				{
                    SingleTon<PlayerMgr>.Instance.Stage += 1;
				}

			} else {
					SingleTon<PlayerMgr>.Instance.Stage += 1;
			}
            
		}
        else if (WinLoseType == WinType.Lose)
        {
             // A loss drops one stage, but stage 1 stays at 1.
             if (SingleTon<PlayerMgr>.Instance.Stage != 1)
            {
                SingleTon<PlayerMgr>.Instance.Stage -= 1;
            }
        }
        // Runs after the stage number changes so enemies and map match the new stage.
        SetStage(SingleTon<PlayerMgr>.Instance.Stage);
        // HighStage only rises; each new record is sent to the leaderboard and to the stage clear
        // check.
        if (SingleTon<PlayerMgr>.Instance.Stage > SingleTon<PlayerMgr>.Instance.HighStage)
        {
            SingleTon<PlayerMgr>.Instance.HighStage = SingleTon<PlayerMgr>.Instance.Stage;
			SingleTon<GPGSMgr>.Instance.ReportScore(LeaderBoardType.leaderboard_highest_stages, SingleTon<PlayerMgr>.Instance.HighStage);
			UnitySingleTon<GoogleAvMgr>.Instance.StageClear(SingleTon<PlayerMgr>.Instance.HighStage);
            
        }
        UnitySingleTon<UIMgr>.Instance.StageCountLabel.text = SingleTon<PlayerMgr>.Instance.Stage.ToString();

        // State and WinLoseType return to None so the next battle's result starts unset;
        // StageStart later sets State to Start.
        State = StageState.None;
		WinLoseType = WinType.None;

		SetBonusBox();
	}
    public void SetBonusBox()
    {
        // Next(0, 10000) gives 0 to 9999, so values below 3500 show the box 35% of the time;
        // otherwise it keeps the hidden, collider-off state that WorldBoxReward leaves.
        int random = Constant.staticRandom.Next(0, 10000);
        if (random < 3500 )
        {
            UnitySingleTon<UIMgr>.Instance.WorldBoxSprite.spriteName = "BattleBox_01";
            UnitySingleTon<UIMgr>.Instance.WorldBoxSprite.alpha = 1.0f;
            UnitySingleTon<UIMgr>.Instance.WorldBoxSpriteCol.enabled = true;
        }
    }
    /// <summary>
    /// Turns off the collider first so the box can't be taken again during the fade, then gives
    /// carats for a roll under 2000 of 10000 (20%) and gold otherwise, and fades the box out.
    /// </summary>
    public void WorldBoxReward()
    {
        UnitySingleTon<UIMgr>.Instance.WorldBoxSpriteCol.enabled = false;
        Action<float> TweenAction = (value) =>
        {
            UnitySingleTon<UIMgr>.Instance.WorldBoxSprite.alpha = value;
        };
        UnitySingleTon<UIMgr>.Instance.WorldBoxSprite.spriteName = "BattleBox_02";

        GoodsType item = GoodsType.Gold;
        int RandomIndex = Constant.staticRandom.Next(0, 10000);
        if(RandomIndex < 2000)
        {
            item = GoodsType.Carat;
        }
        if(item == GoodsType.Gold)
        {
            //골드 계산식 최종 스테이지 골드 /6
            BigInteger tempGold = SingleTon<PlayerMgr>.Instance.AllQuestGold / 6;
            // Integer division: AllQuestGold 600 gives 100, while 5 gives 0 and is raised to 1
            // here.
            if (tempGold == 0) tempGold = 1;

            GameObject objpop = UnitySingleTon<ObjectPooling>.Instance.GetObject("Gold Drop Panel");
            // The gold is added only when the pool hands back a panel; with no panel the reward is
            // lost.
            if (objpop != null)
            {
                GoldDropComponent dropDamage = objpop.GetComponent<GoldDropComponent>();
                dropDamage.CreatePos = UnitySingleTon<UIMgr>.Instance.WorldBoxSprite.transform;
                dropDamage.GoldValue = Util.ParseString(tempGold);
                dropDamage.gameObject.SetActive(true);
                dropDamage.Go2(item);
                SingleTon<PlayerMgr>.Instance.SetGold(GoodsType.Gold, SpendType.Plus, tempGold);
            }

        }
        else if(item == GoodsType.Carat)
        {
            GameObject objpop = UnitySingleTon<ObjectPooling>.Instance.GetObject("Gold Drop Panel");
            if (objpop != null)
            {
                GoldDropComponent dropDamage = objpop.GetComponent<GoldDropComponent>();
                dropDamage.CreatePos = UnitySingleTon<UIMgr>.Instance.WorldBoxSprite.transform;

                // The carat reward is a fixed 3, and the label shows the same amount that SetGoods
                // adds.
                dropDamage.GoldValue = "3";

                dropDamage.gameObject.SetActive(true);
                dropDamage.Go2(item);
                SingleTon<PlayerMgr>.Instance.SetGoods(GoodsType.Carat, SpendType.Plus, 3);
            }
        }
    
        // Tweens alpha from 1 to 0 over one second through TweenAction.
        LeanTween.value(UnitySingleTon<UIMgr>.Instance.WorldBoxSprite.gameObject, TweenAction, 1.0f, 0.0f, 1.0f);
    }

	/// <summary>
	/// Handles only two phases: FadeInEnd advances the stage and starts the fade-out, and
	/// FadeOutEnd starts the new stage; every other phase does nothing.
	/// </summary>
	public void OnFade(ObjectFade fade, object obj)
	{
		switch (fade)
		{
		case ObjectFade.FadeInEnd:
			UnitySingleTon<StageMgr>.Instance.NextStage();
			UnitySingleTon<UIMgr>.Instance.Fade = ObjectFade.FadeOutStart;
			break;
		case ObjectFade.FadeOutEnd:
			UnitySingleTon<StageMgr>.Instance.StageStart();
			break;
		}
	}

    public void StageStart()
    {
		// AllQuestGold 25000 gives 250; 100 is not above 100, so it gives 1 like 0 does.
		if (SingleTon<PlayerMgr>.Instance.AllQuestGold == 0) NowStageEnemyGold = 1;
		else if (SingleTon<PlayerMgr>.Instance.AllQuestGold > 100) NowStageEnemyGold = SingleTon<PlayerMgr>.Instance.AllQuestGold / 100;
        else NowStageEnemyGold = 1;

		UnitySingleTon<CameraMgr>.Instance.State = true;
        SingleTon<PlayerMgr>.Instance.FirstObjectPosX = 0.0f;

        // Units start 0.7 seconds apart in list order (0.7, 1.4, 2.1, ...), and the enemy team
        // restarts at 0.7, so both castles, spawned first in their teams, start together.
        float startTime = 0.7f;
        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Count; i++)
        {
            FSMObject fsmObj = SingleTon<PlayerMgr>.Instance.PlayerTeamObject[i] as FSMObject;
            fsmObj.Soldier.StartTime = startTime;
            startTime += 0.7f;
        }

        startTime = 0.7f;
        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Count; i++)
        {
            FSMObject fsmObj = SingleTon<PlayerMgr>.Instance.EnemyTeamObject[i] as FSMObject;
            fsmObj.Soldier.StartTime = startTime;
            startTime += 0.7f;
        }

        State = StageState.Start;
    }

    /// <summary>
    /// Stages 1 to 100 use their own table row; higher stages wrap into rows 100 to 199 with % 100
    /// + 100, e.g. 101 gives 101, 250 gives 150 and 300 gives 100.
    /// </summary>
    public void SetStage(int nowstage)
    {
		List<SoldierCellData> soldatarr = new List<SoldierCellData>();

        int newnow = nowstage;

        DBStage dbStage = null;
		if(newnow < 101){
            dbStage = SingleTon<DBMgr>.Instance.Get<DBStage>(newnow);
		}else{
            //stage의 상한 100 혹은 반복 시킬 스테이지 
            newnow = (newnow % 100) + 100;
            dbStage = SingleTon<DBMgr>.Instance.Get<DBStage>(newnow);
		}
		int rand = 0;
		// If the table has no row for newnow, dbStage is null and this throws.
		for (int i = 0; i < dbStage.EnemyCount; i++)
		{
			if (newnow < 101)
			{
				// Range with int bounds excludes the max, so soldier ids 1 to 32 here and 1 to 52
				// for wrapped stages; a stage wrapped to 100 still uses 1 to 32.
				rand = UnityEngine.Random.Range(1, 33);
			}
			else {
				rand = UnityEngine.Random.Range(1, 53);
			}

			// The real stage number, not the wrapped row index, is passed to each soldier.
			soldatarr.Add(new SoldierCellData(SingleTon<DBMgr>.Instance.Get<DBSoldier>(rand), nowstage, ObjectTeam.Enemy));
		}
		// A positive Boss id appends one boss entry after the regular enemies; SetWorldObjects
		// then spawns them in the order Util.RandCount gives.
		if(dbStage.Boss > 0)
        	soldatarr.Add(new SoldierCellData(SingleTon<DBMgr>.Instance.Get<DBSoldier>(dbStage.Boss), nowstage, ObjectTeam.Enemy, true));


		SetWorldObjects(soldatarr, nowstage);
		SetMapSprite(MapType.Stage, nowstage);
	}

    /// <summary>
    /// Builds enemies from the matched user's soldier indices and enchant levels at stage 1, spawns
    /// them in PvP mode, then counts a PvP achievement; it returns true on every path that doesn't
    /// throw.
    /// </summary>
    public bool SetPvp(bool isUser, List<PlayerMgr.MatchUserData> enemyData)
    {
        
        List<SoldierCellData> data = null;
        data = new List<SoldierCellData>();

        //인덱스 배틀 스테이지
        int stage = 1;
        DBStage dbStage = SingleTon<DBMgr>.Instance.Get<DBStage>(stage);
        for (int i = 0; i < enemyData.Count; i++)
        {
            SoldierCellData enemy_data = new SoldierCellData(SingleTon<DBMgr>.Instance.Get<DBSoldier>(enemyData[i].Index), stage, ObjectTeam.Enemy);
            enemy_data.Enchant = enemyData[i].Enchant;
            data.Add(enemy_data);
        }
        // Spawning comes before the timing loops, since those loops read the team lists that
        // InstantiateObject fills.
        SetWorldObjects(data,stage,true);
        UnitySingleTon<CameraMgr>.Instance.State = true;
        SingleTon<PlayerMgr>.Instance.FirstObjectPosX = 0.0f;

        float startTime = 0.7f;
        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Count; i++)
        {
            FSMObject fsmObj = SingleTon<PlayerMgr>.Instance.PlayerTeamObject[i] as FSMObject;
            fsmObj.Soldier.StartTime = startTime;
            startTime += 0.7f;
        }

        startTime = 0.7f;
        for (int i = 0; i < SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Count; i++)
        {
            FSMObject fsmObj = SingleTon<PlayerMgr>.Instance.EnemyTeamObject[i] as FSMObject;
            fsmObj.Soldier.StartTime = startTime;
            startTime += 0.7f;
        }
        State = StageState.Pvp;
        
        UnitySingleTon<UIMgr>.Instance.StageCountLabel.text = "PvP";



        SetMapSprite(MapType.Pvp);
        SingleTon<PlayerMgr>.Instance.UpdateAchievement(AchievementType.Pvp, 1);
        return true;
    }
    public DungeonCellData NowDungeonInfo { get; set; }
	/// <summary>
	/// Spawns the dungeon's soldier list at the dungeon level, skipping and logging ids with no
	/// soldier data, then picks the map by dungeon type and stores celldata as NowDungeonInfo.
	/// </summary>
	public bool TypeDungeonSetting(DungeonCellData celldata)
	{
		List<SoldierCellData> data = new List<SoldierCellData>();

		int stage = celldata.DB.Level;
		for (int i = 0; i < celldata.DB.Soldier.Count; i++)
		{
			DBSoldier db = SingleTon<DBMgr>.Instance.Get<DBSoldier>(celldata.DB.Soldier[i]);
			if (db == null)
			{
				Log.Error("Soldier data null ! : "+ celldata.DB.Soldier[i]);
				continue;
			}
			data.Add(new SoldierCellData(db, stage, ObjectTeam.Enemy));
		}

		SetWorldObjects(data, stage);
		UnitySingleTon<CameraMgr>.Instance.State = true;
		SingleTon<PlayerMgr>.Instance.FirstObjectPosX = 0.0f;

		float startTime = 0.7f;
		for (int i = 0; i < SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Count; i++)
		{
			FSMObject fsmObj = SingleTon<PlayerMgr>.Instance.PlayerTeamObject[i] as FSMObject;
			fsmObj.Soldier.StartTime = startTime;
			startTime += 0.7f;
		}

		startTime = 0.7f;
		for (int i = 0; i < SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Count; i++)
		{
			FSMObject fsmObj = SingleTon<PlayerMgr>.Instance.EnemyTeamObject[i] as FSMObject;
			fsmObj.Soldier.StartTime = startTime;
			startTime += 0.7f;
		}
		State = StageState.TypeDungeon;


		switch (celldata.DB.Type)
		{
			// Dungeon types not listed here leave the previous map sprite in place.
			case DungeonType.Earth: SetMapSprite(7); break;
			case DungeonType.Grass: SetMapSprite(1); break;
			case DungeonType.Ice: SetMapSprite(4); break;
			case DungeonType.Fire: SetMapSprite(5); break;
            
		}
        
		UnitySingleTon<UIMgr>.Instance.StageCountLabel.text = "Dungeon";
        NowDungeonInfo = celldata;
        return true;
	}

    
    #region PrivateFunction
    
    /// <summary>
    /// Attack-type units get default-team shadow and HP bar, x 0 or 970 and a fixed offset of 15;
    /// the rest get a team-specific HP bar, x 50 or 970, a random offset of -30 to 30, their mesh
    /// material, are hidden, and enemies are flipped.
    /// </summary>
    private void InstantiateObject(SoldierCellData o, ref int manageindex,bool pvp = false)
    {
        GameObject obj = GameObject.Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject(o.DB.ModelName, ResourcesType.Soldier)) as GameObject;

        // Read before reparenting, so scale_pow is the prefab's own scale times ObjectSize.
        float scale = obj.transform.localScale.x;

        FSMObject fsmObj = obj.AddComponent<FSMObject>();

        float posx, rand;
        if (o.DB.AttackType == SoldierType.Attack)
        {
            SetEtc(obj);
            posx = o.Team == ObjectTeam.Player ? 0.0f : 970.0f;
            rand = 15.0f;
            fsmObj.Initialize(o,null, false, pvp);
        }
        else
        {
            SetEtc(obj, o.Team);
            posx = o.Team == ObjectTeam.Player ? 50.0f : 970.0f;
            rand = UnityEngine.Random.Range(-30.0f, 30.0f);
            fsmObj.Initialize(o, obj.GetComponent<SkinnedMeshRenderer>().material, true, pvp);
            fsmObj.gameObject.SetActive(false);

            if (o.Team == ObjectTeam.Enemy)
            {
                Puppet2D_GlobalControl Puppet2D_GlobalControl = fsmObj.GetComponent<Puppet2D_GlobalControl>();
                Puppet2D_GlobalControl.flip = true;
            }
        }
        float scale_pow = scale * o.DB.ObjectSize;
        obj.transform.parent = m_World.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(scale_pow, scale_pow, scale_pow);


        // Moves the unit so its shadow dummy sits on the start dummy's y; world position is set
        // first, then the local position below is built from it.
        float yAxis = m_StartDummy.transform.position.y - fsmObj.DummyShadow.transform.position.y;
        obj.transform.position = new Vector3(0.0f, obj.transform.position.y + yAxis, 0.0f);

        // The offset goes on y, and z takes the same value, tying depth to height.
        obj.transform.localPosition = new Vector3(posx, obj.transform.localPosition.y + rand, obj.transform.localPosition.y + rand);
        obj.name = o.Team == ObjectTeam.Player ? obj.name + "[player]" : obj.name + "[enemy]";
        // Post-increment gives the first unit 1, the next 2, and the counter carries between calls
        // through ref.
        fsmObj.Index = manageindex++;

        if (o.Team == ObjectTeam.Player) SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Add(fsmObj);
        else SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Add(fsmObj);

    }

    /// <summary>
    /// Walks every descendant, putting a shadow under each "dummy_shadow" and an HP bar under each
    /// "dummy_hp"; enemy bars are turned 180 degrees on z.
    /// </summary>
    private void SetEtc(GameObject obj, ObjectTeam team = ObjectTeam.Player)
    {
        Transform[] objarr = obj.GetComponentsInChildren<Transform>();

        for (int i = 0; i < objarr.Length; i++)
        {
            if (objarr[i].name == "dummy_shadow")
            {
                Transform trans = objarr[i];
              
                
                GameObject shadow = GameObject.Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject("Shadow")) as GameObject;
                shadow.transform.parent = trans;
                shadow.transform.localPosition = Vector3.one;
                shadow.transform.localScale = new Vector3(12f, 6f, 0.0f);
            }
            if (objarr[i].name == "dummy_hp")
            {
                Transform trans = objarr[i];


                GameObject hpView = GameObject.Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject("HP_Bar")) as GameObject;
                hpView.transform.parent = trans;
                hpView.transform.localPosition = Vector3.one;
                if (team == ObjectTeam.Enemy)
                {
                    hpView.transform.localEulerAngles = new Vector3(0.0f,0.0f,180.0f);
                }

                

                // Cancels the prefab's scale as it is now, before InstantiateObject applies
                // ObjectSize, e.g. scale 2 gives a bar scale of 0.5.
                float hpScale = 1.0f / obj.transform.localScale.x;
                hpView.transform.localScale = new Vector3(hpScale, hpScale,hpScale);
                
            }
            
        }
    }
	/// <summary>
	/// Stage maps change every 10 stages and cycle through 7 sprites: stage 65 gives (6 % 7) + 1 =
	/// 7, and stage 70 gives 0 + 1 = 1. Types without a case keep the front name but still reset
	/// the back name.
	/// </summary>
	private void SetMapSprite(MapType type,int stage = 0)
	{
		switch (type)
		{
			case MapType.Stage:
				int devide = (stage / 10);
				int tempIndex = (devide % 7) + 1;
				m_MapFrontSprite.spriteName = "BattleMap0" + tempIndex; ;
				break;
			case MapType.GoldDungeon:
				m_MapFrontSprite.spriteName = "BattleMap06";
				break;
			case MapType.Pvp:
				m_MapFrontSprite.spriteName = "BattleMap00";
				break;
			case MapType.HonorDungeon:
				m_MapFrontSprite.spriteName = "BattleMap06";
				break;
		}
		m_MapBackSprite.spriteName = m_MapFrontSprite.spriteName + "_back";
	}
    private void SetMapSprite(int num)
    {
        m_MapFrontSprite.spriteName = "BattleMap0" + num;
        m_MapBackSprite.spriteName = m_MapFrontSprite.spriteName + "_back";
    }

   

	/// <summary>
	/// 223 is the back sprite's base x that MoveMapSprite offsets from.
	/// </summary>
	private void Reset()
    {
		m_MapBackSprite.transform.localPosition = new Vector3(223.0f, m_MapBackSprite.transform.localPosition.y, m_MapBackSprite.transform.localPosition.z);
    }
	/// <summary>
	/// The back sprite moves half as far as posx, e.g. posx 100 puts it at 273.
	/// </summary>
	public void MoveMapSprite(float posx)
	{
		float poweredPos = posx / 2.0f;
		m_MapBackSprite.transform.localPosition = new Vector3(223.0f + poweredPos, m_MapBackSprite.transform.localPosition.y, m_MapBackSprite.transform.localPosition.z);
	}


    /// <summary>
    /// Spawns in a fixed order: player castle (index 1), player soldiers in the order
    /// Util.RandCount gives, skipping SlotAdd entries, then the enemy castle and enemy soldiers the
    /// same way. It returns true on every path that doesn't throw.
    /// </summary>
    private bool SetWorldObjects(List<SoldierCellData> enemySoldier, int nowstage = 0, bool pvp= false)
    {
        Reset();

        // Reset before spawning so the new units are added after the player manager and camera are
        // reset.
        SingleTon<PlayerMgr>.Instance.Reset();
        UnitySingleTon<CameraMgr>.Instance.Reset();
        
        int manageindex = 1;
        InstantiateObject(new SoldierCellData(SingleTon<DBMgr>.Instance.Get<DBSoldier>(5001), nowstage, ObjectTeam.Player),ref manageindex,pvp); //Player Hero Castle = 5001
        
        List<int> tempIndexArr = Util.RandCount(SingleTon<PlayerMgr>.Instance.Soldier.Count);
        for (int i = 0; i < tempIndexArr.Count; i++)
        {
            int index = tempIndexArr[i];
            SoldierCellData data = SingleTon<PlayerMgr>.Instance.Soldier[index] as SoldierCellData;
            if (data == null)
            {
                Log.Error("null cellData [ PlayerMgr.Instance.Soldier ]");
            }
            else
            {
                if (data.SlotAdd)
                    continue;

                InstantiateObject(data, ref manageindex,pvp);
            }
        }
        
        InstantiateObject(new SoldierCellData(SingleTon<DBMgr>.Instance.Get<DBSoldier>(5002), nowstage, ObjectTeam.Enemy),ref manageindex,pvp); //Enemy Hero Castle = 5002

        List<int> tempEnemyIndexArr = Util.RandCount(enemySoldier.Count);
        for (int i = 0; i < tempEnemyIndexArr.Count; i++)
        {
            int index = tempEnemyIndexArr[i];
            SoldierCellData data = enemySoldier[index] as SoldierCellData;
            if (data == null)
            {
                Log.Error("null cellData [ enemySoldier ]");
            }
            else
            {
                InstantiateObject(data, ref manageindex,pvp);
            }
        }

        return true;
    }

    #endregion
}

/// <summary>
/// Holds a private task type, a lock object, a thread field and a static task queue shared by every
/// instance; the only shown behaviour is the thread abort in OnDestroy.
/// </summary>
internal class ThreadManager : UnitySingleTon<ThreadManager>
{
	private class Task
    {
		public void Go()
        {

        }
    }

    private object lockObject = new object();
	private System.Threading.Thread m_thread;
	private static System.Collections.Generic.Queue<Task> TaskQueue = new System.Collections.Generic.Queue<Task>();

    public bool Initialize()
    {
        return true;
    }


    void Start()
    {

    }
	// Update is called once per frame
	void Update()
	{

	}
	/// <summary>
	/// Aborts m_thread only when one has been assigned; with no thread, destruction does nothing
	/// here.
	/// </summary>
	void OnDestroy()
	{
		if (m_thread != null)
			m_thread.Abort();
	}

	void RunThread()
	{

	}
}
