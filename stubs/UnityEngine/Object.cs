// Stand-in for Unity's Object (UnityEngine): the base of every engine object. It keeps the name,
// compares a destroyed object equal to null, and offers Instantiate, Destroy and DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        // Like Unity, a destroyed object equals null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull)
                return xNull && yNull;

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;

            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal object ShallowCopy()
        {
            return MemberwiseClone();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.Keep(target);
        }
    }
}
