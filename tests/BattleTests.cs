using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A battle on the shipped tables, driven only by the animation events of a unit's model.
/// </summary>
public class BattleTests : WorldTest
{
	/// <summary>
	/// A unit as StageMgr.InstantiateObject makes one, from a model laid out as the art would be:
	/// the bar and dummies, the portals on a base, and the animation events beside the Animator.
	/// </summary>
	static FSMObject Unit(SoldierCellData soldier, string name, params string[] portals)
	{
		string[] children = { "HP_Bar", "dummy_hit", "dummy_hp", "dummy_shadow", "dummy_e1", "Model" };
		GameObject obj = TestWorld.Panel(soldier.DB.ModelName + name, children.Concat(portals).ToArray());
		obj.transform.Find("HP_Bar").gameObject.AddComponent<UISlider>();
		GameObject model = obj.transform.Find("Model").gameObject;
		model.AddComponent<Animator>();
		model.AddComponent<AnimatorCallBack>();
		FSMObject fsmObj = obj.AddComponent<FSMObject>();
		if (soldier.DB.AttackType == SoldierType.Attack)
			fsmObj.Initialize(soldier, null, false);
		else
			fsmObj.Initialize(soldier, obj.GetComponent<SkinnedMeshRenderer>().material, true);
		return fsmObj;
	}

	[Fact]
	public void HitsFromTheAnimationFellTheEnemyBaseAndTheAttackEnds()
	{
		TestWorld.Fresh();
		SingleTon<DBMgr>.Instance.Initialize();
		SingleTon<DBMgr>.Instance.LoadDataBase();
		PlayerMgr player = SingleTon<PlayerMgr>.Instance;
		player.Initialize();
		player.CreateDefaultData();
		UnitySingleTon<ResourcesMgr>.Instance.Initialize();
		UnitySingleTon<EffectMgr>.Instance.Initialize();
		UnitySingleTon<BattleMgr>.Instance.Initialize();
		// The coin a fallen foe drops carries its script, as the art's prefab does.
		Resources.Load<GameObject>("Prefab/Gold Move").AddComponent<GoldMove>();
		UnitySingleTon<ObjectPooling>.Instance.Initialize();
		// What UIMgr.Initialize binds for a stage's end: the field box, the new-content marks and
		// the box that drops when the stage gacha gives one.
		UIMgr ui = UnitySingleTon<UIMgr>.Instance;
		ui.WorldBoxSprite = new GameObject("World Box Sprite").AddComponent<UISprite>();
		ui.NewAchievementSprite = new GameObject("New Achievement Sprite").AddComponent<UISprite>();
		ui.NewDailyAchievementSprite = new GameObject("New Daily Achievement Sprite").AddComponent<UISprite>();
		ui.NewBoxSprite = new GameObject("New Box Sprite").AddComponent<UISprite>();
		ui.Box = new UIBox();
		ui.Box.Initialize();
		EngineHost.RunFrames(1);

		// On a device whose decimals take a comma, the level rates ("1.00") still read as written.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		FSMObject attacker = Unit((SoldierCellData)player.Soldier[0], "[player]");
		FSMObject enemyBase = Unit(new SoldierCellData(SingleTon<DBMgr>.Instance.Get<DBSoldier>(5002), 1, ObjectTeam.Enemy), "[enemy]", "cfx-portal_open", "cfx-portal_close");
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(((SoldierCellData)player.Soldier[0]).Status.Attack, attacker.NowStatus.Attack);
		Assert.Equal(new BigInteger(enemyBase.Soldier.DB.Hp), enemyBase.MaxHP);
		player.PlayerTeamObject.Add(attacker);
		player.EnemyTeamObject.Add(enemyBase);
		attacker.TargetObjectList.Add(enemyBase);
		UnitySingleTon<StageMgr>.Instance.StageStart();
		attacker.SetState(ObjectState.Attack);
		AnimatorCallBack callBack = attacker.GetComponentInChildren<AnimatorCallBack>();

		// A normal attack: attack ± 25 %, or a critical of at least 150 % of that.
		BigInteger attack = attacker.NowStatus.Attack;
		BigInteger before = enemyBase.HP;
		callBack.Hit(1);
		BigInteger lost = before - enemyBase.HP;
		Assert.True(lost * 4 >= attack * 3);
		Assert.True(lost * 4 <= attack * 5 || lost * 8 >= attack * 9);

		// One of the player's soldiers falls while the base targets it: its death event takes it
		// out of the base's targets and starts its revival clock from its table row. Another one,
		// already in the field but stunned far from any foe, stays where it is until the stun is over.
		FSMObject fallen = Unit((SoldierCellData)player.Soldier[1], "[player]");
		FSMObject stunned = Unit((SoldierCellData)player.Soldier[2], "[player]");
		player.PlayerTeamObject.Add(fallen);
		player.PlayerTeamObject.Add(stunned);
		enemyBase.TargetObjectList.Add(fallen);
		stunned.Wait = false;
		stunned.transform.localPosition = new Vector3(-5000f, 0f, 0f);
		stunned.SetDebuff(ObjectState.Stun, 2f);
		fallen.GetComponentInChildren<AnimatorCallBack>().Die();
		EngineHost.RunFrames(2);
		Assert.Equal(fallen.Soldier.DB.RevivalTime, fallen.Soldier.RevivalTime);
		Assert.DoesNotContain(fallen, enemyBase.TargetObjectList);
		Assert.Equal(ObjectState.Stun, stunned.ObjState);

		for (int i = 0; i < 10000 && enemyBase.ObjState != ObjectState.Die; i++)
			callBack.Hit(1);
		Assert.Equal(ObjectState.Die, enemyBase.ObjState);
		Assert.Equal(WinType.Win, UnitySingleTon<StageMgr>.Instance.WinLoseType);

		callBack.AttackEnd();
		Assert.Equal(ObjectState.Idle, attacker.ObjState);
		Assert.Empty(attacker.TargetObjectList);
	}
}
