/*
 * Computes a soldier's effective stats and its enchant and level-up costs from its DB row, its
 * level and enchant count, and the player's owned soldiers, attributes and items held in
 * PlayerMgr. Status starts from a level-scaled base looked up in DBLevel, with twenty extra levels
 * per enchant. It then sums bonuses from three sources plus the team level and applies them once.
 * Bonuses apply only when Team is Player. PvpStatus returns the unscaled DB values, and
 * CalcLevelUpPrice reads the same PlayerMgr lists to discount a price; the nested SoldierStatus
 * struct carries the results.
 */
using UnityEngine;

/// <summary>
/// 군인 셀데이터 (현재 보유 )
/// </summary>
public class SoldierCellData : IReuseCellData {
	/// <summary>
	/// Backing field for the Index property required by IReuseCellData.
	/// </summary>
	private int m_Index = 0;
	/// <summary>
	/// Row with base stats and the skill list; Status and PvpStatus dereference it, so it has to be
	/// set before either is read.
	/// </summary>
	public DBSoldier DB;
	/// <summary>
	/// Level and Enchant both feed the DBLevel lookup in Status, each enchant step counting as
	/// twenty levels.
	/// </summary>
	public int Level = 0;
	public int Enchant = 0;
	public GoodsType Type;
	public bool SlotAdd = false;
	public SoldierScrollType ScrollType = SoldierScrollType.None;
	public bool SoldOut = false;
	public int HaveSoldier = 0;
	/// <summary>
	/// Only ObjectTeam.Player receives the skill, attribute, item and team-level bonuses in Status.
	/// </summary>
	public ObjectTeam Team;
	// 설명 유무
	public bool Explan = false;
	// 보스유무
	public bool Boss = false;
	// 보스전투 시작시간
	public float StartTime = 0;
	// 보스부활까지 남은 시간
	public float RevivalTime = 0;
	public SoldierCellData () { }
	/// <summary>
	/// Enchant stays 0 here, so Status looks up DBLevel by the given level alone until Enchant is
	/// changed.
	/// </summary>
	public SoldierCellData (DBSoldier db, int level, ObjectTeam team, bool boss = false) {
		DB = db;
		Level = level;
		Team = team;
		Boss = boss;
	}
	#region IReuseCellData 멤버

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

