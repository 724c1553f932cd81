/// <summary>
/// Battle unit extending FSMBase with hit points, a status block, an HP bar and named child
/// transforms used as effect anchors. Initialize must run before SetDamage or SetHeal: it finds the
/// HP_Bar slider and dummy children, picks the unit's status and fills HP to MaxHP. SetDamage and
/// SetHeal change HP and mirror it as a 0–1 fraction on the bar. A fatal hit sets Die once and may
/// scatter pooled gold for enemies. When the unit is a start or end point, it also opens its
/// portal, idles the other side and settles the match through PlayerMgr or StageMgr. Update runs
/// the tint fades.
/// </summary>
public class FSMObject : FSMBase
{


    public FSMObject WalkTarget { get; set; }      // 이동할 곳
    /// <summary>
    /// Recreated empty by both Initialize and TestInitialize.
    /// </summary>
    public System.Collections.Generic.List<FSMObject> TargetObjectList;

    /// <summary>
    /// Material whose _TintColor alpha Update animates. When it is null, a requested fade is
    /// cancelled instead of run.
    /// </summary>
    private UnityEngine.Material m_Material;
    public ObjectFade Fade;
    /// <summary>
    /// Tint alpha: Initialize sets 0 or 1, and the fades keep it between 0 and 0.5.
    /// </summary>
    private float m_FadeAlpha;

    /// <summary>
    /// Found by name prefix in Initialize. SetHeal, SetDamage, ClearHpBar and HpPercent all use it,
    /// so it must be found before any of them runs.
    /// </summary>
    private UISlider m_HpBar;     // 체력 UI 바
    /// <summary>
    /// SetHeal caps HP at MaxHP, but SetDamage leaves it free to go below zero.
    /// </summary>
    public BigInteger HP { get; set; }
    /// <summary>
    /// Taken from NowStatus.Hp at Initialize and used as the divisor for the bar fraction.
    /// </summary>
    public BigInteger MaxHP { get; set; }
    public SoldierCellData Soldier { get; set; }
    public SoldierCellData.SoldierStatus NowStatus { get; set; }
    public int Index { get; set; }
    public bool Wait { get; set; }

    // 히트 시 이펙트를 주기 위한 더미 핸들
    public UnityEngine.Transform DummyHit { get; private set; }
    /// <summary>
    /// Damage and heal numbers pop up at this transform's position.
    /// </summary>
    public UnityEngine.Transform DummyHp { get; private set; }
    public UnityEngine.Transform DummyE1 { get; private set; }
    /// <summary>
    /// Gold dropped by a dying enemy starts from this transform's position.
    /// </summary>
    public UnityEngine.Transform DummyShadow { get; private set; }

    /// <summary>
    /// Hidden when found. A dying start or end point shows it and hides PortalClose, so point units
    /// need both.
    /// </summary>
    public UnityEngine.GameObject PortalOpen { get; private set; }
    public UnityEngine.GameObject PortalClose { get; private set; }

    /// <summary>
    /// Local scale recorded at the end of the child scan.
    /// </summary>
    public UnityEngine.Vector3 CreateScale { get; private set; }

    /// <summary>
    /// Game time at which a Captivate or Stun set by SetDebuff ends.
    /// </summary>
    public System.DateTime DeBuffTime;

