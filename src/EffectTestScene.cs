/*
 * Test scene for previewing soldier models and their effects. Awake loads the database, resources
 * and effect manager, and Start builds one button per soldier record that has a loaded model.
 * Clicking a soldier button stores it as the player, and the create button or key 7 spawns that
 * player next to a fixed target model, placed at the player's attack range. The attack and skill
 * buttons put the player's FSMObject into those states. UpdateAction, filled once by InitAction,
 * maps each state callback to an effect played on the player or the target. The player and target
 * objects are shared by all of these paths, so CreateObject must run before the play buttons are
 * used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectTestScene : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so that the soldier buttons, which hold no reference to the scene, can reach it
    /// from their click handler. A second instance would overwrite it.
    /// </summary>
    public static EffectTestScene Instance;

    /// <summary>
    /// Binds one soldier button to its record: the label shows the model name, and a click makes
    /// that record the player soldier through SelectSoldier. The label must be non-null, because
    /// the constructor writes to it at once.
    /// </summary>
    public class UITestSoldier
    {
        public UISprite Sprite = null;
        public UILabel Label = null;
        public DBSoldier DB = null;

        public UITestSoldier(UISprite sprite, UILabel label, DBSoldier db)
        {
            Sprite = sprite;
            Label = label;
            DB = db;

            Label.text = DB.ModelName;

            UIEventListener.Get(Sprite.gameObject).onClick = OnClickSprite;
        }

        void OnClickSprite(GameObject obj)
        {
            EffectTestScene.Instance.SelectSoldier(DB);
        }
    }

    List<UITestSoldier> m_UITestSoldier = null;
    GameObject m_World = null;
    GameObject m_PlayerObj = null;
    /// <summary>
    /// Chosen by clicking a soldier button. CreateObject needs it set before it runs.
    /// </summary>
    public DBSoldier m_PlaySoldierDB = null;
    GameObject m_TargetObj = null;
    /// <summary>
    /// Set in Start to the record whose model name is tedy1, or the last such record if several
    /// match. CreateObject always spawns it as the enemy.
    /// </summary>
    public DBSoldier m_TargetSoldierDB = null;
    UITable m_Table = null;
    UILabel m_SelectLabel = null;

    /// <summary>
    /// Awake runs before Start, so the database and resource managers are ready when Start filters
    /// soldiers by their model. The database is initialized before it is loaded.
    /// </summary>
    void Awake()
    {
        Instance = this;

        Screen.orientation = ScreenOrientation.Portrait;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.SetResolution(720, 1280, true);
        Application.targetFrameRate = 60;

        SingleTon<DBMgr>.Instance.Initialize();
        SingleTon<DBMgr>.Instance.LoadDataBase();
        UnitySingleTon<ResourcesMgr>.Instance.Initialize();

        UnitySingleTon<EffectMgr>.Instance.Initialize();
    }

    // Use this for initialization
    void Start()
    {
        // Gathers this object and its active descendants, then binds scene parts by exact name, so
        // a renamed child is left unbound without any error. The three buttons share
        // OnClickSprite, which dispatches on the clicked object's name.
        Transform[] allChildren = transform.GetComponentsInChildren<Transform>();

        foreach (var v in allChildren)
        {
            switch (v.name)
            {
                case "World":
                    m_World = v.gameObject;
                    break;
                case "Table":
                    m_Table = v.GetComponent<UITable>();
                    break;
                case "Select Label":
                    m_SelectLabel = v.GetComponent<UILabel>();
                    break;
                case "Create Object Sprite":
                    UIEventListener.Get(v.gameObject).onClick = OnClickSprite;
                    break;
                case "Play Attack Sprite":
                    UIEventListener.Get(v.gameObject).onClick = OnClickSprite;
                    break;
                case "Play Skill Sprite":
                    UIEventListener.Get(v.gameObject).onClick = OnClickSprite;
                    break;
                default:
                    break;
            }
        }

        m_UITestSoldier = new List<UITestSoldier>();

        var prefab = Resources.Load<GameObject>("EffectTest/SlicedSprite");

        // A soldier record gets a button unless its type is None or ResourcesMgr returns no
        // soldier model for its name, which would leave CreateObject nothing to instantiate.
        foreach (var v in SingleTon<DBMgr>.Instance.GetAll<DBSoldier>().Values)
        {
            if (v.Type == SoldierType.None)
                continue;

            if (UnitySingleTon<ResourcesMgr>.Instance.GetObject(v.ModelName, ResourcesType.Soldier) == null)
                continue;

            Debug.Log(v.ModelName);

            if (v.ModelName == "tedy1")
                m_TargetSoldierDB = v;

            var temp = Instantiate(prefab);
            // Assigning parent this way keeps the world transform, so the scale is reset to one
            // afterwards to undo the table's scaling.
            temp.transform.parent = m_Table.transform;
            temp.transform.localScale = Vector3.one;

            var sprite = temp.GetComponent<UISprite>();
            var label = temp.GetComponentInChildren<UILabel>();

            var ui = new UITestSoldier(sprite, label, v);

        }

        InitAction();
    }

    public void SelectSoldier(DBSoldier db)
    {
        m_PlaySoldierDB = db;

        m_SelectLabel.text = string.Format("Select [{0}]", m_PlaySoldierDB.ModelName);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            CreateObject();
        }
    }

    /// <summary>
    /// Attack and Skill need a player created by CreateObject first.
    /// </summary>
    void OnClickSprite(GameObject obj)
    {
        switch (obj.name)
        {
            case "Create Object Sprite":
                CreateObject();
                break;
            case "Play Attack Sprite":
                m_PlayerObj.GetComponent<FSMObject>().SetState(ObjectState.Attack);
                break;
            case "Play Skill Sprite":
                m_PlayerObj.GetComponent<FSMObject>().SetState(ObjectState.Skill);
                break;
        }
    }
    Transform startPos = null;

    /// <summary>
    /// Replaces any previous pair, so repeated presses leave one player and one target from this
    /// method. It needs a scene object named startPos, a selected player record and the tedy1
    /// target record.
    /// </summary>
    void CreateObject()
    {
        ClearObject();

        startPos = GameObject.Find("startPos").GetComponent<Transform>();

        m_PlayerObj = Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject(m_PlaySoldierDB.ModelName, ResourcesType.Soldier)) as GameObject;
        // After parenting, the prefab's x scale is reapplied to all three axes at the World
        // origin. For example, a prefab scaled (0.5, 0.6, 1) ends up at (0.5, 0.5, 0.5).
        float scale = m_PlayerObj.transform.localScale.x;
        float scale2 = scale;
        m_PlayerObj.transform.parent = m_World.transform;
        m_PlayerObj.transform.localPosition = Vector3.zero;
        m_PlayerObj.transform.localScale = new Vector3(scale2, scale2, scale2);
        m_PlayerObj.name = m_PlayerObj.name + "[player]";
        // The model must have a child named dummy_shadow, because its height decides how far the
        // whole model is moved.
        Transform shadow = null;
        Transform[] allChildren = m_PlayerObj.GetComponentsInChildren<Transform>();
        foreach(var a in allChildren)
        {
            if (a.name == "dummy_shadow")
            {
                shadow = a;
                break;
            }
        }
        // Moves the model vertically so that its shadow point sits at the height of startPos. With
        // startPos at y = -2 and dummy_shadow at y = -0.5, t = -1.5 and the model drops by 1.5.
        float t = startPos.transform.position.y - shadow.transform.position.y;
        Debug.Log("t : " + t);
        m_PlayerObj.transform.position = new Vector3(m_PlayerObj.transform.position.x, m_PlayerObj.transform.position.y + t, m_PlayerObj.transform.position.z);
        ShadowSetting(m_PlayerObj);

        // The FSMObject is added at runtime and initialized with TestInitialize before any state
        // is set on it.
        FSMObject fsm = m_PlayerObj.AddComponent<FSMObject>();
        fsm.TestInitialize();

        m_TargetObj = Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject(m_TargetSoldierDB.ModelName, ResourcesType.Soldier)) as GameObject;
        scale = m_TargetObj.transform.localScale.x;
        scale2 = scale;
        m_TargetObj.transform.parent = m_World.transform;
        m_TargetObj.transform.localPosition = Vector3.zero;
        m_TargetObj.transform.localScale = new Vector3(scale2, scale2, scale2);
        m_TargetObj.name = m_TargetObj.name + "[enemy]";
        Transform shadow2 = null;
        Transform[] allChildren2 = m_TargetObj.GetComponentsInChildren<Transform>();
        foreach (var a in allChildren2)
        {
            if (a.name == "dummy_shadow")
            {
                shadow2 = a;
                break;
            }
        }
        float t2 = startPos.transform.position.y - shadow2.transform.position.y;
        Debug.Log("t : " + t2);
        m_TargetObj.transform.position = new Vector3(m_TargetObj.transform.position.x, m_TargetObj.transform.position.y + t2, m_TargetObj.transform.position.z);
        // After the same vertical alignment, the target is pushed along World's local x by the
        // player's AttackRange. With AttackRange 3, its local x grows by 3 from where the player
        // started.
        m_TargetObj.transform.localPosition = new Vector3(m_TargetObj.transform.localPosition.x + m_PlaySoldierDB.AttackRange, m_TargetObj.transform.localPosition.y, m_TargetObj.transform.localPosition.z);
        ShadowSetting(m_TargetObj);

        FSMObject fsm2 = m_TargetObj.AddComponent<FSMObject>();
        fsm2.TestInitialize();
        // The target model must carry a Puppet2D_GlobalControl component, and only the target is
        // flipped.
        m_TargetObj.GetComponent<Puppet2D_GlobalControl>().flip = true;
    }

    /// <summary>
    /// Attaches a Shadow resource under each child named dummy_shadow, offset (1, 1, 1) from it and
    /// scaled (12, 6, 0).
    /// </summary>
    void ShadowSetting(GameObject obj)
    {
        var allT = obj.GetComponentsInChildren<Transform>();

        for (int i = 0; i < allT.Length; ++i)
        {
            if (allT[i].name == "dummy_shadow")
            {
                Transform t = allT[i];
                GameObject shadow = Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject("Shadow", ResourcesType.None)) as GameObject;
                shadow.transform.parent = t;
                shadow.transform.localPosition = Vector3.one;
                shadow.transform.localScale = new Vector3(12.0f, 6.0f, 0.0f);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the fields are cleared now to keep later
    /// calls from reaching the old objects through them.
    /// </summary>
    void ClearObject()
    {
        if (m_PlayerObj != null)
        {
            Destroy(m_PlayerObj);
            m_PlayerObj = null;
        }

        if (m_TargetObj != null)
        {
            Destroy(m_TargetObj);
            m_TargetObj = null;
        }
    }

    /// <summary>
    /// Callback arguments are a state, the FSMObject that raised it as object, and an index that
    /// most states treat as a DBEffect id.
    /// </summary>
    public Action<ObjectState, object, int> UpdateAction;
    /// <summary>
    /// Each call adds one more handler. Start calls it once, and a second call would make every
    /// state run its handling twice.
    /// </summary>
    public void InitAction()
    {
        UpdateAction += (state, obj, index) =>
        {
            // Attack and Skill pass the index to BattleMgr together with the sender's DummyE1 and
            // y rotation. AttackEnd and SkillEnd always return the player to Idle, not the sender.
            switch (state)
            {
                case ObjectState.Attack:
                case ObjectState.Skill:
                    {
                        FSMObject fsm = obj as FSMObject;
                        UnitySingleTon<BattleMgr>.Instance.AttachPlay(fsm.DummyE1, index, fsm.transform.localEulerAngles.y);
                    }
                    break;
                case ObjectState.AttackEnd:
                case ObjectState.SkillEnd:
                    m_PlayerObj.GetComponent<FSMObject>().SetState(ObjectState.Idle);
                    break;
                case ObjectState.Hit:
                    {
                        // Hit, HitShadow and Etc play the effect on the target's hit, shadow or hp
                        // dummy at the target's CreateScale, whoever raised the state. A missing
                        // record is logged, and return ends only this handler call.
                        DBEffect db = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
                        if (db == null)
                        {
                            Log.Error("HitPlay Error Effect Not Index : " + index);
                            return;
                        }

                        FSMObject fsm = m_TargetObj.GetComponent<FSMObject>();
                        UnitySingleTon<EffectMgr>.Instance.Play(db.Name, fsm.DummyHit.gameObject, fsm.CreateScale, true);

                        Debug.Log(DateTime.Now);
                    }
                    break;
                case ObjectState.HitShadow:
                    {
                        DBEffect db = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
                        if (db == null)
                        {
                            Log.Error("HitShadow Error Effect Not Index : " + index);
                            return;
                        }

                        FSMObject fsm = m_TargetObj.GetComponent<FSMObject>();
                        UnitySingleTon<EffectMgr>.Instance.Play(db.Name, fsm.DummyShadow.gameObject, fsm.CreateScale);
                    }
                    break;
                case ObjectState.Etc:
                    {
                        DBEffect db = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
                        if (db == null)
                        {
                            Log.Error("Etc Error Effect Not Index : " + index);
                            return;
                        }

                        FSMObject fsm = m_TargetObj.GetComponent<FSMObject>();
                        UnitySingleTon<EffectMgr>.Instance.Play(db.Name, fsm.DummyHp.gameObject, fsm.CreateScale);
                    }
                    break;
                // Projection and Arrow play from the sender toward the target, and they stop if
                // the target has no FSMObject or no DummyHit.
                case ObjectState.Projection:
                    {
                        DBEffect db = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
                        if (db == null)
                        {
                            Log.Error("Projection Error Effect Not Index : " + index);
                            return;
                        }
                        FSMObject fsm = obj as FSMObject;
                        FSMObject target = m_TargetObj.GetComponent<FSMObject>();

                        if (target == null)
                            return;

                        if (target.DummyHit == null)
                        {
                            Log.Error("HitPlay Error dummy_hit Transform null object name : " + target.name);
                            return;
                        }

                        UnitySingleTon<EffectMgr>.Instance.ProjectionPlay(db.Name, fsm, target, fsm.CreateScale);
                    }
                    break;
                case ObjectState.Arrow:
                    {
                        DBEffect db = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
                        if (db == null)
                        {
                            Log.Error("Projection Error Effect Not Index : " + index);
                            return;
                        }
                        FSMObject attackFSM = obj as FSMObject;
                        FSMObject target = m_TargetObj.GetComponent<FSMObject>();

                        if (target == null)
                            return;

                        if (target.DummyHit == null)
                        {
                            Log.Error("HitPlay Error dummy_hit Transform null object name : " + target.name);
                            return;
                        }

                        UnitySingleTon<EffectMgr>.Instance.ArrowPlay(db.Name, attackFSM, target, attackFSM.CreateScale);
                    }
                    break;
                // Ground plays the effect against the target with ObjectTeam.Player.
                case ObjectState.Ground:
                    {
                        DBEffect db = SingleTon<DBMgr>.Instance.Get<DBEffect>(index);
                        if (db == null)
                        {
                            Log.Error("Ground Error Effect Not Index : " + index);
                            return;
                        }
                        FSMObject attackFSM = obj as FSMObject;
                        FSMObject target = m_TargetObj.GetComponent<FSMObject>();

                        UnitySingleTon<EffectMgr>.Instance.GroundPlay(db.Name, target, ObjectTeam.Player);
                    }
                    break;
            }
        };
    }
}