	/// <summary>
	/// Sums every Decrease_SoldierLevelup value from attributes (Value plus UpgradeValue per level)
	/// and from items not flagged Explan (skill Value plus UpgradeValue per item level). It then
	/// divides the price by one plus that percentage. Example: a total of 25 gives 125, so a price
	/// of 1000 becomes 1000*100/125 = 800.
	/// </summary>
	public BigInteger CalcLevelUpPrice (BigInteger price) {
		float calc = 0.0f;
		for(int i = 0; i < SingleTon<PlayerMgr>.Instance.Attribute.Count; i++) {
			AttributeCellData celldata = SingleTon<PlayerMgr>.Instance.Attribute[i] as AttributeCellData;
			if(celldata == null) continue;
			if(celldata.DB.Type != SkillType.Decrease_SoldierLevelup) continue;
			calc += celldata.DB.Value + (celldata.DB.UpgradeValue * celldata.Level);
		}
		for(int i = 0; i < SingleTon<PlayerMgr>.Instance.Item.Count; i++) {
			ItemCellData celldata = SingleTon<PlayerMgr>.Instance.Item[i] as ItemCellData;
			if(celldata == null) continue;
			if(celldata.Explan == true) continue;
			DBSkill skilldb = SingleTon<DBMgr>.Instance.Get<DBSkill>(celldata.DB.SkillIndex);
			if(skilldb == null) continue;
			if(skilldb.Type != SkillType.Decrease_SoldierLevelup) continue;
			calc += skilldb.Value + (celldata.Level * skilldb.UpgradeValue);
		}
		
		// The margin becomes a whole-number percent because BigInteger division needs an integer
		// divisor; the (int) cast truncates any fraction.
		float Marin = 1.0f + (calc / 100.0f);
		Marin *= 100;
		int intMarin = (int)Marin;
		// Scaling the price by 100 first keeps the integer division accurate to the percent.
		price *= 100;
		price = price / intMarin;
		// A discount large enough to floor the result to zero still charges 1.
		if(price == 0) return 1;
		return price;
	}
	/// <summary>
	/// Soldiers consumed per enchant double from 1 at Enchant 0 to 16 at Enchant 4; any other
	/// Enchant value returns 0.
	/// </summary>
	public int EnchantNeedSoldier {
		get {
			int result = 0;
			switch(Enchant) {
			case 0:
				result = 1;
				break;
			case 1:
				result = 2;
				break;
			case 2:
				result = 4;
				break;
			case 3:
				result = 8;
				break;
			case 4:
				result = 16;
				break;
			}

			return result;
		}
	}
	/// <summary>
	/// Cost doubles the same way, from 1000 at Enchant 0 up to 16000 at Enchant 4, and is 0 outside
	/// that range.
	/// </summary>
	public int EnchantPrice {
		get {
			int result = 0;
			switch(Enchant) {
			case 0:
				result = 1000;
				break;
			case 1:
				result = 2000;
				break;
			case 2:
				result = 4000;
				break;
			case 3:
				result = 8000;
				break;
			case 4:
				result = 16000;
				break;
			}
			
			return result;
		}
	}
	/// <summary>
	/// 조합된 군인 능력치 반환
	/// </summary>
	public SoldierCellData.SoldierStatus Status {
		get {
			BigInteger hp = new BigInteger(0);
			BigInteger attack = new BigInteger(0);
			// Each enchant adds twenty levels to the lookup, so Level 15 with Enchant 2 reads
			// DBLevel row 55.
			int level = Level + (Enchant * 20);
			DBLevel leveldb = SingleTon<DBMgr>.Instance.Get<DBLevel>(level);
			// Below level 100 the multiplier is the row's S_Inc text, parsed as an
			// invariant-culture float and turned into a whole percent: "1.5" gives 150, so Hp 200
			// becomes 200*150/100 = 300. From 100 upward the BigInteger BigInc value multiplies
			// directly.
			if(level < 100) {
				float calc = float.Parse(leveldb.S_Inc, System.Globalization.CultureInfo.InvariantCulture) * 100;
				// Multiplying before dividing lets BigInteger integer division drop only the final
				// fraction.
				hp = DB.Hp * (int)calc / 100;
				attack = DB.Attack * (int)calc / 100;
			} else {
				hp = DB.Hp * leveldb.BigInc;		// 몬스터 단계 레벨링
				attack = DB.Attack * leveldb.BigInc;
			}
			
			///////////////////////////////////////////////////////////////////////
			// 스킬 능력치 취합
			float addAttack = 0.0f;
			// All sources are summed into these before anything is applied, so bonuses from
			// different sources add together rather than compound.
			float addHp = 0.0f;
			float addCritical = 0.0f;
			float addCriticalDamage = 0.0f;
			float addMoveSpeed = 0.0f;
			float addSkillDamage = 0.0f;
			float addHealRecovery = 0.0f;
			float addSkillInvoke = 0.0f;

			// 군인 특성 스킬
			if(SingleTon<PlayerMgr>.Instance.Soldier != null && Team == ObjectTeam.Player) {
				// Walks every owned soldier's skills. _All skills count for this soldier whoever
				// owns them, while _Me skills count only when the owner's DB index equals this
				// soldier's. Skill Value is used without any level scaling here.
				for(int i = 0; i < SingleTon<PlayerMgr>.Instance.Soldier.Count; i++) {
					SoldierCellData soldierCell = SingleTon<PlayerMgr>.Instance.Soldier[i] as SoldierCellData;
					if(soldierCell == null) continue;
					if(soldierCell.DB == null) continue;
					for(int j = 0; j < soldierCell.DB.Skill.Count; j ++) {
						DBSkill skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(soldierCell.DB.Skill[j]);
						// 버프로 이용
						switch(skill.Type) {
						case SkillType.Increase_Attack_All:
							addAttack += skill.Value;
							break;
						case SkillType.Increase_Attack_Me:
							if(soldierCell.DB.Index == this.DB.Index) {
								addAttack += skill.Value;
							}
							break;
						case SkillType.Increase_HP_All:
							addHp += skill.Value;
							break;
						case SkillType.Increase_HP_Me:
							if(soldierCell.DB.Index == this.DB.Index) {
								addHp += skill.Value;
							}
							break;
						case SkillType.Increase_Critical_All:
							addCritical += skill.Value;
							break;
						case SkillType.Increase_Critical_Me:
							if(soldierCell.DB.Index == this.DB.Index) {
								addCritical += skill.Value;
							}
							break;
						case SkillType.Increase_CriticalDamage_All:
							addCriticalDamage += skill.Value;
							break;
						case SkillType.Increase_CriticalDamage_Me:
							if(soldierCell.DB.Index == this.DB.Index) {
								addCriticalDamage += skill.Value;
							}
							break;
						case SkillType.Increase_SkillDamage_All:
							addSkillDamage += skill.Value;
							break;
						case SkillType.Increase_SkillDamage_Me:
							if(soldierCell.DB.Index == this.DB.Index) {
								addSkillDamage += skill.Value;
							}
							break;
						case SkillType.Increase_HealRecovery_All:
							addHealRecovery += skill.Value;
							break;
						case SkillType.Increase_HealRecovery_Me:
							if(soldierCell.DB.Index == this.DB.Index) {
								addHealRecovery += skill.Value;
							}
							break;
						case SkillType.Increase_SkillInvoke_All:
							addSkillInvoke += skill.Value;
							break;
						case SkillType.Increase_SkillInvoke_Me:
							if(soldierCell.DB.Index == this.DB.Index) {
								addSkillInvoke += skill.Value;
							}
							break;
						}
					}
				}
			}
			// 무기 강화 스킬
			if(SingleTon<PlayerMgr>.Instance.Attribute != null && Team == ObjectTeam.Player) {
				// Attribute bonuses are Value plus UpgradeValue per attribute level; only the
				// listed _All types are read, so move speed and heal recovery get nothing from
				// this source.
				foreach(AttributeCellData attributeCell in SingleTon<PlayerMgr>.Instance.Attribute) {
					if(attributeCell == null) continue;
					if(attributeCell.DB == null) continue;
					DBSkill skill = attributeCell.DB;
					switch(skill.Type) {
					case SkillType.Increase_Attack_All:
						addAttack += skill.Value + (skill.UpgradeValue * attributeCell.Level);
						break;
					case SkillType.Increase_HP_All:
						addHp += skill.Value + (skill.UpgradeValue * attributeCell.Level);
						break;
					case SkillType.Increase_Critical_All:
						addCritical += skill.Value + (skill.UpgradeValue * attributeCell.Level);
						break;
					case SkillType.Increase_CriticalDamage_All:
						addCriticalDamage += skill.Value + (skill.UpgradeValue * attributeCell.Level);
						break;
					case SkillType.Increase_SkillInvoke_All:
						addSkillInvoke += skill.Value + (skill.UpgradeValue * attributeCell.Level);
						break;
					case SkillType.Increase_SkillDamage_All:
						addSkillDamage += skill.Value + (skill.UpgradeValue * attributeCell.Level);
						break;
					}
				}
			}
			// 특성 스킬
			if(SingleTon<PlayerMgr>.Instance.Item != null && Team == ObjectTeam.Player && this.DB.Type != SoldierType.Boss) {
				// Item skills are found through each item's SkillIndex and scaled by item level;
				// soldiers whose DB type is Boss take nothing from this source.
				for(int i = 0; i < SingleTon<PlayerMgr>.Instance.Item.Count; i ++) {
					ItemCellData itemCell = SingleTon<PlayerMgr>.Instance.Item[i] as ItemCellData;
					if(itemCell == null) continue;
					if(itemCell.DB == null) continue;
					DBSkill skill = SingleTon<DBMgr>.Instance.Get<DBSkill>(itemCell.DB.SkillIndex);
					if(skill == null) continue;
					switch(skill.Type) {
					case SkillType.Increase_Attack_All:
						addAttack += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					case SkillType.Increase_HealRecovery_All:
						addHealRecovery += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					case SkillType.Increase_HP_All:
						addHp += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					case SkillType.Increase_Critical_All:
						addCritical += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					case SkillType.Increase_CriticalDamage_All:
						addCriticalDamage += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					case SkillType.Increase_SkillDamage_All:
						addSkillDamage += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					case SkillType.Increase_MoveSpeed_All:
						addMoveSpeed += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					case SkillType.Increase_SkillInvoke_All:
						addSkillInvoke += skill.Value + (skill.UpgradeValue * itemCell.Level);
						break;
					}
				}
			}
			// 팀레벨
			if(Team == ObjectTeam.Player)
				addAttack += SingleTon<PlayerMgr>.Instance.SoldierTeamLevel * 10;
			///////////////////////////////////////////////////////////////////////

			// 군인 데미지 계산
			if(addAttack != 0) {
				// By this point the team level has added ten attack percent per level. The summed
				// percent becomes a whole multiplier: addAttack 30 gives 130, so attack is
				// multiplied by 130 and then divided by 100.
				float marin = 1.0f + (addAttack / 100.0f);
				marin *= 100;
				int intMarin = (int)marin;
				attack *= intMarin;
				attack /= 100;
			}
			// 군인 체력 계산
			if(addHp != 0) {
				// HP uses the same truncated-percent scaling as attack.
				float marin = 1.0f + (addHp / 100.0f);
				marin *= 100;
				int intMarin = (int)marin;
				hp *= intMarin;
				hp /= 100;
			}

			// Critical is the DB value plus the flat bonus sum. Critical damage, skill damage,
			// heal recovery and skill invoke carry only the summed bonus, with no DB base.
			float critical = (addCritical != 0 ? this.DB.Critical + addCritical : this.DB.Critical);
			float criticalDamage = (addCriticalDamage == 0 ? 0 : addCriticalDamage);
			// Attack speed takes no bonus from any source.
			float atkSpeed = this.DB.AttackSpeed;
			float moveSpeed = (addMoveSpeed != 0 ? this.DB.MoveSpeed + addMoveSpeed : this.DB.MoveSpeed);
			float skillDamage = (addSkillDamage == 0 ? 0 : addSkillDamage);
			float healRecovery = (addHealRecovery == 0 ? 0 : addHealRecovery);
			float skillInvoke = (addSkillInvoke == 0 ? 0 : addSkillInvoke);

			if(addMoveSpeed != 0) {
				// Move speed is scaled by percent rather than added: DB 2.0 with addMoveSpeed 50
				// gives 3.0.
				moveSpeed = this.DB.MoveSpeed * (1.0f + addMoveSpeed / 100.0f);
			} else {
				moveSpeed = this.DB.MoveSpeed;
			}
			
			return new SoldierCellData.SoldierStatus(attack,
            										 hp,
            										 critical,
            										 criticalDamage,
            										 atkSpeed,
            										 moveSpeed,
													 skillDamage,
													 healRecovery,
													 skillInvoke);
		}
	}
	public SoldierCellData.SoldierStatus PvpStatus {
		get {
            // Raw DB attack and HP with no level, enchant or bonus scaling; every add value stays
            // zero, so the result is DB critical, attack speed and move speed with the bonus-only
            // fields at zero.
            BigInteger hp = this.DB.Hp;
            BigInteger attack = this.DB.Attack;
			float critical, criticalDamage, atkSpeed, moveSpeed, skillDamage, healRecovery, skillInvoke;
			float addCritical = 0.0f;
			float addCriticalDamage = 0.0f;
			float addMoveSpeed = 0.0f;
			float addSkillDamage = 0.0f;
			float addHealRecovery = 0.0f;
			float addSkillInvoke = 0.0f;
            
			critical = (addCritical != 0 ? this.DB.Critical + addCritical : this.DB.Critical);
			criticalDamage = (addCriticalDamage == 0 ? 0 : addCriticalDamage);
			atkSpeed = this.DB.AttackSpeed;
			moveSpeed = (addMoveSpeed != 0 ? this.DB.MoveSpeed + addMoveSpeed : this.DB.MoveSpeed);
			skillDamage = (addSkillDamage == 0 ? 0 : addSkillDamage);
			healRecovery = (addHealRecovery == 0 ? 0 : addHealRecovery);
			skillInvoke = (addSkillInvoke == 0 ? 0 : addSkillInvoke);

			return new SoldierCellData.SoldierStatus(attack,
            										 hp,
            										 critical,
            										 criticalDamage,
            										 atkSpeed,
            										 moveSpeed,
													 skillDamage,
													 healRecovery,
													 skillInvoke);
		}
	
	}
	/// <summary>
	/// 군인 능력치 구조체
	/// </summary>
	public struct SoldierStatus {
		public BigInteger Attack;
		public BigInteger Hp;
		public float Critical;
		public float CriticalDamage;
		public float AtkSpeed;
		public float MoveSpeed;
		public float SkillDamage;
		public float HealRecovery;
		public float SkillInvoke;

		/// <summary>
		/// Copies each argument into its field in order; callers pass attack before hp.
		/// </summary>
		public SoldierStatus(BigInteger attack, BigInteger hp, float critical, float criticaldamage, float atkspeed, float movespeed, float skilldamage, float healrecovery, float skillinvoke) {
			this.Attack = attack;
			this.Hp = hp;
			this.Critical = critical;
			this.CriticalDamage = criticaldamage;
			this.AtkSpeed = atkspeed;
			this.MoveSpeed = movespeed;
			this.SkillDamage = skilldamage;
			this.HealRecovery = healrecovery;
			this.SkillInvoke = skillinvoke;
		}
	}

	#endregion
}