    /// <summary>
    /// fade true starts the tint alpha at 0, false at 1. pvp selects the player's PvpStatus and,
    /// for other teams, forces level 1 instead of the soldier's level. Fade itself is left at None,
    /// so no fade runs until a caller sets a Start state.
    /// </summary>
    public virtual void Initialize(SoldierCellData soldier, UnityEngine.Material material, bool fade = true, bool pvp = false)
    {
        WalkTarget = null;
        Fade = ObjectFade.None;

        TargetObjectList = new System.Collections.Generic.List<FSMObject>();

        // Every child slider is checked, so if several names start with HP_Bar, the last one found
        // is kept.
        UISlider[] list = GetComponentsInChildren<UISlider>();
        foreach (var bar in list)
        {
            if (bar.name.StartsWith("HP_Bar"))
            {
                m_HpBar = bar;
            }
        }

        Soldier = soldier;

        if (soldier.Team == ObjectTeam.Player)
        {
            if (pvp == false)
            {
                NowStatus = soldier.Status;
            }
            else
            {
                NowStatus = soldier.PvpStatus;
            }
        }
        else
        {
            int level = 1;
            if (pvp == false)
            {
                level = soldier.Level;
            }

            BigInteger HP = new BigInteger(0);
            BigInteger ATK = new BigInteger(0);

            // Level row that scales the soldier's base HP and attack.
            var BigValue = SingleTon<DBMgr>.Instance.Get<DBLevel>(level);

            // Below level 100, S_Inc is parsed culture-independently, scaled by 100 and truncated
            // to a whole percent. For example, S_Inc "1.25" gives 125, and a base HP of 200
            // becomes 200 * 125 / 100 = 250.
            if (level < 100)
            {
                float temp = float.Parse(BigValue.S_Inc, System.Globalization.CultureInfo.InvariantCulture) * 100;
               

                HP = (BigInteger)(soldier.DB.Hp * (int)temp / 100);
                ATK = (BigInteger)(soldier.DB.Attack * (int)temp / 100);
            }
            else
            {
                // From level 100 on, the base values are multiplied by the row's BigInc instead,
                // in BigInteger arithmetic.
                HP = (BigInteger)soldier.DB.Hp * BigValue.BigInc;
                ATK = (BigInteger)soldier.DB.Attack * BigValue.BigInc;
            }
                

            // Besides the scaled attack and HP, only critical, attack speed and move speed come
            // from the DB; every other slot is 0.
            NowStatus = new SoldierCellData.SoldierStatus(ATK, HP, soldier.DB.Critical, 0.0f, soldier.DB.AttackSpeed, soldier.DB.MoveSpeed, 0.0f, 0.0f, 0.0f);


        }

        // Both team paths end here, so every unit starts at full health.
        MaxHP = NowStatus.Hp;
        HP = MaxHP;

        m_Material = material;
        if (fade == true)
        {
            m_FadeAlpha = 0.0f;
        }
        else
        {
            m_FadeAlpha = 1.0f;
        }

        if (m_Material != null)
        {
            m_Material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, m_FadeAlpha));
        }

        // 더미 핸들 애니메이션 뒤져서 찾는다. 
        UnityEngine.Transform[] tempList = GetComponentsInChildren<UnityEngine.Transform>();

        // Each child is matched against the prefixes in this order, and a later child with the
        // same prefix overwrites an earlier one.
        foreach (var target in tempList)
        {
            if (target.name.StartsWith("dummy_hit"))
            {
                DummyHit = target;
            }
            else if (target.name.StartsWith("dummy_e1"))
            {
                DummyE1 = target;
            }
            else if (target.name.StartsWith("dummy_hp"))
            {
                DummyHp = target;
            }
            else if (target.name.StartsWith("dummy_shadow"))
            {
                DummyShadow = target;
            }
            else if (target.name.StartsWith("cfx-portal_close"))
            {
                PortalClose = target.gameObject;
            }
            else if (target.name.StartsWith("cfx-portal_open"))
            {
                PortalOpen = target.gameObject;
                PortalOpen.SetActive(false);
                // Clearing Ani makes SetDebuff return false for this unit without playing an
                // animation.
                Ani = null;
            }
        }

        CreateScale = transform.localScale;
        Wait = true;
    }

    public void ReStart()
    {
    }
    
    /// <summary>
    /// Repeats only the child scan of Initialize. Status, HP, MaxHP, material, HP bar and Wait all
    /// stay unset.
    /// </summary>
    public void TestInitialize()
    {
        Fade = ObjectFade.None;

        TargetObjectList = new System.Collections.Generic.List<FSMObject>();

        // 더미 핸들 애니메이션 뒤져서 찾는다. 
        UnityEngine.Transform[] tempList = GetComponentsInChildren<UnityEngine.Transform>();
        
        foreach (var target in tempList)
        {
            if (target.name.StartsWith("dummy_hit"))
            {
                DummyHit = target;
            }
            else if (target.name.StartsWith("dummy_e1"))
            {
                DummyE1 = target;
            }
            else if (target.name.StartsWith("dummy_hp"))
            {
                DummyHp = target;
            }
            else if (target.name.StartsWith("dummy_shadow"))
            {
                DummyShadow = target;
            }
            else if (target.name.StartsWith("cfx-portal_close"))
            {
                PortalClose = target.gameObject;
            }
            else if (target.name.StartsWith("cfx-portal_open"))
            {
                PortalOpen = target.gameObject;
                PortalOpen.SetActive(false);
                Ani = null;
            }
        }

        CreateScale = transform.localScale;

    }

    /// <summary>
    /// Only Captivate and Stun are handled; any other state changes nothing and returns true. For
    /// those two, the end time is the current game time plus time seconds, so time 3 at game time T
    /// gives T + 3 s. ObjState becomes the debuff before the Ani check, so a false return still
    /// leaves the debuff applied.
    /// </summary>
    public virtual bool SetDebuff(ObjectState debuff, float time)
    {
        switch (debuff)
        {
            case ObjectState.Captivate:
                var temp11 = SingleTon<PlayerMgr>.Instance.GameTime;
                DeBuffTime = temp11.AddSeconds(time);
                ObjState = debuff;
                if (Ani == null)
                    return false;
                // Restarts the Idle animation at normalized time 0 on layer 0.
                Ani.Play("Idle", 0, 0.0f);
                break;

            case ObjectState.Stun:
                var temp22 = SingleTon<PlayerMgr>.Instance.GameTime;
                DeBuffTime = temp22.AddSeconds(time);
                ObjState = debuff;
                if (Ani == null)
                    return false;
                Ani.Play("Idle", 0, 0.0f);
                break;
        }

        return true;
    }

    /// <summary>
    /// Adds heal, caps HP at MaxHP and returns the bar fraction from integer percent math: HP 37 of
    /// 120 gives 3700 / 120 = 30, so 0.30. A null healtext skips the popup; any other text shows a
    /// kind 2 number at DummyHp.
    /// </summary>
    public virtual float SetHeal(BigInteger heal, string healtext)
    {
        HP += heal;
        if (HP > MaxHP)
        {
            HP = MaxHP;
        }

        BigInteger t = HP * 100 / MaxHP;
        float result = t.IntValue() * 0.01f;

        m_HpBar.value = result;

        if (healtext != null)
        {
            var damageObj = UnitySingleTon<ObjectPooling>.Instance.GetObject("Damage");
            if (damageObj != null)
            {
                var damage = damageObj.GetComponent<DamageUIComponent>();

                damage.Initialize(2, healtext, DummyHp.position);

                damage.gameObject.SetActive(true);
            }
        }

        return result;
    }

    /// <summary>
    /// Only the bar is reset to full; HP keeps its value.
    /// </summary>
    public void ClearHpBar()
    {
        m_HpBar.value = 1.0f;
    }

    /// <summary>
    /// Subtracts damage and returns the new bar fraction. For example, a unit with 1000 max HP at
    /// 500 that takes 150 is left with 350, so 35 / 100 = 0.35. A negative HP shows as 0 instead of
    /// a negative fraction.
    /// </summary>
    public virtual float SetDamage(BigInteger damage, string damagetext)
    {
        HP -= damage;

        float result;

        if (HP < 0)
        {
            result = 0.0f;
        }
        else
        {
            BigInteger t = HP * 100 / MaxHP;
            result = t.IntValue() * 0.01f;
        }
        m_HpBar.value = result;

        // Only the empty string suppresses the popup, which uses kind 1 where SetHeal uses 2.
        if (damagetext != string.Empty)
        {
            var damageObj = UnitySingleTon<ObjectPooling>.Instance.GetObject("Damage");
            if (damageObj != null && DummyHp != null)
            {
                var damage1 = damageObj.GetComponent<DamageUIComponent>();

                damage1.Initialize(1, damagetext, DummyHp.position);
                damage1.gameObject.SetActive(true);
            }
        }

        // The Die check makes the death handling below run once, however many further hits arrive.
        if (HP <= 0 && ObjState != ObjectState.Die)
        {
            SetState(ObjectState.Die);

            // Gold drops only for enemies whose DB Type is not 0, and only while the stage has
            // enemy gold.
            if(Soldier.Team == ObjectTeam.Enemy && Soldier.DB.Type != 0)
            {
                if (UnitySingleTon<StageMgr>.Instance.NowStageEnemyGold != 0)
                {
                    int rand = Constant.staticRandom.Next(2, 4);

                    for (int i = 0; i < rand; i++)
                    {
                        var goldObj = UnitySingleTon<ObjectPooling>.Instance.GetObject("Gold Move");

                        if (goldObj != null)
                        {
                            var gold = goldObj.GetComponent<GoldMove>();

                            // Each coin gets its own random duration and height, plus a side
                            // chosen by coin flip with an offset of 15 to 70 units.
                            float goldTime = UnityEngine.Random.Range(1.5f, 2.0f);
                            float xPos = 0.0f;
                            float yPos = 0.0f;
                            yPos = UnityEngine.Random.Range(5.0f, 35.0f);

                            if (Constant.staticRandom.Next(0, 2) == 1)
                            {
                                xPos = UnityEngine.Random.Range(-70.0f, -15.0f);
                            }
                            else
                            {
                                xPos = UnityEngine.Random.Range(70.0f, 15.0f);
                            }


                            // The coin is moved to the shadow anchor, then shifted sideways in
                            // local space with z zeroed. GoldMove then gets the unit's position
                            // and this shifted position.
                            goldObj.transform.position = DummyShadow.transform.position;
                            goldObj.transform.localPosition = new UnityEngine.Vector3(goldObj.transform.localPosition.x + xPos, goldObj.transform.localPosition.y, 0.0f);
                            gold.Initialize(gameObject.transform.position, goldObj.transform.position, yPos, goldTime, false);
                            gold.gameObject.SetActive(true);
                        }
                    }
                }
            }


            // A dying _StartPoint is treated as a loss: the enemy team goes idle and the result is
            // routed by stage state.
            if (name.StartsWith("_StartPoint"))
            {

                PortalClose.SetActive(false);
                PortalOpen.SetActive(true);

                // Units with DB Type 0 and dead units are skipped; every other enemy returns to
                // Idle.
                foreach (var target in SingleTon<PlayerMgr>.Instance.EnemyTeamObject)
                {
                    if (target.Soldier.DB.Type == 0)
                        continue;
                    if (target.ObjState == ObjectState.Die)
                        continue;
                    target.SetState(ObjectState.Idle);
                }

                UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.point_die, 1.0f);

                if (UnitySingleTon<StageMgr>.Instance.State == StageState.Pvp)
                {
                    SingleTon<PlayerMgr>.Instance.RewardPvp(WinType.Lose);
                }
                else if (UnitySingleTon<StageMgr>.Instance.State == StageState.TypeDungeon)
                {
                    
                    SingleTon<PlayerMgr>.Instance.RewardTypeDungeon(false);

                }
                else
                {
                    // In ordinary stages a loss only starts the UI fade and records Lose. No
                    // reward method is called, unlike the win path.
                    UnitySingleTon<UIMgr>.Instance.Fade = ObjectFade.FadeInStart;
                    UnitySingleTon<StageMgr>.Instance.WinLoseType = WinType.Lose;
                }
            }
            else if (name.StartsWith("_EndPoint"))
            {
                // _EndPoint mirrors the start point with the sides swapped: player units go idle
                // and the outcome is a win.
                PortalClose.SetActive(false);
                PortalOpen.SetActive(true);

               

                foreach (var target in SingleTon<PlayerMgr>.Instance.PlayerTeamObject)
                {
                    if (target.Soldier.DB.Type == 0)
                        continue;
                    if (target.ObjState == ObjectState.Die)
                        continue;
                    target.SetState(ObjectState.Idle);
                }

                UnitySingleTon<SoundMgr>.Instance.PlayOneShot(SoundType.point_die, 1.0f);

                if (UnitySingleTon<StageMgr>.Instance.State == StageState.Pvp)
                {
                    SingleTon<PlayerMgr>.Instance.RewardPvp(WinType.Win);
                }
                else if (UnitySingleTon<StageMgr>.Instance.State == StageState.TypeDungeon)
                {
                    SingleTon<PlayerMgr>.Instance.RewardTypeDungeon(true);
                }
                else
                {
                    UnitySingleTon<UIMgr>.Instance.Fade = ObjectFade.FadeInStart;
                    UnitySingleTon<StageMgr>.Instance.WinLoseType = WinType.Win;
                    // Only the ordinary-stage win grants RewardStage, after the fade and result
                    // are set.
                    SingleTon<PlayerMgr>.Instance.RewardStage();
                }   

            }
        }

        return result;
    }

    /// <summary>
    /// Reads back the fraction last written by SetHeal or SetDamage, in steps of 0.01. Before
    /// either call, it is whatever the slider held.
    /// </summary>
    public float HpPercent
    {
        get { return m_HpBar.value; }
    }

    /// <summary>
    /// Fade moves through Start and Progress states. Because the checks are sequential ifs, a Start
    /// state sets its first alpha and begins progressing in the same frame.
    /// </summary>
    virtual protected void Update()
    {
        if (Fade == ObjectFade.None)
        {
            return;
        }

        if (Fade == ObjectFade.FadeInStart)
        {
            if (m_Material == null)
            {
                Fade = ObjectFade.None;
                return;
            }

            m_FadeAlpha = 0.0f;
            m_Material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, m_FadeAlpha));

            Fade = ObjectFade.FadeInProgress;
        }

        if (Fade == ObjectFade.FadeInProgress)
        {
            // Alpha rises by 0.7 per second and stops at 0.5, so a fade in from 0 lasts about 0.71
            // s.
            m_FadeAlpha += UnityEngine.Time.deltaTime * 0.7f;
            if (m_FadeAlpha >= 0.5f)
            {
                Fade = ObjectFade.None;
                m_FadeAlpha = 0.5f;
                m_Material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, m_FadeAlpha));
            }
            m_Material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, m_FadeAlpha));
        }

        if (Fade == ObjectFade.FadeOutStart)
        {
            if (m_Material == null)
            {
                Fade = ObjectFade.None;
                return;
            }

            m_FadeAlpha = 0.5f;
            m_Material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, m_FadeAlpha));

            Fade = ObjectFade.FadeOutProgress;
        }

        if (Fade == ObjectFade.FadeOutProgress)
        {
            // Fade out runs at the same rate, down from 0.5 to 0.
            m_FadeAlpha -= UnityEngine.Time.deltaTime * 0.7f;
            if (m_FadeAlpha <= 0.0f)
            {
                Fade = ObjectFade.None;
                m_FadeAlpha = 0.0f;
                m_Material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, m_FadeAlpha));
            }
            m_Material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, m_FadeAlpha));
        }
    }

    public UnityEngine.Material GetMaterial()
    {
        return m_Material;
    }
}
