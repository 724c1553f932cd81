using UnityEngine;

/// <summary>
/// Singleton base for scripts: Instance finds the GameObject named after T (or creates it), takes
/// its T component (or adds it) and keeps the object across scene loads. A destroyed instance is
/// looked up again.
/// </summary>
public class UnitySingleTon<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = GameObject.Find(typeof(T).Name);
                if (go == null)
                    go = new GameObject(typeof(T).Name);
                m_Instance = go.GetComponent<T>();
                if (m_Instance == null)
                    m_Instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }

            return m_Instance;
        }
    }
}
