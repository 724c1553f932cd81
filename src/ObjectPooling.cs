/*
 * Keeps fixed-size pools of inactive UI effect objects under UI Root, keyed by resource name.
 * Initialize creates every pool once. GetObject hands out the first inactive instance without
 * activating it, and objects return to the pool by deactivating themselves. Pools never grow.
 */
using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// 15-05-03 ObjectPooling 클래스 추가
/// </summary>
public class ObjectPooling : UnitySingleTon<ObjectPooling>
{
    private Dictionary<string, List<GameObject>> m_Pool;

    public bool Initialize()
    {
        // Needs a GameObject named "UI Root" in the scene.
        transform.parent = GameObject.Find("UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        m_Pool = new Dictionary<string, List<GameObject>>();

        Add("Damage", 10);
        Add("Gold Drop Panel", 3);
        Add("Level Up Panel", 5);
        Add("Goods Plus Panel", 25);
        Add("Gold Move", 25);
        return true;
    }

    private bool Add(string key, int amount)
    {
        List<GameObject> temp = new List<GameObject>();

        for (int i = 0; i < amount; i++)
        {
            // 오브젝트를 인스턴스화 후 부모 설정, 로컬포지션 지정
            GameObject obj = Object.Instantiate(ResourcesMgr.Instance.GetObject(key, ResourcesType.None)) as GameObject;
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(false);
            temp.Add(obj);
        }

        // Adding an existing key throws, so each key appears only once per Initialize.
        m_Pool.Add(key, temp);

        return true;
    }

    public GameObject GetObject(string key)
    {
        List<GameObject> temp;
        m_Pool.TryGetValue(key, out temp);

        // An unknown key returns null, and so does a pool whose instances are all active.
        if (temp == null)
        {
            return null;
        }

        for (int i = 0; i < temp.Count; i++)
        {
            if (!temp[i].activeInHierarchy)
            {
                return temp[i];
            }
        }

        return null;
    }
}
