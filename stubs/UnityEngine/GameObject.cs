// Stand-in for Unity's GameObject (UnityEngine): name, tag, layer, active flag, components and the
// Transform. Scene content is absent here, so Find and GetComponent make blank placeholders for
// what is missing instead of returning null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // Whether the scripts were last told the object is active (Awake/OnEnable vs OnDisable).
        internal bool m_ActiveSent;
        // A Resources asset: not in the scene, gets no messages.
        internal bool m_IsAsset;
        // Kept by DontDestroyOnLoad.
        internal bool m_Kept;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
                Engine.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag here, whereas Unity throws when the tag is not
            // defined in the project's tag list.
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf)
                    return false;

                Transform parent = m_Transform.m_Parent;
                return parent == null || parent.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;

            m_ActiveSelf = value;
            Engine.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.Added(component);
            return component;
        }

        internal Component FindComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                if (type.IsInstanceOfType(m_Components[i]) && !m_Components[i].m_Destroyed)
                    return m_Components[i];
            }

            return null;
        }

        // Adds a blank component when none is there (the scene's components are absent).
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            if (found != null)
                return found;

            // Abstract, interface and non-Component types give null; any concrete Component type
            // is added and returned, where Unity would return null. So GetComponent<T> with an
            // interface that nothing on the object implements gives null, as in Unity.
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
                return null;

            return AddComponent(type);
        }

        // Self first, then the active children depth first; adds a blank one to self when none.
        public T GetComponentInChildren<T>()
        {
            Component found = FindInChildren(this, typeof(T));
            if (found != null)
                return (T)(object)found;

            return GetComponent<T>();
        }

        private static Component FindInChildren(GameObject go, Type type)
        {
            Component found = go.FindComponent(type);
            if (found != null)
                return found;

            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                if (!children[i].m_GameObject.m_ActiveSelf)
                    continue;

                found = FindInChildren(children[i].m_GameObject, type);
                if (found != null)
                    return found;
            }

            return null;
        }

        // Only what exists: root first, depth first, active objects only unless includeInactive.
        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            if (includeInactive || activeInHierarchy)
                CollectInChildren(this, typeof(T), result, includeInactive);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, Type type, List<T> result, bool includeInactive)
        {
            for (int i = 0; i < go.m_Components.Count; i++)
            {
                if (type.IsInstanceOfType(go.m_Components[i]) && !go.m_Components[i].m_Destroyed)
                    result.Add((T)(object)go.m_Components[i]);
            }

            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                if (includeInactive || children[i].m_GameObject.m_ActiveSelf)
                    CollectInChildren(children[i].m_GameObject, type, result, includeInactive);
            }
        }

        // The active object of that name, else a new blank placeholder of that name.
        public static GameObject Find(string name)
        {
            List<GameObject> objects = Engine.s_Objects;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy)
                    return go;
            }

            // Unity returns null here; this placeholder is registered with the engine, has no
            // parent and no components but its Transform, and is not an asset.
            return new GameObject(name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, and so null from
            // FindGameObjectWithTag, where Unity throws.
            List<GameObject> result = new List<GameObject>();
            List<GameObject> objects = Engine.s_Objects;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy)
                    result.Add(go);
            }

            return result.ToArray();
        }
    }
}
