// Stand-in for the rest of Unity's engine API the scripts touch (UnityEngine): Input (nothing is
// pressed), Physics (nothing is hit), Camera (points map to themselves), Animator, ParticleSystem,
// Material, renderers, audio (printed or ignored, nothing is drawn or heard), colliders, Screen,
// SleepTimeout, Debug (printed to the console), WWW, PropertyAttribute and the enums.
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Alpha7 = 55
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return new RaycastHit[0];
        }
    }

    public struct RaycastHit
    {
        private Collider m_Collider;

        public Collider collider
        {
            get { return m_Collider; }
        }
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public sealed class Camera : Behaviour
    {
        // The Camera on the active object tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                for (int i = 0; i < tagged.Length; i++)
                {
                    Component camera = tagged[i].FindComponent(typeof(Camera));
                    if (camera != null)
                        return (Camera)camera;
                }

                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position, Vector3.forward);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Console.WriteLine("Animator " + name + ": Play " + stateName);
        }
    }

    public sealed class ParticleSystem : Component
    {
        // Nothing is drawn, so there is no particle state to move on.
        public void Simulate(float t, bool withChildren, bool restart)
        {
        }
    }

    public class Material : Object
    {
        // Nothing is drawn and nothing reads a colour back, so none is kept.
        public void SetColor(string propertyName, Color color)
        {
        }
    }

    public class Renderer : Component
    {
        private Material m_Material;

        // A material made on first use; it keeps nothing, so a copied renderer may share it.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                    m_Material.name = name + " (Instance)";
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Loop;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public void Play()
        {
            Console.WriteLine("AudioSource: Play " + (m_Clip == null ? "(no clip)" : m_Clip.name) + (m_Loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("AudioSource: PlayOneShot " + (clip == null ? "(no clip)" : clip.name));
        }

        public void Stop()
        {
            Console.WriteLine("AudioSource: Stop");
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public static class Screen
    {
        private static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;
        private static int s_SleepTimeout = SleepTimeout.SystemSetting;

        public static ScreenOrientation orientation
        {
            get { return s_Orientation; }
            set { s_Orientation = value; }
        }

        public static int sleepTimeout
        {
            get { return s_SleepTimeout; }
            set { s_SleepTimeout = value; }
        }

        // Nothing is drawn, so there is no screen size to keep.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }
    }

    public sealed class WWW
    {
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }
}
