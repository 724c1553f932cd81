// The host side of the engine stand-in (UnityEngine.EngineHost; not a Unity type): what the
// Unity player does around the scripts. The player and the tests register each scene's start
// script, set the data folder and language, run frames and quit; tests reset between runs.
// The first scene is loaded with SceneManager.LoadSceneAsync and activates at the end of the next
// frame.
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static SystemLanguage s_SystemLanguage = SystemLanguage.English;
        private static string s_ResourcesPath = DefaultResourcesPath();

        private static string DefaultResourcesPath()
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        public static void RegisterScene(string sceneName, Type startScript)
        {
            Engine.s_Scenes[sceneName] = startScript;
        }

        // persistentDataPath = folder, dataPath = folder/Data.
        public static void SetDataFolder(string folder)
        {
            Application.s_PersistentDataPath = folder;
            Application.s_DataPath = Path.Combine(folder, "Data");
            Directory.CreateDirectory(Application.s_DataPath);
        }

        public static SystemLanguage SystemLanguage
        {
            get { return s_SystemLanguage; }
            set { s_SystemLanguage = value; }
        }

        public static string ResourcesPath
        {
            get { return s_ResourcesPath; }
            set { s_ResourcesPath = value; }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
                Engine.Frame();
        }

        public static void RunSeconds(float gameSeconds)
        {
            RunFrames((int)Math.Round(gameSeconds * 60f));
        }

        // OnApplicationPause(true), then OnApplicationQuit, on every live script.
        public static void Quit()
        {
            Engine.Quit();
        }

        // Destroys every object at once (DontDestroyOnLoad ones too, without messages), drops
        // coroutines, pending destroys and scene loads, loaded placeholders and error counts; time
        // back to 0, timeScale 1, Random reseeded, language English. Scene registrations are kept.
        public static void Reset()
        {
            Engine.Reset();
            Resources.s_Loaded.Clear();
            Random.s_Random = new System.Random(0);
            s_SystemLanguage = SystemLanguage.English;
        }
    }
}
