/*
 * Runs the battle each frame and handles the animation events that make attacks, hits, skills and
 * deaths take effect. Update picks the per-unit pass by stage state (Pvp, TypeDungeon or Start);
 * UpdateObject then spawns, moves, revives or counts down timers for each unit of both teams from
 * PlayerMgr. Move chooses targets and Attack rolls between a normal attack and a skill by setting
 * the unit's state. Events raised through UpdateAction reach OnAction, which plays effects,
 * applies damage or healing in HitPlay, returns attackers to Idle in AttackEnd, and arms the
 * revival countdown when a player unit dies. Initialize must run before any event is raised, or
 * OnAction never receives them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class BattleMgr : UnitySingleTon<BattleMgr>
{
	// Battle Events
	// ( UpdateAction : Update time, Hit, Buff, Etc..)
	public System.Action<ObjectState, object, int, ObjectState> UpdateAction;

	/// <summary>
	/// Adds OnAction to the delegate with +=, so a second call would subscribe it twice and every
	/// event would then be handled twice.
	/// </summary>
	public void Initialize()
	{
		UpdateAction += OnAction;
	}

	// 가까운 적 공격
	void StandAttack(FSMObject fsmobj, FSMObject targetobject)
	{
		// See if it is attacking
		if( fsmobj.TargetObjectList.Count > 0)
		{
			return;
		}
			
		// Unlike Move, this sets the Attack state directly with no skill roll, and only when the
		// unit has no target yet.
		fsmobj.TargetObjectList.Add(targetobject);

		fsmobj.SetState(ObjectState.Attack);
	}

	// 전진
	void Move(FSMObject fsmobj, List<FSMObject> targetobjects)
	{
		// Works from the unit's state: dead units do nothing, units under a debuff wait, units
		// with a target attack or keep attacking, and all others walk and scan the opposing team
		// for something in range.
		if( fsmobj.ObjState == ObjectState.Die ) return;

		// Stun and Captivate end only when GameTime passes DeBuffTime. Until then the unit keeps
		// that state and neither walks nor takes a target.
		if( fsmobj.ObjState == ObjectState.Stun || fsmobj.ObjState == ObjectState.Captivate )
		{
			if( fsmobj.DeBuffTime < SingleTon<PlayerMgr>.Instance.GameTime )
			{
				fsmobj.SetState(ObjectState.Idle);
			}
			else
			{
				return;
			}
		}

		// AttackEnd sets an attacker back to Idle while it still holds a live target, so this
		// branch rolls a new attack or skill on the next frame. That is how attacks repeat.
		if(fsmobj.TargetObjectList.Count > 0 && fsmobj.ObjState == ObjectState.Idle)
		{
			Attack(fsmobj);
			return;
		}

		// If I'm already attacking
		if(fsmobj.TargetObjectList.Count > 0 )
		{
			return;
		}

		// Reached only when the unit has no target, so it walks until the range scan below finds
		// one.
		if( fsmobj.ObjState != ObjectState.Walk)
			fsmobj.SetState(ObjectState.Walk);

		// Walk up to the nearest person
		var objs = targetobjects.Where(p=>p.ObjState != ObjectState.Die).OrderBy( p => Mathf.Abs(fsmobj.transform.localPosition.x - p.transform.localPosition.x));
		// The loop looks only at the nearest living opponent by x distance and breaks either way;
		// WalkTarget is replaced only when that opponent differs. With no living opponents,
		// WalkTarget keeps its old value, such as the end-point marker set at spawn.
		foreach(var obj in objs)
		{
			if(fsmobj.WalkTarget == null || fsmobj.WalkTarget.Index != obj.Index)
			{
				fsmobj.WalkTarget = obj;
				break;
			}
			break;
		}

		// Targets are taken in list order, not by distance: the first living opponent within
		// AttackRange becomes the target, even if another is nearer. A null entry logs an error
		// and ends the scan.
		for(var i = 0 ; i < targetobjects.Count; i++)
		{
			var tarobj = targetobjects[i];
			if( tarobj == null )
			{
				Log.Error("enemy null Error!!");
				break;
			}
			// Distance is measured to the target's hit point, its x plus the DummyHit offset; e.g.
			// unit at 100, target at 160 with offset -20 gives 100 - 140 = -40, in range when
			// AttackRange exceeds 40.
			var Distance = fsmobj.transform.localPosition.x - (tarobj.transform.localPosition.x +tarobj.DummyHit.localPosition.x);
			var fDistance = Mathf.Abs(Distance);
			// Check if any enemies are close.
			if(fDistance < fsmobj.Soldier.DB.AttackRange && tarobj.ObjState != ObjectState.Die)
			{
				if( fsmobj.TargetObjectList.Count > 0)
				{
					continue;
				}

				fsmobj.TargetObjectList.Add(tarobj);

				Attack(fsmobj);
				return;
			}
		}

		// Steps along x only while the walk target lies beyond AttackRange, so the unit stops at
		// attack distance from it.
		if(fsmobj.WalkTarget != null)
		{
			var Distance = fsmobj.transform.localPosition.x - (fsmobj.WalkTarget.transform.localPosition.x + fsmobj.WalkTarget.DummyHit.localPosition.x);
			if( Mathf.Abs(Distance) > fsmobj.Soldier.DB.AttackRange)
			{
				// A negative distance means the target has the larger x, so the unit moves in +x;
				// the step is MoveSpeed * 80 per second, e.g. speed 1.5 at deltaTime 0.02 moves
				// 2.4 units.
				if(Distance < 0)
				{
					fsmobj.transform.localPosition += new Vector3( Time.deltaTime * (fsmobj.NowStatus.MoveSpeed * 80), 0, 0);
				}
				else
				{
					fsmobj.transform.localPosition -= new Vector3( Time.deltaTime * (fsmobj.NowStatus.MoveSpeed *80), 0, 0);
				}
			}	
		}
		
	}

	void Attack(FSMObject fsmobj)
	{
		// The skill chance is (Enchant + 6 + SkillInvoke) percent out of 10000 rolls; e.g. Enchant
		// 2 and SkillInvoke 4 give 1200, a 12 percent skill chance. Values of 100 or more make
		// every roll a skill.
		int rate = Constant.staticRandom.Next(0, 10000);
		int skillRate = (fsmobj.Soldier.Enchant + 6 + (int)fsmobj.NowStatus.SkillInvoke) * 100;
		if( rate < skillRate)
		{
			fsmobj.SetState(ObjectState.Skill);
		}
		else
		{
			fsmobj.SetState(ObjectState.Attack);
		}
	}

	void pvpUpdate()
	{
		// Runs the same per-unit pass as Update, but only in the Pvp state, for which Update
		// itself returns early.
		if( StageMgr.Instance.State != StageState.Pvp ) return;

		for(var i = 0; i < SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Count; ++i)
		{
			var fsmobj = SingleTon<PlayerMgr>.Instance.PlayerTeamObject[i];
			if( fsmobj == null ) continue;
			UpdateObject(fsmobj);
		}

		for(var i = 0; i < SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Count; ++i)
		{
			var fsmobj = SingleTon<PlayerMgr>.Instance.EnemyTeamObject[i];
			if( fsmobj == null ) continue;
			UpdateObject(fsmobj);
		}
	}

	void typeDungeonUpdate()
	{
		// Same pass as pvpUpdate, but for the TypeDungeon state.
		if( StageMgr.Instance.State != StageState.TypeDungeon ) return;

		for(var i = 0; i < SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Count; ++i)
		{
			var fsmobj = SingleTon<PlayerMgr>.Instance.PlayerTeamObject[i];
			if( fsmobj == null ) continue;
			UpdateObject(fsmobj);
		}

		for(var i = 0; i < SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Count; ++i)
		{
			var fsmobj = SingleTon<PlayerMgr>.Instance.EnemyTeamObject[i];
			if( fsmobj == null ) continue;
			UpdateObject(fsmobj);
		}
	}

	void UpdateObject(FSMObject fsmobj)
	{
		// Opponents are the other team's list; a unit's spawn walk target is the opposing object
		// whose name starts with the end-point or start-point prefix for its side.
		var targetObjects = fsmobj.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.EnemyTeamObject : SingleTon<PlayerMgr>.Instance.PlayerTeamObject;
		// point of arrival
		var targetString = fsmobj.Soldier.Team == ObjectTeam.Player ? "_EndPoint" : "_StartPoint";

		// A unit acts only once its StartTime delay has run out; until then it falls through to
		// the countdowns below.
		if( fsmobj.Soldier.StartTime <= 0 )
		{
			// First activation of a waiting unit: it is shown, fades in and walks toward the
			// opposing point marker. It does not move this frame.
			if( fsmobj.Wait && fsmobj.ObjState != ObjectState.Die )
			{
				fsmobj.gameObject.SetActive(true);
				fsmobj.Soldier.StartTime = 0;

				fsmobj.Fade = ObjectFade.FadeInStart;
				// If no opposing object has the prefix, WalkTarget and state stay unchanged and
				// Move later picks the nearest living opponent.
				for(var i = 0 ; i < targetObjects.Count ; i++)
				{
					var target = targetObjects[i];
					if(target.name.StartsWith(targetString))
					{
						fsmobj.WalkTarget = target;
						fsmobj.SetState(ObjectState.Walk);
						break;
					}
				}
				fsmobj.Wait = false;
				return;

			}

			// 죽지 않았을 경우와 wait이 false역
			// 결국 일반적일 경우
			if( fsmobj.Soldier.DB.Type != SoldierType.TOWER && fsmobj.ObjState != ObjectState.Die )
			{
				// Towers never move or scan for targets here; they and dead units fall through to
				// the revival and timer checks.
				Move(fsmobj, targetObjects );
				return;
			}
		}

		// Revival applies only to player-team units marked Wait by the death handler in OnAction,
		// once RevivalTime has counted down to zero.
		if( fsmobj.Soldier.RevivalTime <= 0  && fsmobj.Soldier.Team == ObjectTeam.Player && fsmobj.ObjState == ObjectState.Die && fsmobj.Wait )
		{
			Debug.Log("Revival!!!! : " + fsmobj.name);
			fsmobj.Wait = false;
			fsmobj.Soldier.StartTime = 0;
			fsmobj.gameObject.SetActive(true);
			fsmobj.Fade = ObjectFade.FadeInStart;

			for(var i = 0 ; i < targetObjects.Count ; i++)
			{
				var target = targetObjects[i];
				if(target.name.StartsWith(targetString))
				{
					fsmobj.WalkTarget = target;
					fsmobj.SetState (ObjectState.Walk);
					break;
				}
			}

			// Attach 잔재들
			var trans = fsmobj.GetComponentInChildren<Transform>();
			// Iterating a Transform yields its direct children; this re-shows the shadow and
			// HP-bar children that the death handler hid.
			foreach(Transform t in trans)
			{
				if( t.name.StartsWith("dummy_shadow"))
				{
					t.gameObject.SetActive(true);
				}
				else if(t.name.StartsWith("dummy_hp"))
				{
					t.gameObject.SetActive(true);
				}
			}

			// Reset current HP
			fsmobj.HP = fsmobj.MaxHP;
			fsmobj.ClearHpBar ();
			// The revived unit is placed back at x = 50, keeping its y and z, with its target list
			// cleared so it starts by walking.
			fsmobj.transform.localPosition = new Vector3(50,fsmobj.transform.localPosition.y, fsmobj.transform.localPosition.z);
			fsmobj.TargetObjectList.Clear();

			fsmobj.Ani.gameObject.SetActive(true);
			return;
		}

		// StartTime counts down by frame time until the unit is released by the check above.
		if( fsmobj.Soldier.StartTime > 0 )
		{
			fsmobj.Soldier.StartTime = fsmobj.Soldier.StartTime - Time.deltaTime;
		}

		// Revival the time
		if( StageMgr.Instance.State == StageState.Start && fsmobj.ObjState == ObjectState.Die && fsmobj.Soldier.Team == ObjectTeam.Player && fsmobj.Soldier.RevivalTime > 0 && fsmobj.Wait )
		{
			// The revival countdown runs only in the Start stage state, so dead player units in
			// Pvp or TypeDungeon keep their RevivalTime.
			fsmobj.Soldier.RevivalTime = fsmobj.Soldier.RevivalTime - Time.deltaTime;
		}
	} 

	void Update()
	{
		// In Pvp or TypeDungeon one of these two calls updates the units and the check below
		// returns, so each unit is updated once per frame.
		typeDungeonUpdate();
		pvpUpdate();

		if( StageMgr.Instance.State != StageState.Start ) return;

		// Update Player Teams
		for(var i = 0; i < SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Count; ++i)
		{
			var fsmobj = SingleTon<PlayerMgr>.Instance.PlayerTeamObject[i];
			if( fsmobj == null ) continue;
			UpdateObject(fsmobj);
		}

		// Update Npc Teams
		for(var i = 0; i < SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Count; ++i)
		{
			var fsmobj = SingleTon<PlayerMgr>.Instance.EnemyTeamObject[i];
			if( fsmobj == null ) continue;
			UpdateObject(fsmobj);
		}
	}


	/// <summary>
	/// Flow of called
	/// Back ground Actions anumation -> AnimatorCallBack -> Attack -> Hit -> Effect Play.
	/// </summary>
	void OnAction(ObjectState state, object obj, int index, ObjectState anistate )
	{
		// The first argument picks the handler; for hits, the fourth argument, the animation
		// state, tells HitPlay whether to apply a normal attack or the unit's skill.
		switch(state)
		{
			case ObjectState.Hit:
			case ObjectState.HitShadow:
			case ObjectState.Etc:
			{
				FSMObject fsmobject = obj as FSMObject;
				if( fsmobject != null)
					HitPlay(state, fsmobject, index, anistate);
			}break;
			case ObjectState.Attack:
			case ObjectState.Skill:
			{
				FSMObject fsmobject = obj as FSMObject;
				if( fsmobject != null)
				{
					// Attack and Skill events play only the attacker's attached effect at DummyE1,
					// turned to its y rotation, with a sound; damage comes later from the Hit
					// events.
					AttachPlay(fsmobject.DummyE1, index, fsmobject.transform.localEulerAngles.y);
					SoundMgr.Instance.PlayOneShot(SoundType.StandAtk);
				}
			}break;
			case ObjectState.Ground:
			{
				FSMObject fsmobject = obj as FSMObject;
				if( fsmobject != null)
					GroundPlay(fsmobject, index);
			}break;
			case ObjectState.Projection:
			{
				FSMObject fsmobject = obj as FSMObject;
				if( fsmobject != null)
					ProjectionPlay(fsmobject, index);
			}break;
			case ObjectState.Arrow:
			{
				FSMObject fsmobject = obj as FSMObject;
				if( fsmobject != null)
					ArrowPlay(fsmobject, index);
			}break;
			case ObjectState.AttackEnd:
			{
				FSMObject fsmObject = obj as FSMObject;
				if( fsmObject != null )
					AttackEnd(fsmObject, state);

			}break;
			case ObjectState.SkillEnd:
			{
				FSMObject fsmObject = obj as FSMObject;
				if( fsmObject != null )
					AttackEnd(fsmObject, state);

			}break;
			case ObjectState.Die:
			{
				FSMObject fsmObject = obj as FSMObject;
				if( fsmObject == null ) return;
				// Sets the alpha of the material's _TintColor on a grey tint; the tween below
				// feeds it values from 1 to 0.
				System.Action<float> _float = (float value) =>
				{
					fsmObject.GetMaterial().SetColor( "_TintColor", new Color( 0.5f, 0.5f, 0.5f, value ) );
				};

				// The tween is given a duration of 0; its completion callback hides the unit and,
				// for player units, arms revival.
				LeanTween.value( fsmObject.gameObject, _float, 1f, 0, 0f ).setOnComplete(() =>
				{
					foreach( Transform t in fsmObject.GetComponentInChildren<Transform>() )
					{
						if(t.name.StartsWith( "dummy_shadow" ))
						{
							t.gameObject.SetActive( false );
						}
						else if( t.name.StartsWith( "dummy_hp" ) )
						{
							t.gameObject.SetActive( false );
						}
					}
					fsmObject.Ani.gameObject.SetActive( false );
					fsmObject.Fade = ObjectFade.FadeOutStart;

					// Only player-team units get RevivalTime and Wait; enemy units stay dead and
					// are never revived by UpdateObject.
					if( fsmObject.Soldier.Team == ObjectTeam.Player)
					{
						fsmObject.Soldier.RevivalTime = fsmObject.Soldier.DB.RevivalTime;
						fsmObject.Wait = true;
						foreach( var enemy in SingleTon<PlayerMgr>.Instance.EnemyTeamObject )
						{
							// Dropping the dead unit from every enemy's target list lets those
							// enemies walk and find a new target in Move.
							var remove = enemy.TargetObjectList.Remove( fsmObject );
						}
					}
				});
			}break;
		}
	}



	/* 화살 마법 */
	bool ArrowPlay(FSMObject fsmobject, int index)
	{
		// The effect record index comes with the event; with no record nothing plays and false is
		// returned.
		var effect = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);

		if( effect == null )
		{
			Debug.LogError("ProjectionPlay Error Play Effect object : " + fsmobject.name +"  Not Index : " + index);
			return false;
		}

		if( fsmobject != null)
		{
			for(var i = 0 ; i < fsmobject.TargetObjectList.Count ; i++)
			{
				var target = fsmobject.TargetObjectList[i].GetComponent<FSMObject>();

				if( target == null ) continue;
				if( target.DummyHit == null )
				{
					Debug.LogError("HitPlay Error dummy_hit Transform null object name : " + target.name);
					// A target without DummyHit stops the loop, so targets after it get no arrow.
					return false;
				}
				// Effect Play
				UnitySingleTon<EffectMgr>.Instance.ArrowPlay(effect.Name, fsmobject, target, fsmobject.CreateScale, false);
			}
		}

		return true;
	}

	/* 화염구 등 */
	bool ProjectionPlay(FSMObject fsmobject, int index)
	{
		// Same flow as ArrowPlay, using the projectile effect instead of the arrow.
		var effect = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);

		if( effect == null )
		{
			Debug.LogError("ProjectionPlay Error Play Effect object : " + fsmobject.name +"  Not Index : " + index);
			return false;
		}

		if( fsmobject != null)
		{
			for(var i = 0 ; i < fsmobject.TargetObjectList.Count ; i++)
			{
				var target = fsmobject.TargetObjectList[i].GetComponent<FSMObject>();

				if( target == null ) continue;
				if( target.DummyHit == null )
				{
					Debug.LogError("HitPlay Error dummy_hit Transform null object name : " + target.name);
					return false;
				}
				// Effect Play
				UnitySingleTon<EffectMgr>.Instance.ProjectionPlay(effect.Name, fsmobject, target, fsmobject.CreateScale, false);
			}
		}

		return true;
	}

	// 지면효과
	bool GroundPlay(FSMObject fsmobject, int index)
	{
 		var trans = fsmobject.transform;

		// initialize
		var effect = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
		if( effect == null )
		{
			Debug.LogError("GroundPlay Error Play Effect object : " + fsmobject.name +"  Not Index : " + index);
			return false;
		}

		// Returns inside the loop, so only the first target gets the ground effect; with no
		// targets nothing plays and true is still returned.
		for(int i = 0 ; i < fsmobject.TargetObjectList.Count ; i++)
		{
			var target = fsmobject.TargetObjectList[i].GetComponent<FSMObject>();
			UnitySingleTon<EffectMgr>.Instance.GroundPlay(effect.Name, target, fsmobject.Soldier.Team );
			return true;
		}

		return true;

	}

	// 이펙트 붙이기(예 : 도상 장착마법)
	public bool AttachPlay( Transform targetTrans, int index, float AngleY )
	{
		// Returns false without playing when there is no anchor transform or no effect record for
		// the index.
		if( targetTrans == null )
		{
			return false;
		}

		var dbEffect = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
		if( dbEffect == null )
		{
			return false;
		}

		UnitySingleTon<EffectMgr>.Instance.AttachPlay(dbEffect.Name, targetTrans.gameObject, AngleY);
		return true;
	}
		
	/// <summary>
	/// Rolls damage as attack * atkPercent / 100, then shifts it up or down by a random 0..25
	/// percent, splits it across hitCnt hits, and applies the skill and critical multipliers.
	/// Example: attack 1000, atkPercent 300, rd 10 gives 3000 plus or minus 300, and hitCnt 3 then
	/// gives 1100 or 900 per hit. A hitCnt of 0 divides by zero.
	/// </summary>
	private void DamageCalc(BigInteger attack, int atkPercent, int hitCnt, bool critical, int criticalDamagePercent, int skillDamagePercent, ref BigInteger damage, ref string damagetext)
	{
		damage = attack * atkPercent / 100;
		int rd = Constant.staticRandom.Next(0,26);
		var gap = ( damage * rd ) / 100;
		if(Constant.staticRandom.Next(0,2) == 0)
		{
			damage = damage + gap;
		}
		else
		{
			damage = damage - gap;
		}
		damage = damage / hitCnt;
		// atkPercent is the percent of attack dealt: skill calls pass skill.Value, so 150 deals one
		// and a half times attack. A normal attack passes 100 and no SkillDamage, so the bonus
		// below goes to skills alone.
		if( skillDamagePercent != 0 )
		{
			// Adds SkillDamage percent on top: 20 gives 1.2 * 100 = 120, so damage becomes damage
			// * 120 / 100. The float product is cut to an int first.
			float per = (1 + ((float)skillDamagePercent)/100.0f);                                                         
			per = per * 100;
			int result = (int) per;
			damage = (damage * result);
			damage = damage / 100;
		}
		if( critical )
		{
			// A critical deals 150 percent plus CriticalDamage percent: 50 gives 200, doubling the
			// damage; 0 gives 1.5 times.
			float per = (1.5f + ((float)criticalDamagePercent)/100.0f);
			per = per * 100;
			int result = (int) per;
			damage = (damage * result);
			damage = damage / 100;
			damagetext = "Critical";
		}
	}
		
	/// <summary>
	/// Flow of called
	/// Back ground Actions anumation -> AnimatorCallBack -> Attack -> Hit -> Effect Play.
	/// </summary>
	bool HitPlay(ObjectState state, FSMObject fsmobject, int index, ObjectState anistate)
	{
		// Parameter Error
		if( fsmobject == null )
		{
			Log.Info("HitPlay fsmobject null");
			return false;
		}

		// Currently no target
		if( fsmobject.TargetObjectList.Count == 0 )
		{
			Log.Info("타겟 이미 Die 또는 없음.");
			return false;
		}

		// I'm already dead
		if( fsmobject.ObjState == ObjectState.Die )
		{
			Log.Info("해당 오브젝트는 이미 죽었음.");
			return false;
		}

		// Effect Check
		var dbEffect = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
		if( dbEffect == null )
		{
			Log.Error("HitPlay Error Effect Not Index : " + index);
			return false;
		}

		// Critical is a percent chance: a roll in 0 to 100 below NowStatus.Critical, e.g. Critical
		// 15 succeeds on about 15 percent of hits.
		float pro = UnityEngine.Random.Range(0f, 100f );
		bool critical = false;
		// Critical
		int criticalDamagePercent = (int)fsmobject.NowStatus.CriticalDamage;
		// Skill Damage
		int skillDamagePercent = (int)fsmobject.NowStatus.SkillDamage;
		if( pro < fsmobject.NowStatus.Critical )
		{
			critical = true;
		}
		BigInteger damage = null;
		string damagetext = string.Empty;

		if( anistate == ObjectState.Skill )
		{
			// Only the first entry of the soldier's skill list is used for every skill hit.
			var skill = SingleTon<DBMgr>.Instance.Get<DBSkill>( fsmobject.Soldier.DB.Skill[0] );
			if( skill == null )
			{
				Log.Error("1번 스킬 없음 심각한 에러 : " + fsmobject.Soldier.DB.Skill[0]);
				return false;
			}

			switch( skill.Type )
			{
				case SkillType.Attack_OneShortDistance:
				case SkillType.Attack_OneLongDistance:
				{
					if( fsmobject.TargetObjectList.Count == 0 )
					{
						Log.Error("타겟 없음. Error");
						return false;
					}
					// Single-target skills hit only the first entry of the target list, anchored
					// at its DummyHit.
					var target = fsmobject.TargetObjectList[0];
					DamageCalc(fsmobject.NowStatus.Attack, (int)skill.Value, fsmobject.Soldier.DB.SkillHitCnt , critical, criticalDamagePercent, skillDamagePercent, ref damage, ref damagetext);
					target.SetDamage( damage, damagetext );
					UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyHit.gameObject, target.CreateScale, true);
				}break;
				case SkillType.Attack_Screen:
				case SkillType.Attack_StraightLine:
				{
					var targets = fsmobject.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.EnemyTeamObject : SingleTon<PlayerMgr>.Instance.PlayerTeamObject;
					// Damage is rolled once, so every living non-tower opponent takes the same
					// amount.
					DamageCalc(fsmobject.NowStatus.Attack, (int)skill.Value, fsmobject.Soldier.DB.SkillHitCnt , critical, criticalDamagePercent, skillDamagePercent, ref damage, ref damagetext);
					foreach(var target in targets)
					{
						if(target.ObjState == ObjectState.Die) continue;
						if( target.Soldier.DB.Type == SoldierType.TOWER) continue;
						target.SetDamage( damage, damagetext );
						UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyHit.gameObject, target.CreateScale, true);
					}
				}break;
				// Heal
				case SkillType.Heal_One:
				{
					var targets = fsmobject.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.PlayerTeamObject : SingleTon<PlayerMgr>.Instance.EnemyTeamObject;
					// Sorted by HpPercent ascending, so the first living ally, the one with the
					// lowest HP share, is healed and the loop breaks.
					var objs = targets.Cast<FSMObject>().OrderBy( fsmObj => fsmObj.HpPercent);
					// Heal amounts use the same DamageCalc as attacks, so attack, skill.Value,
					// SkillDamage and a critical all raise them.
					DamageCalc(fsmobject.NowStatus.Attack, (int)skill.Value, fsmobject.Soldier.DB.SkillHitCnt , critical, criticalDamagePercent, skillDamagePercent,  ref damage, ref damagetext);
					foreach(var target in objs)
					{
						if(target.ObjState == ObjectState.Die) continue;
						target.SetHeal( damage, damagetext );
						UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyShadow.gameObject, target.CreateScale, false);
						break;
					}
				}break;
				case SkillType.Heal_All:
				{
					var targets = fsmobject.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.PlayerTeamObject : SingleTon<PlayerMgr>.Instance.EnemyTeamObject;
					DamageCalc(fsmobject.NowStatus.Attack, (int)skill.Value, fsmobject.Soldier.DB.SkillHitCnt , critical, criticalDamagePercent, skillDamagePercent, ref damage, ref damagetext);
					foreach(var target in targets)
					{
						if(target.ObjState == ObjectState.Die) continue;
						target.SetHeal( damage, damagetext );
						UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyHit.gameObject, target.CreateScale, true);
					}
				}break;
				case SkillType.Heal_Me:
				{	
					var percent = (int)skill.Value;
					
					// Heal_Me restores a share of MaxHP instead: MaxHP 2000 with skill.Value 30
					// heals 600, shown as that number.
					damage = (fsmobject.MaxHP * percent) / 100;
					damagetext = Util.ParseString(damage);
					fsmobject.SetHeal( damage, damagetext );
					UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, fsmobject.DummyShadow.gameObject, fsmobject.CreateScale, false);

				}break;
				case SkillType.Captivate_One:
				{
					if( fsmobject.TargetObjectList.Count == 0 )
					{
						Log.Error("Captivate_One 타겟 없음.");
						return false;
					}

					var fsmobj = fsmobject.TargetObjectList[0];
					// skill.Value is passed as the debuff amount; Move keeps a Captivate or Stun
					// unit in place until its DeBuffTime has passed the game time.
					fsmobj.SetDebuff( ObjectState.Captivate, skill.Value );

					UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, fsmobj.DummyShadow.gameObject, fsmobj.CreateScale, false);
				}break;
				case SkillType.Captivate_All:
				{
					var targets = fsmobject.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.EnemyTeamObject : SingleTon<PlayerMgr>.Instance.PlayerTeamObject;
					foreach( var target in targets )
					{
						if( target.ObjState == ObjectState.Die ) continue;
						// Unlike the screen-wide attack, area debuffs do not skip towers.
						target.SetDebuff( ObjectState.Captivate, skill.Value );

						UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyShadow.gameObject, target.CreateScale, false);
					}
				}break;
				case SkillType.Stun_One:
				{
					if( fsmobject.TargetObjectList.Count == 0 )
					{
						Log.Error("Stun_One 타겟 없음.");
						return false;
					}

					var fsmobj = fsmobject.TargetObjectList[0];
					fsmobj.SetDebuff( ObjectState.Stun, skill.Value );
					// Stun effects sit at the HP-bar anchor and also receive skill.Value.
					UnitySingleTon<EffectMgr>.Instance.Stun(dbEffect.Name, fsmobj.DummyHp.gameObject, fsmobj.CreateScale, skill.Value);
				}break;
				case SkillType.Stun_All:
				{
					var targets = fsmobject.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.EnemyTeamObject : SingleTon<PlayerMgr>.Instance.PlayerTeamObject;
					foreach( var target in targets )
					{
						if( target.ObjState == ObjectState.Die ) continue;
						target.SetDebuff( ObjectState.Stun, skill.Value );
						UnitySingleTon<EffectMgr>.Instance.Stun(dbEffect.Name, target.DummyHp.gameObject, target.CreateScale, skill.Value);
					}
				}break;

			}
		}
		else if( anistate == ObjectState.Attack )
		{
			if( fsmobject.TargetObjectList.Count == 0 )
			{
				Log.Error("일반공격 타겟 없음. Error");
				return false;
			}
			var target = fsmobject.TargetObjectList[0];
			// A normal attack uses atkPercent 100 and one hit, so its damage is only attack plus or
			// minus 25 percent, with a possible critical.
			DamageCalc(fsmobject.NowStatus.Attack, 100, 1 , critical, criticalDamagePercent, 0, ref damage, ref damagetext);
			target.SetDamage( damage, damagetext );
			// The hit event type picks the anchor for the normal attack effect: HitShadow uses the
			// shadow, Etc the HP bar, Hit the hit point.
			if( state == ObjectState.HitShadow )
			{
				UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyShadow.gameObject, target.CreateScale, true);
			}
			else if( state == ObjectState.Etc )
			{
				UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyHp.gameObject, target.CreateScale, true);
			}
			else if( state == ObjectState.Hit)
			{
				UnitySingleTon<EffectMgr>.Instance.Play(dbEffect.Name, target.DummyHit.gameObject, target.CreateScale, true);
			}
		}

		// Animation states other than Skill and Attack apply nothing but still return true.
		return true;
		
	}

	// 공격이 종료
	void AttackEnd(FSMObject fsmObject, ObjectState state)
	{
		string tarStartName;
		string enemyStartName;
		if( fsmObject.Soldier.Team == ObjectTeam.Player )
		{
			tarStartName = "_EndPoint";
			enemyStartName = "_StartPoint";
		}
		else
		{
			tarStartName = "_StartPoint";
			enemyStartName = "_EndPoint";
		}
		var targetObjects = fsmObject.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.EnemyTeamObject : SingleTon<PlayerMgr>.Instance.PlayerTeamObject;
		var currObjects = fsmObject.Soldier.Team == ObjectTeam.Player ? SingleTon<PlayerMgr>.Instance.PlayerTeamObject : SingleTon<PlayerMgr>.Instance.EnemyTeamObject;

		// Sets the attacker to Idle whenever it holds a target, removing dead ones; on the next
		// frame Move either attacks again or, with an empty list, walks on.
		for(var i = 0 ; i < fsmObject.TargetObjectList.Count; i++)
		{
			var target = fsmObject.TargetObjectList[i].GetComponent<FSMObject>();

			if( target == null ) continue;

			// Targeting Objects within dead objects
			if( target.ObjState == ObjectState.Die )
			{
				fsmObject.TargetObjectList.RemoveAt(i);
				fsmObject.SetState(ObjectState.Idle);

			}
			else
			{
				fsmObject.SetState(ObjectState.Idle);
				continue;
			}
		}
	}

}
