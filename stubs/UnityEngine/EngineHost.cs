// Stands in for the Unity engine: the player loop that a host program or a test drives (scenes,
// frames, messages, Instantiate, Destroy), and the calls with which it plays Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine: registered scenes, the live objects, their messages and the frame loop.
    /// Awake and OnEnable wait while a scene or a clone is being built, so the builder can set
    /// fields after AddComponent; elsewhere they run at once.
    /// </summary>
    public static class EngineHost
    {
        private static readonly List<GameObject> live = new List<GameObject>();
        private static readonly List<GameObject> prefabs = new List<GameObject>();
        private static readonly List<string> sceneNames = new List<string>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<GameObject> deferred = new List<GameObject>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int deferDepth;
        private static bool inFrame;
        private static bool loading;
        private static string pendingScene;
        private static float fixedAccumulator;

        internal static string activeSceneName = string.Empty;
        internal static int activeSceneIndex = -1;

        /// <summary>
        /// Set by Application.Quit; the host loop ends when it sees it.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The active scene's root objects (not those kept by DontDestroyOnLoad).
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return LiveObjects().Where(go => go.transform.parent == null && !go.dontDestroyOnLoad); }
        }

        /// <summary>
        /// Destroys everything without messages and clears scenes, prefabs, Resources, input, time,
        /// the PlayerPrefs cache, the quit flag and the settings the host may have changed
        /// (persistentDataPath stays).
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in live.Concat(prefabs).ToArray())
                MarkDestroyed(go);
            live.Clear();
            prefabs.Clear();
            sceneNames.Clear();
            scenes.Clear();
            pendingDestroys.Clear();
            deferred.Clear();
            Coroutine.running.Clear();
            deferDepth = 0;
            inFrame = loading = false;
            pendingScene = null;
            fixedAccumulator = 0;
            activeSceneName = string.Empty;
            activeSceneIndex = -1;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Application.Reset();
            Physics2D.Reset();
            Social.Reset();
            AndroidJavaObject.Calls.Clear();
        }

        /// <summary>
        /// A scene is a builder that creates its objects; its build index is the registration
        /// order.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneNames.Add(name);
            scenes[name] = build;
        }

        internal static bool HasScene(string name)
        {
            return name != null && scenes.ContainsKey(name);
        }

        /// <summary>
        /// From a script during a frame the load happens at the end of that frame; otherwise at
        /// once.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (inFrame || loading)
                pendingScene = name;
            else
                LoadNow(name);
        }

        private static void LoadNow(string name)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            loading = true;
            try
            {
                foreach (GameObject go in LiveObjects())
                    if (go.transform.parent == null && !go.dontDestroyOnLoad)
                        DestroyNow(go);
                GameObject[] survivors = LiveObjects();
                activeSceneName = name;
                activeSceneIndex = sceneNames.IndexOf(name);
                Time.timeSinceLevelLoad = 0;
                deferDepth++;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    EndDefer();
                }
                foreach (GameObject go in survivors)
                    foreach (Component c in go.components.ToArray())
                        if (c.enableCalled && c.gameObject.activeInHierarchy)
                            Call(c, "OnLevelWasLoaded", activeSceneIndex);
                ProcessDestroys();
            }
            finally
            {
                loading = false;
            }
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadNow(next);
            }
        }

        /// <summary>
        /// One frame: Start for new scripts, the fixed steps (FixedUpdate, physics), Update,
        /// coroutines, LateUpdate, OnGUI, due Destroy calls, a pending scene load, and the end of
        /// this frame's key and button presses.
        /// </summary>
        public static void Frame(float dt = 1f / 60f)
        {
            inFrame = true;
            try
            {
                Time.BeginFrame(dt);
                Input.BeginFrame();
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Broadcast("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    Time.inFixedStep = false;
                }
                Broadcast("Update");
                Coroutine.ResumeAll();
                Broadcast("LateUpdate");
                Broadcast("OnGUI");
                ProcessDestroys();
            }
            finally
            {
                Time.inFixedStep = false;
                inFrame = false;
                Input.EndFrame();
            }
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadNow(next);
            }
        }

        public static void Frames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
                Frame(dt);
        }

        /// <summary>
        /// A GameObject outside every scene: kept across loads, not found by lookups, sent no
        /// messages. Objects put under it become part of it; Instantiate makes live copies.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject prefab = new GameObject(name, true);
            prefabs.Add(prefab);
            return prefab;
        }

        /// <summary>
        /// Sends OnTrigger{phase}2D ("Enter", "Stay" or "Exit") to the scripts of both colliders'
        /// objects (and their bodies' objects), each getting the other collider.
        /// </summary>
        public static void SendTrigger(Collider2D a, Collider2D b, string phase = "Enter")
        {
            Deliver(a, "OnTrigger" + phase + "2D", b);
            Deliver(b, "OnTrigger" + phase + "2D", a);
        }

        /// <summary>
        /// Sends OnCollision{phase}2D to both sides, each with a Collision2D describing the other;
        /// the relative velocity comes from the bodies unless given.
        /// </summary>
        public static void SendCollision(Collider2D a, Collider2D b, string phase = "Enter", Vector2? relativeVelocity = null)
        {
            Vector2 relative = relativeVelocity ?? Velocity(b) - Velocity(a);
            Vector2 point = (a.bounds.center + b.bounds.center) * 0.5f;
            Vector2 normal = ((Vector2)(a.bounds.center - b.bounds.center)).normalized;
            Deliver(a, "OnCollision" + phase + "2D", new Collision2D(b, relative, point, normal));
            Deliver(b, "OnCollision" + phase + "2D", new Collision2D(a, -relative, point, -normal));
        }

        /// <summary>
        /// Whether the scripts of the collider's object and its body's object have had their Start;
        /// as in Unity, no contact reaches a script before that.
        /// </summary>
        public static bool Started(Collider2D collider)
        {
            return Receivers(collider).All(go => !go.components.Any(WaitsForStart));
        }

        private static Vector2 Velocity(Collider2D collider)
        {
            Rigidbody2D body = collider.attachedRigidbody;
            return body != null ? body.velocity : Vector2.zero;
        }

        /// <summary>
        /// The objects whose scripts hear of a collider's contacts: its own and its body's.
        /// </summary>
        private static List<GameObject> Receivers(Collider2D receiver)
        {
            Rigidbody2D body = receiver.attachedRigidbody;
            List<GameObject> targets = new List<GameObject> { receiver.gameObject };
            if (body != null && body.gameObject != receiver.gameObject)
                targets.Add(body.gameObject);
            return targets;
        }

        private static void Deliver(Collider2D receiver, string message, object argument)
        {
            foreach (GameObject go in Receivers(receiver))
                foreach (Component c in go.components.ToArray())
                    if (c.enableCalled && go.activeInHierarchy)
                        Call(c, message, argument);
        }

        internal static GameObject[] LiveObjects()
        {
            return live.Where(go => !go.destroyed).ToArray();
        }

        internal static void Register(GameObject go)
        {
            live.Add(go);
        }

        /// <summary>
        /// Components of the type (or GameObjects) on active live objects, in creation order.
        /// </summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        yield return c;
            }
        }

        internal static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            live.Remove(go);
            foreach (Transform child in go.transform.children)
                MakePrefab(child.gameObject);
        }

        internal static void Added(Component component)
        {
            GameObject go = component.gameObject;
            if (go.isPrefab || !go.activeInHierarchy)
                return;
            if (deferDepth > 0)
                deferred.Add(go);
            else
                Wake(component);
        }

        internal static void Activated(GameObject go)
        {
            if (deferDepth > 0)
                deferred.Add(go);
            else
                ActivateTree(go);
        }

        private static void EndDefer()
        {
            if (--deferDepth > 0)
                return;
            GameObject[] list = deferred.Distinct().ToArray();
            deferred.Clear();
            foreach (GameObject go in list)
                ActivateTree(go);
        }

        private static void ActivateTree(GameObject go)
        {
            if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                ActivateTree(child.gameObject);
        }

        /// <summary>
        /// Awake the first time, then OnEnable if enabled; only on an active live object.
        /// </summary>
        internal static void Wake(Component c)
        {
            GameObject go = c.gameObject;
            if (c.destroyed || go.isPrefab || !go.activeInHierarchy)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && !c.destroyed && go.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enableCalled)
                    Disable(b);
                if (c is MonoBehaviour m)
                    m.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
                Deactivate(child.gameObject);
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (GameObject go in LiveObjects())
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (WaitsForStart(c) && go.activeInHierarchy)
                        {
                            c.started = true;
                            any = true;
                            Call(c, "Start");
                        }
                    }
                }
            }
        }

        private static bool WaitsForStart(Component c)
        {
            return c is MonoBehaviour && !c.started && c.enableCalled && !c.destroyed;
        }

        private static void Broadcast(string message)
        {
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.components.ToArray())
                    if (c.started && c.enableCalled && !c.destroyed && go.activeInHierarchy)
                        Call(c, message);
        }

        internal static void SendMessage(GameObject go, string methodName, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour)
                        received |= Call(c, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Calls the named method, public or private, declared on the component's class or a base
        /// class; with an argument a one-parameter method is preferred, else a parameterless one.
        /// An exception is logged, as Unity does.
        /// </summary>
        internal static bool Call(Component c, string name, params object[] args)
        {
            MethodInfo method = FindMethod(c.GetType(), name, args.Length);
            if (method == null)
                return false;
            try
            {
                int count = method.GetParameters().Length;
                method.Invoke(c, count == 0 ? null : args.Length == count ? args : new object[count]);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? candidates.FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null)
                pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, float> entry in pendingDestroys.ToArray())
            {
                if (entry.Value <= Time.time)
                {
                    pendingDestroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        /// <summary>
        /// OnDisable for what was enabled, OnDestroy for what was awake, then the object reads as
        /// null.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.isPrefab)
                    Deactivate(go);
                Transform parent = go.transform.parent;
                foreach (Component c in go.GetComponentsInChildren<Component>(true))
                    if (c.awoken)
                        Call(c, "OnDestroy");
                if (parent != null)
                    parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enableCalled)
                    Disable(b);
                if (c is MonoBehaviour m)
                    m.StopAllCoroutines();
                if (c.awoken)
                    Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
            foreach (Component c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            live.Remove(go);
        }

        /// <summary>
        /// Instantiate: copies the whole hierarchy and the fields of its components, public and
        /// private, pointing references inside the copied hierarchy at the copies; arrays and lists
        /// are copied too. The root gets "(Clone)"; Awake and OnEnable run once the copy is
        /// complete.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            deferDepth++;
            try
            {
                root = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                if (parent != null)
                    root.transform.SetParent(parent, worldSpace);
                if (position != null)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation;
                }
                deferred.Add(root);
            }
            finally
            {
                EndDefer();
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf)
                copy.SetActive(false);
            if (source.transform is RectTransform)
                copy.transform.ReplaceWith(new RectTransform());
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components.Skip(1))
            {
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(added);
                map[c] = added;
            }
            foreach (Transform child in from.children)
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        /// <summary>
        /// Copies the fields that hold values, strings, engine objects, arrays, lists, events and
        /// [Serializable] objects (shared, not copied); readonly fields, delegates and other
        /// collections keep the new component's own.
        /// </summary>
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    bool copied = value == null || value.GetType().IsValueType || value is string || value is Object || value is IList
                        || value is UnityEvent<bool> || value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is IEnumerable) && !(value is Delegate);
                    if (!field.IsInitOnly && copied)
                        field.SetValue(to, Remap(value, map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object target;
            if (value is Object o)
                return map.TryGetValue(o, out target) ? target : value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && (value is ArrayList || value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            if (value is UnityEvent<bool> unityEvent)
                return unityEvent.Copy();
            return value;
        }
    }
}
