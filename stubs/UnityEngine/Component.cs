// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine): what a script sees of
// its GameObject, the enabled switch, and the script's coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
                m_GameObject.name = value;
            else
                base.SetName(value);
        }

        // Called on the copy Instantiate makes, before it is attached.
        internal virtual void OnCopied()
        {
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        // Self first, then each parent; only what exists.
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too here, whereas Unity's overload without
            // includeInactive finds components only on active GameObjects.
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                Component found = t.m_GameObject.FindComponent(typeof(T));
                if (found != null)
                    return (T)(object)found;
            }

            return default(T);
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;

                m_Enabled = value;
                MonoBehaviour script = this as MonoBehaviour;
                if (script != null)
                    Engine.EnabledChanged(script);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableSent;
        internal bool m_Started;

        internal override void OnCopied()
        {
            m_Awoken = false;
            m_OnEnableSent = false;
            m_Started = false;
        }

        // The first step runs at once, like Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Only a method with no parameters is found here; Unity also offers an overload that
        /// passes one argument to the coroutine method.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }

            return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(routine);
        }
    }
}
