// Stand-in for Unity's Android Java interop (UnityEngine: AndroidJavaObject, AndroidJavaClass): a
// device stand-in. Every constructor and call is printed; nothing answers or calls back.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Console.WriteLine("Android: new " + className + "(" + Join(args) + ")");
        }

        internal AndroidJavaObject()
        {
            m_ClassName = "";
        }

        internal void SetClassName(string className)
        {
            m_ClassName = className;
        }

        /// <summary>
        /// Only a field of type AndroidJavaObject gives anything here, an inert object named after
        /// the field; any other type gives its default value, where Unity reads the Java static
        /// field.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Console.WriteLine("Android: " + m_ClassName + "." + fieldName);
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                AndroidJavaObject inert = new AndroidJavaObject();
                inert.m_ClassName = m_ClassName + "." + fieldName;
                return (FieldType)(object)inert;
            }

            return default(FieldType);
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + m_ClassName + "." + methodName + "(" + Join(args) + ")");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + m_ClassName + "." + methodName + "(" + Join(args) + ")");
        }

        private static string Join(object[] args)
        {
            if (args == null)
                return "";

            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
                parts[i] = args[i] is string ? "\"" + args[i] + "\"" : Convert.ToString(args[i]);
            return string.Join(", ", parts);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base()
        {
            SetClassName(className);
            Console.WriteLine("Android: class " + className);
        }
    }
}
