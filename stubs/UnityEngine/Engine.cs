// Stand-in for the Unity engine's object model, which cannot be had here: objects, components,
// transforms, behaviours with their messages and coroutines, and the host's side that runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, copy =>
            {
                copy.position = position;
                copy.rotation = rotation;
            });
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, copy => { });
        }

        /// <summary>
        /// There is no scene loading here, so every object already outlives its scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Copies the hierarchy and its serialized fields, pointing references inside it at the copy,
        /// and sends the copy's messages once it is placed.
        /// </summary>
        static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = GameObject.Copy(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                // Only fields that are value types, strings or engine objects are copied. Unlike
                // Unity's Instantiate, which also copies serializable lists, arrays and nested
                // serializable classes, these fields here keep whatever the new component's
                // initializers gave them.
                for (Type type = pair.Key.GetType(); pair.Key is Component && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type fieldType = field.FieldType;
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            && (fieldType.IsValueType || fieldType == typeof(string) || typeof(Object).IsAssignableFrom(fieldType)))
                        {
                            object value = field.GetValue(pair.Key);
                            if (value is Object reference && map.TryGetValue(reference, out Object inside))
                                value = inside;
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            root.transform.SetParent(parent);
            place(root.transform);
            root.Refresh();
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> sObjects = new List<GameObject>();

        List<Component> mComponents = new List<Component>();
        bool mActive = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sObjects.Add(this);
            transform = (Transform)Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            mActive = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach(type);
            Refresh();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in mComponents)
            {
                if (component is T found)
                    return found;
            }
            return default(T);
        }

        Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            mComponents.Add(component);
            if (component is MonoBehaviour behaviour)
                MonoBehaviour.sBehaviours.Add(behaviour);
            return component;
        }

        /// <summary>
        /// Builds the copy's objects and components, sending no message yet.
        /// </summary>
        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType());
            copy.mActive = source.mActive;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.mComponents)
            {
                if (!(component is Transform))
                    map[component] = copy.Attach(component.GetType());
            }
            foreach (Transform child in source.transform)
            {
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable down the hierarchy wherever being active in it changed.
        /// </summary>
        internal void Refresh()
        {
            foreach (Component component in mComponents.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                    behaviour.Switch(activeInHierarchy);
            }
            foreach (Transform child in transform.mChildren.ToArray())
            {
                child.gameObject.Refresh();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position, scale and rotation; the world position adds the parents' positions only.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
                gameObject.Refresh();
            }
        }

        /// <summary>
        /// This stub adds the angles to the current Euler angles. Unity turns the object about its
        /// own axes, which can give a different rotation when more than one axis is involved.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.GetEnumerator();
        }

        /// <summary>
        /// Unlike Unity's public SetParent(parent), which keeps the world position, this keeps the
        /// local position and sends no messages; the parent setter above is the one that keeps the
        /// world position and refreshes.
        /// </summary>
        internal void SetParent(Transform parent)
        {
            if (mParent != null)
                mParent.mChildren.Remove(this);
            mParent = parent;
            if (parent != null)
                parent.mChildren.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>
    /// Receives the messages Awake, OnEnable, Start, Update and OnDisable, found by name, and runs
    /// coroutines after each Update.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();

        internal bool mOn;
        internal bool mStarted;
        bool mAwoken;
        List<Routine> mRoutines = new List<Routine>();

        class Routine
        {
            public IEnumerator Body;
            public int Frame;
            public double Until;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return;
            }
            var running = new Routine { Body = routine };
            mRoutines.Add(running);
            Step(running);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            mRoutines.RemoveAll(running => running.Body == routine);
        }

        internal void Switch(bool on)
        {
            if (on == mOn)
                return;
            mOn = on;
            if (on)
            {
                if (!mAwoken)
                {
                    mAwoken = true;
                    Send("Awake");
                }
                Send("OnEnable");
            }
            else
            {
                mRoutines.Clear();
                Send("OnDisable");
            }
        }

        internal void Send(string message)
        {
            if (!sMessages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                sMessages[(GetType(), message)] = method;
            }
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Resumes each coroutine whose wait is over: a frame for null, or the seconds of WaitForSeconds.
        /// </summary>
        internal void Tick()
        {
            foreach (Routine running in mRoutines.ToArray())
            {
                if (mRoutines.Contains(running) && running.Frame < Host.sFrame && Host.sTime >= running.Until)
                    Step(running);
            }
        }

        void Step(Routine running)
        {
            if (!running.Body.MoveNext())
            {
                mRoutines.Remove(running);
                return;
            }
            // Anything yielded other than WaitForSeconds waits one frame here, whereas Unity waits
            // for a yielded nested IEnumerator to finish.
            var wait = running.Body.Current as WaitForSeconds;
            running.Frame = Host.sFrame;
            running.Until = wait == null ? 0 : Host.sTime + wait.mSeconds;
        }
    }

    /// <summary>
    /// The host program's side of the engine, which the example and the tests call.
    /// </summary>
    public static class Host
    {
        internal static int sFrame;
        internal static double sTime;

        /// <summary>
        /// Runs one frame: Start where due, Update, the coroutines, then the mouse's down and up end.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            sFrame++;
            sTime += deltaTime;
            Time.deltaTime = deltaTime;
            MonoBehaviour[] behaviours = MonoBehaviour.sBehaviours.ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.mOn && !behaviour.mStarted)
                {
                    behaviour.mStarted = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.mOn && behaviour.mStarted)
                    behaviour.Send("Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.mOn)
                    behaviour.Tick();
            }
            Input.sDown = Input.sUp = false;
        }

        public static void SetMouse(bool pressed, Vector3 position)
        {
            Input.sDown |= pressed && !Input.sPressed;
            Input.sUp |= !pressed && Input.sPressed;
            Input.sPressed = pressed;
            Input.mousePosition = position;
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Resources.sPrefabs[path] = prefab;
        }

        public static void NameLayer(string name)
        {
            LayerMask.sNamed.Add(name);
        }

        /// <summary>
        /// Forgets every object, prefab, layer name, the time and the mouse.
        /// </summary>
        public static void Reset()
        {
            GameObject.sObjects.Clear();
            MonoBehaviour.sBehaviours.Clear();
            Resources.sPrefabs.Clear();
            LayerMask.sNamed.Clear();
            sFrame = 0;
            sTime = 0;
            Input.sPressed = Input.sDown = Input.sUp = false;
        }
    }
}
