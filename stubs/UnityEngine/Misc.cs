// Stand-in for the smaller parts of the Unity engine the project calls: time, input, logging,
// resources, physics and camera settings, layers, assets, audio, attributes and the Android bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Host.sTime; }
        }

        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Mouse button 0 only, as the host sets it.
    /// </summary>
    public static class Input
    {
        internal static bool sPressed;
        internal static bool sDown;
        internal static bool sUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && sDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && sPressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && sUp;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Loads the prefabs that the host registered under a path.
    /// </summary>
    public static class Resources
    {
        internal static Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (!sPrefabs.TryGetValue(path, out prefab))
                return null;
            return prefab as T ?? prefab.GetComponent<T>();
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Camera : Component
    {
        public int cullingMask = -1;

        /// <summary>
        /// The first camera active in the scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                // Unlike Unity, where Camera.main finds only an enabled camera tagged MainCamera,
                // this stub checks no tag. It takes the first camera on any active object, in the
                // order of GameObject.sObjects.
                foreach (GameObject gameObject in GameObject.sObjects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && gameObject.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }
    }

    public static class LayerMask
    {
        static string[] sBuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        internal static List<string> sNamed = new List<string>();

        /// <summary>
        /// Layers the host names are numbered from 8, after Unity's built-in ones; -1 for none.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int index = Array.IndexOf(sBuiltIn, layerName);
            if (index >= 0)
                return index;
            index = sNamed.IndexOf(layerName);
            return index >= 0 ? 8 + index : -1;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop is called, unlike Unity, where it turns false once a
            // non-looping clip ends.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class WaitForSeconds
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped here, whereas Unity's RangeAttribute keeps them in its min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public delegate void AndroidJavaRunnable();

    /// <summary>
    /// There is no Java here: calls are logged, and runOnUiThread runs its runnable.
    /// </summary>
    public class AndroidJavaObject
    {
        protected string mClassName;

        public AndroidJavaObject(string className)
        {
            mClassName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(mClassName + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log(mClassName + "." + methodName);
            if (methodName == "runOnUiThread")
                ((AndroidJavaRunnable)args[0])();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log(mClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
