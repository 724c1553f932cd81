// Stand-in for Unity's Application (UnityEngine): the data folders and language set by the host
// (EngineHost), a desktop platform, and OpenURL printed instead of done.
using System;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_PersistentDataPath = Environment.CurrentDirectory;
        internal static string s_DataPath = System.IO.Path.Combine(Environment.CurrentDirectory, "Data");
        private static int s_TargetFrameRate = -1;

        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
        }

        public static string dataPath
        {
            get { return s_DataPath; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return EngineHost.SystemLanguage; }
        }

        /// <summary>
        /// Only stored here, since frames always advance 1/60 s, whereas in Unity this setting
        /// changes the frame rate.
        /// </summary>
        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        /// <summary>
        /// Empty here; Unity cancels a pending quit.
        /// </summary>
        public static void CancelQuit()
        {
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        German,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Thai,
        Vietnamese,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }
}
