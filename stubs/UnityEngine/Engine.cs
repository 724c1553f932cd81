// Stand-in for Unity's player loop (UnityEngine): the live objects, the messages sent to scripts
// (found by name, any access level), coroutines, Time, end-of-frame destruction and scene
// activation. Time is simulated: every frame is 1/60 s, so a run is repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 1f / 60f;

        // Live objects of the scene and DontDestroyOnLoad, in creation order.
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<Object> s_PendingDestroy = new List<Object>();
        internal static List<AsyncOperation> s_PendingScenes = new List<AsyncOperation>();
        internal static Dictionary<string, Type> s_Scenes = new Dictionary<string, Type>();
        private static Dictionary<string, int> s_ErrorCounts = new Dictionary<string, int>();
        private static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static void Register(GameObject go)
        {
            go.m_ActiveSent = go.activeInHierarchy;
            s_Objects.Add(go);
        }

        internal static void Keep(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            if (go != null)
                go.transform.root.gameObject.m_Kept = true;
        }

        // ---- messages ----

        // The most-derived method of that name, walking from the concrete type upward.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
                return found;

            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                for (int i = 0; i < methods.Length; i++)
                {
                    if (methods[i].Name == name && methods[i].GetParameters().Length == parameterCount && !methods[i].IsGenericMethodDefinition)
                    {
                        found = methods[i];
                        break;
                    }
                }
            }

            s_Methods[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour script, string message)
        {
            Send(script, message, null);
        }

        internal static void Send(MonoBehaviour script, string message, object[] args)
        {
            MethodInfo method = FindMethod(script.GetType(), message, args == null ? 0 : args.Length);
            if (method == null)
                return;

            object result;
            try
            {
                result = method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return;
            }

            if (result is IEnumerator)
                StartCoroutine(script, (IEnumerator)result);
        }

        // Type, message and the first frame of the game's code; a repeat from the same place is
        // printed again only at 10, 100, 1000... with its count.
        internal static void Report(Exception e)
        {
            string place = FirstGameFrame(e);
            string key = e.GetType().FullName + " " + place;
            int count;
            s_ErrorCounts.TryGetValue(key, out count);
            count++;
            s_ErrorCounts[key] = count;

            // Repeats are thinned here, unlike Unity, which logs each exception with its whole
            // stack trace: the 1st prints, the 2nd to 9th do not, count 10 reduces to 1 and
            // prints, 20 reduces to 2 and is skipped, and 100 reduces to 1 and prints.
            int n = count;
            while (n % 10 == 0)
                n /= 10;
            if (n != 1)
                return;

            string line = e.GetType().Name + ": " + e.Message + "\n  at " + place;
            if (count > 1)
                line += " (repeated " + count + " times)";
            Console.Error.WriteLine(line);
        }

        private static string FirstGameFrame(Exception e)
        {
            StackFrame[] frames = new StackTrace(e, true).GetFrames();
            string first = null;
            for (int i = 0; i < frames.Length; i++)
            {
                MethodBase method = frames[i].GetMethod();
                if (method == null || method.DeclaringType == null)
                    continue;

                Type type = method.DeclaringType;
                string text = type.FullName + "." + method.Name;
                if (frames[i].GetFileName() != null)
                    text += " (" + Path.GetFileName(frames[i].GetFileName()) + ":" + frames[i].GetFileLineNumber() + ")";
                if (first == null)
                    first = text;
                if (type.Assembly == typeof(Engine).Assembly && (type.Namespace == null || !type.Namespace.StartsWith("UnityEngine")))
                    return text;
            }

            return first != null ? first : "(unknown)";
        }

        // ---- activation ----

        internal static void Added(Component component)
        {
            MonoBehaviour script = component as MonoBehaviour;
            GameObject go = component.m_GameObject;
            if (script == null || go.m_IsAsset)
                return;

            s_Scripts.Add(script);
            if (go.m_ActiveSent)
            {
                script.m_Awoken = true;
                Send(script, "Awake");
                if (script.enabled && go.m_ActiveSent && !script.m_Destroyed && !script.m_OnEnableSent)
                {
                    script.m_OnEnableSent = true;
                    Send(script, "OnEnable");
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour script)
        {
            GameObject go = script.m_GameObject;
            if (go == null || go.m_IsAsset || !go.m_ActiveSent || script.m_Destroyed)
                return;

            if (script.enabled && !script.m_OnEnableSent)
            {
                script.m_OnEnableSent = true;
                Send(script, "OnEnable");
            }
            else if (!script.enabled && script.m_OnEnableSent)
            {
                script.m_OnEnableSent = false;
                Send(script, "OnDisable");
            }
        }

        // Sends Awake/OnEnable or OnDisable where the object's active state in the hierarchy changed.
        internal static void RefreshActive(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroyed)
                return;

            bool active = go.activeInHierarchy;
            if (active == go.m_ActiveSent)
                return;

            go.m_ActiveSent = active;
            Component[] components = go.m_Components.ToArray();
            for (int i = 0; i < components.Length; i++)
            {
                MonoBehaviour script = components[i] as MonoBehaviour;
                if (script == null || script.m_Destroyed || go.m_ActiveSent != active)
                    continue;

                if (active)
                {
                    if (!script.m_Awoken)
                    {
                        script.m_Awoken = true;
                        Send(script, "Awake");
                    }
                    if (script.enabled && !script.m_OnEnableSent && go.m_ActiveSent)
                    {
                        script.m_OnEnableSent = true;
                        Send(script, "OnEnable");
                    }
                }
                else
                {
                    StopCoroutines(script);
                    if (script.m_OnEnableSent)
                    {
                        script.m_OnEnableSent = false;
                        Send(script, "OnDisable");
                    }
                }
            }

            Transform[] children = go.m_Transform.m_Children.ToArray();
            for (int i = 0; i < children.Length; i++)
                RefreshActive(children[i].m_GameObject);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;

            if (!s_PendingDestroy.Contains(obj))
                s_PendingDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            bool any = false;
            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                for (int i = 0; i < pending.Length; i++)
                    DestroyNow(pending[i]);
                any = true;
            }

            if (any)
                Sweep();
        }

        internal static void Sweep()
        {
            s_Objects.RemoveAll(IsDestroyed);
            s_Scripts.RemoveAll(IsDestroyed);
        }

        private static bool IsDestroyed(Object obj)
        {
            return obj.m_Destroyed;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;

            // A Transform passed here is left as it is and nothing is logged, whereas Unity
            // refuses to destroy a Transform and logs an error.
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (go.m_Transform.m_Parent != null)
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
                DestroyTree(go);
            }
            else if (component != null && !(component is Transform))
            {
                DestroyComponent(component);
                component.m_GameObject.m_Components.Remove(component);
            }
            else if (component == null)
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            Component[] components = go.m_Components.ToArray();
            for (int i = 0; i < components.Length; i++)
                DestroyComponent(components[i]);
            go.m_Destroyed = true;

            Transform[] children = go.m_Transform.m_Children.ToArray();
            for (int i = 0; i < children.Length; i++)
                DestroyTree(children[i].m_GameObject);
        }

        private static void DestroyComponent(Component component)
        {
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null && !script.m_Destroyed)
            {
                StopCoroutines(script);
                if (script.m_OnEnableSent)
                {
                    script.m_OnEnableSent = false;
                    Send(script, "OnDisable");
                }
                if (script.m_Awoken)
                    Send(script, "OnDestroy");
            }
            component.m_Destroyed = true;
        }

        // ---- Instantiate ----

        // Only GameObjects are instantiated here.
        internal static Object Clone(Object original)
        {
            GameObject go = (GameObject)original;
            GameObject root = CopyTree(go);
            root.name = go.name + "(Clone)";
            root.m_Transform.localPosition = go.m_Transform.position;
            root.m_Transform.localEulerAngles = go.m_Transform.eulerAngles;

            GoLive(root);
            RefreshActive(root);
            return root;
        }

        private static GameObject CopyTree(GameObject go)
        {
            GameObject copy = new GameObject(go.name, true);
            copy.m_ActiveSelf = go.m_ActiveSelf;
            copy.tag = go.tag;
            copy.layer = go.layer;

            Transform from = go.m_Transform;
            copy.m_Transform.localPosition = from.localPosition;
            copy.m_Transform.localScale = from.localScale;
            copy.m_Transform.localEulerAngles = from.localEulerAngles;

            for (int i = 0; i < go.m_Components.Count; i++)
            {
                Component component = go.m_Components[i];
                if (component is Transform || component.m_Destroyed)
                    continue;

                Component clone = (Component)component.ShallowCopy();
                clone.m_GameObject = copy;
                clone.OnCopied();
                copy.m_Components.Add(clone);
            }

            for (int i = 0; i < from.m_Children.Count; i++)
            {
                GameObject child = CopyTree(from.m_Children[i].m_GameObject);
                child.m_Transform.m_Parent = copy.m_Transform;
                copy.m_Transform.m_Children.Add(child.m_Transform);
            }

            return copy;
        }

        private static void GoLive(GameObject go)
        {
            go.m_IsAsset = false;
            go.m_ActiveSent = false;
            s_Objects.Add(go);
            for (int i = 0; i < go.m_Components.Count; i++)
            {
                if (go.m_Components[i] is MonoBehaviour)
                    s_Scripts.Add((MonoBehaviour)go.m_Components[i]);
            }

            for (int i = 0; i < go.m_Transform.m_Children.Count; i++)
                GoLive(go.m_Transform.m_Children[i].m_GameObject);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.m_GameObject.activeInHierarchy || owner.m_GameObject.m_IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }

            Coroutine coroutine = new Coroutine();
            coroutine.m_Owner = owner;
            coroutine.m_Routine = routine;
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }

            if (c.m_Done)
                return;
            if (!more)
            {
                c.m_Done = true;
                return;
            }

            object current = c.m_Routine.Current;
            c.m_YieldFrame = Time.frameCount;
            c.m_WaitFor = null;
            // Any other value, such as null or an AsyncOperation, resumes on the next frame here,
            // whereas Unity holds a coroutine that yields an AsyncOperation until the operation is
            // done.
            c.m_Kind = Coroutine.NextFrame;
            if (current is WaitForSeconds)
            {
                c.m_Kind = Coroutine.Seconds;
                c.m_ResumeTime = Time.time + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                c.m_Kind = Coroutine.EndOfFrame;
            }
            else if (current is Coroutine)
            {
                c.m_Kind = Coroutine.Nested;
                c.m_WaitFor = (Coroutine)current;
            }
            else if (current is IEnumerator)
            {
                c.m_Kind = Coroutine.Nested;
                c.m_WaitFor = StartCoroutine(c.m_Owner, (IEnumerator)current);
                c.m_Child = c.m_WaitFor;
            }
        }

        private static bool Due(Coroutine c)
        {
            if (c.m_Done || c.m_Kind == Coroutine.EndOfFrame || c.m_YieldFrame >= Time.frameCount)
                return false;
            if (c.m_Kind == Coroutine.Seconds)
                return Time.time + 0.00001f >= c.m_ResumeTime;
            if (c.m_Kind == Coroutine.Nested)
                return c.m_WaitFor == null || c.m_WaitFor.m_Done;
            return true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            Coroutine[] list = s_Coroutines.ToArray();
            for (int i = 0; i < list.Length; i++)
            {
                Coroutine c = list[i];
                if (endOfFrame ? (!c.m_Done && c.m_Kind == Coroutine.EndOfFrame) : Due(c))
                    Step(c);
            }

            s_Coroutines.RemoveAll(IsDone);
        }

        private static bool IsDone(Coroutine c)
        {
            return c.m_Done;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            while (c != null && !c.m_Done)
            {
                c.m_Done = true;
                c = c.m_Child;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            for (int i = 0; i < s_Coroutines.Count; i++)
            {
                if (ReferenceEquals(s_Coroutines[i].m_Owner, owner))
                    s_Coroutines[i].m_Done = true;
            }
        }

        // ---- frame ----

        internal static void Frame()
        {
            Time.s_FrameCount++;
            Time.s_DeltaTime = FrameTime * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Time.s_Realtime += FrameTime;

            MonoBehaviour[] scripts = s_Scripts.ToArray();
            for (int i = 0; i < scripts.Length; i++)
            {
                MonoBehaviour script = scripts[i];
                if (Runs(script) && !script.m_Started)
                {
                    script.m_Started = true;
                    Send(script, "Start");
                }
            }

            // No FixedUpdate or OnGUI reaches scripts here, unlike Unity, which also sends OnGUI
            // each frame and FixedUpdate on its own fixed step.
            RunMessage(scripts, "Update");
            ResumeCoroutines(false);
            RunMessage(scripts, "LateUpdate");
            ResumeCoroutines(true);
            ProcessDestroys();
            ActivateScenes();
        }

        private static bool Runs(MonoBehaviour script)
        {
            return !script.m_Destroyed && script.m_Awoken && script.enabled && script.m_GameObject.m_ActiveSent;
        }

        private static void RunMessage(MonoBehaviour[] scripts, string message)
        {
            for (int i = 0; i < scripts.Length; i++)
            {
                if (Runs(scripts[i]) && scripts[i].m_Started)
                    Send(scripts[i], message);
            }
        }

        // ---- scenes ----

        internal static AsyncOperation LoadScene(string sceneName)
        {
            if (!s_Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }

            AsyncOperation operation = new AsyncOperation();
            operation.m_Scene = sceneName;
            s_PendingScenes.Add(operation);
            return operation;
        }

        private static void ActivateScenes()
        {
            while (s_PendingScenes.Count > 0 && s_PendingScenes[0].allowSceneActivation)
            {
                AsyncOperation operation = s_PendingScenes[0];
                s_PendingScenes.RemoveAt(0);

                GameObject[] objects = s_Objects.ToArray();
                for (int i = 0; i < objects.Length; i++)
                {
                    if (objects[i].m_Transform.m_Parent == null && !objects[i].m_Kept)
                        DestroyNow(objects[i]);
                }
                Sweep();

                Console.WriteLine("Scene: " + operation.m_Scene);
                // A scene here is one root GameObject named after the scene, carrying the script
                // type registered for it in s_Scenes, where Unity would load the scene's saved
                // objects.
                GameObject go = new GameObject(operation.m_Scene);
                operation.m_Done = true;
                go.AddComponent(s_Scenes[operation.m_Scene]);
            }
        }

        // ---- host ----

        internal static void Quit()
        {
            // Only these two messages go out here and the objects stay, with no OnDisable or
            // OnDestroy, whereas Unity destroys the scene's objects after OnApplicationQuit.
            MonoBehaviour[] scripts = s_Scripts.ToArray();
            for (int i = 0; i < scripts.Length; i++)
            {
                if (!scripts[i].m_Destroyed && scripts[i].m_Awoken && scripts[i].m_GameObject.m_ActiveSent)
                    Send(scripts[i], "OnApplicationPause", new object[] { true });
            }
            for (int i = 0; i < scripts.Length; i++)
            {
                if (!scripts[i].m_Destroyed && scripts[i].m_Awoken && scripts[i].m_GameObject.m_ActiveSent)
                    Send(scripts[i], "OnApplicationQuit");
            }
        }

        // Everything goes at once, without messages.
        internal static void Reset()
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                for (int j = 0; j < go.m_Components.Count; j++)
                    go.m_Components[j].m_Destroyed = true;
                go.m_Destroyed = true;
            }

            s_Objects.Clear();
            s_Scripts.Clear();
            for (int i = 0; i < s_Coroutines.Count; i++)
                s_Coroutines[i].m_Done = true;
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_PendingScenes.Clear();
            s_ErrorCounts.Clear();

            Time.s_FrameCount = 0;
            Time.s_Time = 0f;
            Time.s_Realtime = 0f;
            Time.timeScale = 1f;
            Time.s_DeltaTime = FrameTime;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal const int NextFrame = 0;
        internal const int Seconds = 1;
        internal const int EndOfFrame = 2;
        internal const int Nested = 3;

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_Kind;
        internal int m_YieldFrame;
        internal float m_ResumeTime;
        internal Coroutine m_WaitFor;
        internal Coroutine m_Child;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        internal static int s_FrameCount;
        internal static float s_DeltaTime = Engine.FrameTime;
        internal static float s_Time;
        internal static float s_Realtime;
        private static float s_TimeScale = 1f;

        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        public static float time
        {
            get { return s_Time; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return s_Realtime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }
    }
}
