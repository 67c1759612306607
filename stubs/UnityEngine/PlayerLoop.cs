// Stand-in for Unity's player loop: scenes, the frame loop and its messages (Awake, OnEnable,
// Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter2D, the application's
// pause and quit), Invoke, Destroy, Instantiate and 2D/3D physics as plain steps. A frame is a fixed
// step of game time, so a run is the same every time. The start drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.PlayerLoop
{
    public static class EngineLoop
    {
        /// <summary>Unscaled seconds of one frame.</summary>
        public const float FrameTime = 0.02f;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Queue<(string target, string method, string message)> messages = new Queue<(string, string, string)>();
        static HashSet<(int, int)> overlaps = new HashSet<(int, int)>();
        static string pendingScene;
        static float fixedTimeLeft;
        static int suspended;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeatRate;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Every object not kept by DontDestroyOnLoad goes, then the named scene is built.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.keepOnLoad)
                    DestroyNow(go);
            }
            var before = new HashSet<GameObject>(roots);
            suspended++;
            try { scenes[name](); }
            finally { suspended--; }
            foreach (GameObject go in roots.ToArray())
            {
                if (!before.Contains(go))
                    Refresh(go, true);
            }
        }

        /// <summary>Takes the object out of the scene: it is only a template for Instantiate.</summary>
        public static void MakeAsset(GameObject go)
        {
            roots.Remove(go);
            go.asset = true;
        }

        /// <summary>The platform's UnitySendMessage: delivered at the start of the next frame.</summary>
        public static void SendMessageLater(string target, string method, string message)
        {
            messages.Enqueue((target, method, message));
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
                Step();
        }

        public static void Step()
        {
            Time.Advance(FrameTime);
            while (messages.Count > 0)
            {
                var m = messages.Dequeue();
                GameObject target = GameObject.Find(m.target);
                if (target)
                    target.SendMessage(m.method, m.message);
            }
            foreach (Behaviour b in Running())
            {
                if (!b.started && b.running)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            float frameDelta = Time.deltaTime;
            fixedTimeLeft += frameDelta;
            while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            Send("Update");
            RunInvokes();
            Send("LateUpdate");
            Input.EndFrame();
            EndOfFrame();
        }

        /// <summary>Sends a message to every running behaviour, started or not, e.g. OnApplicationPause.</summary>
        public static void Broadcast(string message, object arg)
        {
            Send(message, arg, false);
        }

        public static void Quit()
        {
            // Only OnApplicationQuit and the PlayerPrefs save happen here; Unity also tears the
            // scene down on quit, sending OnDisable and OnDestroy, which this stub leaves to
            // Reset.
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object, kept ones too, and clears what is pending: a new process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
                DestroyNow(go);
            pendingDestroy.Clear();
            invokes.Clear();
            messages.Clear();
            overlaps.Clear();
            pendingScene = null;
            Time.Reset();
        }

        static void Send(string message, object arg = null, bool startedOnly = true)
        {
            foreach (Behaviour b in Running())
            {
                if (b.running && (b.started || !startedOnly))
                    Call(b, message, arg);
            }
        }

        internal static IEnumerable<GameObject> Live()
        {
            var stack = new Stack<GameObject>(Enumerable.Reverse(roots));
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (!go.activeInHierarchy)
                    continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    stack.Push(go.transform.children[i].gameObject);
            }
        }

        static List<Behaviour> Running()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in Live().ToList())
                list.AddRange(go.components.OfType<Behaviour>().Where(b => b.running));
            return list;
        }

        /// <summary>Calls a message by name, at any access level; an exception is logged and the frame goes on.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || c.destroyed)
                return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>
        /// Brings the components in line with the hierarchy: Awake once an object is active, then
        /// OnEnable or OnDisable as each behaviour starts or stops running.
        /// </summary>
        internal static void Refresh(GameObject go, bool children)
        {
            if (suspended > 0 || go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed)
                    continue;
                if (!c.awoken && go.activeInHierarchy)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                if (c is Behaviour b)
                {
                    bool run = c.awoken && b._enabled && go.activeInHierarchy && !c.destroyed;
                    if (run != b.running)
                    {
                        b.running = run;
                        Call(b, run ? "OnEnable" : "OnDisable");
                    }
                }
            }
            if (children)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Refresh(child.gameObject, true);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeatRate)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.timeExact + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && i.method == method);
        }

        static void RunInvokes()
        {
            while (true)
            {
                Invocation next = invokes.Where(i => i.due <= Time.timeExact + 1e-6).OrderBy(i => i.due).FirstOrDefault();
                if (next == null)
                    return;
                if (next.repeatRate > 0)
                    next.due += next.repeatRate;
                else
                    invokes.Remove(next);
                if (next.target)
                    Call(next.target, next.method);
                else
                    invokes.Remove(next);
            }
        }

        static void Physics(float dt)
        {
            var colliders = new List<CircleCollider2D>();
            foreach (GameObject go in Live().ToList())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody2D body && !body.isKinematic)
                    {
                        body.velocity += new Vector2(0, -9.81f * body.gravityScale * dt);
                        go.transform.position += (Vector3)(body.velocity * dt);
                    }
                    else if (c is Rigidbody body3d)
                    {
                        // A 3D body only drifts by its velocity in this stub, with no gravity and
                        // no check of isKinematic, unlike Unity, where a Rigidbody with useGravity
                        // set (the default) also falls.
                        go.transform.position += body3d.velocity * dt;
                    }
                    else if (c is CircleCollider2D circle && circle.enabled)
                    {
                        colliders.Add(circle);
                    }
                }
            }
            var now = new HashSet<(int, int)>();
            var entered = new List<(CircleCollider2D, CircleCollider2D)>();
            // Any two enabled circle colliders that overlap count as a trigger contact here, with
            // no isTrigger or Rigidbody2D required, and only entering is reported; Unity needs a
            // trigger and a Rigidbody2D in the pair and also sends OnTriggerStay2D and
            // OnTriggerExit2D.
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    if (!overlaps.Contains(key))
                        entered.Add((a, b));
                }
            }
            overlaps = now;
            foreach (var (a, b) in entered)
            {
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
        }

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (!self.enabled || !self.gameObject.activeInHierarchy)
                return;
            // Only running behaviours receive the message here, unlike Unity, which sends trigger
            // messages to disabled MonoBehaviours too.
            foreach (Behaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.running)
                    Call(b, "OnTriggerEnter2D", other);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj is GameObject go)
                    DestroyNow(go);
                else if (obj is Component c && !(c is Transform))
                    DestroyComponent(c);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            go.destroyed = true;
            if (go.transform.parent is null)
                roots.Remove(go);
            else
                go.transform.parent.children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c is Behaviour b && b.running)
            {
                b.running = false;
                Call(c, "OnDisable");
            }
            if (c.awoken)
                Call(c, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform))
                c.gameObject.components.Remove(c);
        }

        /// <summary>Unity serializes a null list field as an empty list.</summary>
        internal static void EmptySerializedLists(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        yield return f;
                }
            }
        }

        /// <summary>
        /// Copies the object with its children and components, as Unity serializes them: references
        /// that pointed inside the original point inside the copy, the rest stay. Awake and OnEnable of
        /// the copy run before it returns.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            suspended++;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        foreach (FieldInfo f in SerializedFields(from.GetType()))
                        {
                            if (TryRemap(f.GetValue(from), map, out object value))
                                f.SetValue(pair.Value, value);
                        }
                    }
                }
                copy.name = source.name + "(Clone)";
                if (parent != null)
                    copy.transform.SetParent(parent, false);
                if (position.HasValue)
                    copy.transform.position = position.Value;
                if (rotation.HasValue)
                    copy.transform.rotation = rotation.Value;
            }
            finally { suspended--; }
            Refresh(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelfField = source.activeSelfField };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)component)._enabled = b._enabled;
                copy.Attach(component);
                map[c] = component;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static bool TryRemap(object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            switch (value)
            {
                case null:
                case string _:
                    return true;
                case Object o:
                    result = map.TryGetValue(o, out Object inCopy) ? inCopy : o;
                    return true;
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < arrayCopy.Length; i++)
                    {
                        TryRemap(arrayCopy.GetValue(i), map, out object element);
                        arrayCopy.SetValue(element, i);
                    }
                    result = arrayCopy;
                    return true;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        TryRemap(item, map, out object element);
                        listCopy.Add(element);
                    }
                    result = listCopy;
                    return true;
                default:
                    // A field holding a reference to a plain serializable class returns false and
                    // is left at the new component's constructor value, and such an element inside
                    // a list or array stays shared with the original, whereas Unity deep-copies
                    // serializable classes.
                    return value.GetType().IsValueType;
            }
        }
    }
}
