// Stand-in for the Unity engine: objects, components, messages, coroutines, frames and scene
// loading, enough for the game's scripts to run without Unity. Nothing is drawn. Members marked
// "host" are not Unity's: the example and the tests use them to do the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name; }

        internal Object CloneRaw() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

        /// <summary>
        /// Unity applies DontDestroyOnLoad only to root objects or components on them. This stub
        /// instead marks the root of whatever hierarchy the target is in, so passing a child keeps
        /// its whole tree across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            go.transform.Root().gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>
        /// The copy keeps the source's name, where Unity appends "(Clone)". An original that is
        /// neither a GameObject nor a Component, such as a Material, fails the cast here, where
        /// Unity copies it.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CloneTree(source, parent, map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Engine.Remap(c, map);
            if (!Engine.building) Engine.Wake(copy);
            return (T)map[original];
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Components(false).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool keep;
        public int layer;
        public Transform transform { get; private set; }

        /// <summary>
        /// An object made without a name is called "GameObject" here, where Unity names it "New
        /// Game Object".
        /// </summary>
        public GameObject() : this("GameObject") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (!Engine.building && !prefab && activeInHierarchy) Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            if (!value && parentActive && !prefab) Engine.Disable(this);
            active = value;
            if (value && parentActive && !prefab && !Engine.building) Engine.Wake(this);
        }

        // host: calls the method on each script of the object, as an animation event does.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, methodName, value == null ? null : new[] { value });
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool started;
        internal bool live;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || !go.activeInHierarchy) return;
                if (value) Engine.SendEnable(this);
                else Engine.SendDisable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            if (c.Advance()) Engine.coroutines.Add(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this) c.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        // The parent's rotation turns the local offset, as in Unity (scale is left out).
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Turn(parentTransform.Rotation(), localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Quaternion q = parentTransform.Rotation();
                localPosition = Turn(new Quaternion(-q.x, -q.y, -q.z, q.w), value - parentTransform.position);
            }
        }

        internal Quaternion Rotation() { return parentTransform == null ? localRotation : parentTransform.Rotation() * localRotation; }

        // v turned by the unit quaternion q: v + 2w(u x v) + 2u x (u x v), u = (q.x, q.y, q.z).
        static Vector3 Turn(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Cross(u, v);
            return v + q.w * t + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                SetParentRaw(value);
                position = world;
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        internal Transform Root() { return parentTransform == null ? this : parentTransform.Root(); }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        float resumeAt;
        int frame;

        // Runs to the next yield; false once the routine has ended.
        internal bool Advance()
        {
            if (done || !routine.MoveNext()) { done = true; return false; }
            if (done) return false;
            frame = Time.frameCount;
            if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            return true;
        }

        internal bool Ready()
        {
            object current = routine.Current;
            if (Time.frameCount <= frame) return false;
            if (current is WaitForSeconds) return Time.time >= resumeAt;
            if (current is AsyncOperation op) return op.isDone;
            if (current is WWW www) { www.Wait(); return true; }
            return true;
        }
    }

    // host: the engine's loop. Scenes are built by builders registered under their names.
    public static class Engine
    {
        public const float Step = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        static string pendingScene;
        static AsyncOperation pendingLoad;

        // host: the name of the scene loaded last.
        public static string scene { get; private set; }

        // host
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        // host: builds objects as a scene holds them: fields are set before any of them wakes.
        public static void Build(Action build)
        {
            bool outer = building;
            var before = new HashSet<GameObject>(objects);
            building = true;
            try { build(); }
            finally { building = outer; }
            if (!outer)
                foreach (GameObject go in objects.ToList())
                    if (!before.Contains(go) && (go.transform.parent == null || before.Contains(go.transform.parent.gameObject))) Wake(go);
        }

        // host: turns an object built by the host into a prefab: it belongs to no scene and gets
        // no messages until copied.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        // host: loads a scene at once, as the first scene of a start.
        public static void Start(string sceneName)
        {
            LoadScene(sceneName, null);
            LoadPending();
        }

        // host: one frame at the fixed step.
        public static void Frame()
        {
            // FixedUpdate and the physics step run exactly once per frame when timeScale is above
            // 0, where Unity runs them as many times as fixed timesteps have elapsed, possibly
            // none.
            Time.BeginFrame(Step);
            Input.BeginFrame();
            StartPending();
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
            }
            StartPending();
            Call("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.Ready()) c.Advance();
            coroutines.RemoveAll(c => c.done);
            Call("LateUpdate");
            ProcessDestroys();
            LoadPending();
        }

        // host: frames for that much unscaled time.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / Step); i++) Frame();
        }

        // host: a clean start: every object, scene, timer, input and service state is dropped.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            pendingScene = null;
            scene = null;
            Time.Reset();
            Screen.width = 1280;
            Screen.height = 720;
            Input.Reset();
            Physics2D.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            UnityEngine.Analytics.Analytics.Reset();
            UnityEngine.Purchasing.UnityPurchasing.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        }

        internal static IEnumerable<Component> Components(bool withInactive)
        {
            return objects.ToList().Where(g => !g.destroyed && (withInactive || g.activeInHierarchy)).SelectMany(g => g.components.ToList());
        }

        internal static void LoadScene(string name, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered.");
            pendingScene = name;
            pendingLoad = op;
        }

        static void LoadPending()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            AsyncOperation op = pendingLoad;
            pendingScene = null;
            foreach (GameObject go in objects.ToList())
                if (!go.transform.Root().gameObject.keep) DestroyNow(go);
            scene = name;
            Build(scenes[name]);
            if (op != null) op.isDone = true;
            foreach (Component c in Components(false))
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnLevelWasLoaded", new object[] { sceneOrder.IndexOf(name) });
        }

        internal static void Wake(GameObject go)
        {
            if (go.destroyed || go.prefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is Behaviour b) || !go.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && go.activeInHierarchy) SendEnable(b);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) Wake(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) Disable(child.gameObject);
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && b.awoken)
                {
                    if (b is MonoBehaviour m) m.StopAllCoroutines();
                    SendDisable(b);
                }
        }

        static void StartPending()
        {
            foreach (Component c in Components(false))
                if (c is MonoBehaviour b && b.awoken && !b.started && b.enabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static void Call(string message)
        {
            // Only the behaviours live when the pass begins: one activated during it waits a frame.
            foreach (Component c in Components(false).ToList())
                if (c is MonoBehaviour b && b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        // host: sends a message to every live object, as the engine does (OnApplicationPause).
        public static void Broadcast(string message, object value)
        {
            foreach (Component c in Components(false))
                if (c is MonoBehaviour b && b.awoken) Send(b, message, new[] { value });
        }

        internal static void SendToObject(GameObject go, string message, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, message, new[] { value });
        }

        internal static void SendEnable(Behaviour b)
        {
            if (b.live) return;
            b.live = true;
            Send(b, "OnEnable");
        }

        internal static void SendDisable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            Send(b, "OnDisable");
        }

        internal static void Send(Behaviour b, string message, object[] args = null)
        {
            MethodInfo m = Find(b.GetType(), message, args == null ? 0 : args.Length);
            if (m == null) return;
            object result;
            // An exception thrown by a message stops the whole frame here, where Unity logs it and
            // goes on with the other scripts.
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            // Any message method that returns IEnumerator is run as a coroutine here, where Unity
            // does so only for some messages, such as Start, and not for Awake or Update.
            if (result is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name + argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return messages[(type, name + argCount)] = found;
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && !c.destroyed)
                {
                    if (c is Behaviour b && b.awoken)
                    {
                        if (b is MonoBehaviour m) m.StopAllCoroutines();
                        SendDisable(b);
                        Send(b, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else if (o != null) o.destroyed = true;
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Disable(go);
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null && !go.transform.parent.destroyed) go.transform.SetParentRaw(null);
            foreach (Coroutine c in coroutines)
                if (c.owner.gameObject == null) c.done = true;
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.SetParentRaw(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and unserialized ones included,
                // where Unity's Instantiate carries over only serialized fields.
                var clone = (Component)c.CloneRaw();
                clone.go = copy;
                if (clone is Behaviour b) { b.awoken = false; b.started = false; b.live = false; }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // Points the copy's references into the copied hierarchy, as Unity's serializer does.
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields that hold an Object or an array of Objects are remapped. References
            // inside lists or nested serializable classes keep pointing at the original, where
            // Unity's serializer would remap them.
            for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
