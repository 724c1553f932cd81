/*
 * Keeps one table from a name to a prefab slot. Initialize fills it with a fixed set of UI and
 * effect prefabs loaded at once, plus one empty slot for each soldier model and effect row read
 * from DBMgr. GetObject returns the prefab for a name, loading an empty slot from Resources on
 * first request and keeping it in the slot for later calls. Initialize must run after DBMgr has
 * its data and before any GetObject call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesMgr : UnitySingleTon<ResourcesMgr>
{
    private Dictionary<string, LoadInfo> m_ObjectPrefab;

    public AudioClip ClipBG;
    public AudioClip ClipStandAtk;

    public bool Initialize()
    {
        m_ObjectPrefab = new Dictionary<string, LoadInfo>();

        // HP_Bar
        m_ObjectPrefab.Add("HP_Bar", new LoadInfo(true, Resources.Load<GameObject>("Prefab/HP_Bar")));

        //Shadow
        m_ObjectPrefab.Add("Shadow", new LoadInfo(true, Resources.Load<GameObject>("Prefab/Shadow")));

        // Damage
        m_ObjectPrefab.Add("Damage", new LoadInfo(true, Resources.Load<GameObject>("Prefab/Damage")));

        //Gold_Drop_Panel
        m_ObjectPrefab.Add("Gold Drop Panel", new LoadInfo(true, Resources.Load<GameObject>("Prefab/Gold Drop Panel")));

        //Level Up Panel
        m_ObjectPrefab.Add("Level Up Panel", new LoadInfo(true, Resources.Load<GameObject>("Prefab/Level Up Panel")));

        //Goods_Plus_Panel
        m_ObjectPrefab.Add("Goods Plus Panel", new LoadInfo(true, Resources.Load<GameObject>("Prefab/Goods Plus Panel")));

        //Gold_Move
        m_ObjectPrefab.Add("Gold Move", new LoadInfo(true, Resources.Load<GameObject>("Prefab/Gold Move")));

        //Global-NewDragon
        m_ObjectPrefab.Add("Global-NewDragon", new LoadInfo(true, Resources.Load<GameObject>("Effect/Card/Global-NewDragon")));

        //Global-Bre
        m_ObjectPrefab.Add("Global-Bre", new LoadInfo(true, Resources.Load<GameObject>("Effect/Card/Global-Bre")));

        //Efx-Hit
        m_ObjectPrefab.Add("Efx-Hit", new LoadInfo(true, Resources.Load<GameObject>("Effect/Efx-Hit")));

        //Efx-QuestUpgrade
        m_ObjectPrefab.Add("Efx-QuestUpgrade", new LoadInfo(true, Resources.Load<GameObject>("Effect/Efx-QuestUpgrade")));

        //Efx-Revival
        m_ObjectPrefab.Add("Efx-Revival", new LoadInfo(true, Resources.Load<GameObject>("Effect/Efx-Revival")));

        //Efx-Hamer
        m_ObjectPrefab.Add("Efx-Hamer", new LoadInfo(true, Resources.Load<GameObject>("Effect/Efx-Hamer")));

        // Soldier and effect prefabs are registered here but not loaded. Dictionary.Add throws on
        // a repeated key, so every model name and effect name must differ from each other and from
        // the fixed keys above.
        foreach (DBSoldier soldier in SingleTon<DBMgr>.Instance.GetAll<DBSoldier>().Values)
        {
            m_ObjectPrefab.Add(soldier.ModelName, new LoadInfo(false, null));
        }

        foreach (DBEffect effect in SingleTon<DBMgr>.Instance.GetAll<DBEffect>().Values)
        {
            m_ObjectPrefab.Add(effect.Name, new LoadInfo(false, null));
        }

        return true;
    }

    /// <summary>
    /// 오직 오브젝트풀에서만 사용용
    /// </summary>
    public GameObject GetObject(string name, ResourcesType type = ResourcesType.None)
    {
        // The name must be a key registered in Initialize, since value stays null otherwise.
        LoadInfo value = null;
        m_ObjectPrefab.TryGetValue(name, out value);

        if (false == value.IsLoad)
        {
            string _type = string.Empty;
            // Only Soldier and Effect pick a folder, so a name registered without a prefab needs
            // one of them. For example, name "Knight" with Soldier loads "Prefab/Object/Knight".
            if (ResourcesType.Soldier == type)
                _type = "Prefab/Object/" + name;
            else if (ResourcesType.Effect == type)
                _type = "Effect/Prefab/" + name;

            value.GameObj = Resources.Load<GameObject>(_type);
            // Marking the slot loaded means later calls return the stored GameObj without touching
            // Resources again.
            value.IsLoad = true;
        }
        return value.GameObj;
    }


    /// <summary>
    /// 오직 오브젝트풀에서만 사용용
    /// </summary>
    public class LoadInfo
    {
        public bool IsLoad;
        public GameObject GameObj;

        public LoadInfo(bool isload, GameObject gameobj)
        {
            IsLoad = isload;
            GameObj = gameobj;
        }
    }
}
