// Stand-in of the Unity engine's player loop and scene loading: the part of the engine that the
// host program (example/) drives. It is not Unity API: the host registers scene builders, sets the
// screen and the input for a frame, and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const int AwakeCallback = 0, OnEnableCallback = 1, OnDisableCallback = 2, StartCallback = 3,
            UpdateCallback = 4, FixedUpdateCallback = 5, OnDestroyCallback = 6;
        /// <summary>
        /// Only these seven messages are ever sent: unlike Unity, this stub never calls LateUpdate
        /// or any collision, trigger or quit message.
        /// </summary>
        private static readonly string[] callbackNames = { "Awake", "OnEnable", "OnDisable", "Start", "Update", "FixedUpdate", "OnDestroy" };
        private static readonly Dictionary<Type, MethodInfo[]> callbacks = new Dictionary<Type, MethodInfo[]>();

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        private static readonly List<(MonoBehaviour target, MethodInfo method, float due, long order)> invokes = new List<(MonoBehaviour, MethodInfo, float, long)>();
        private static long invokeOrder;
        private static int building;
        private static readonly List<GameObject> pendingAwake = new List<GameObject>();
        private static string sceneToLoad;
        private static AsyncOperation loading;
        private static Vector2? touchNext;
        private static KeyCode? keyDownNext, keyUpNext;

        internal static string activeScene = "";

        /// <summary>Seconds that one frame lasts.</summary>
        public static float FrameStep = 0.02f;

        /// <summary>Set by Application.Quit: the host ends its loop.</summary>
        public static bool QuitRequested;

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Takes an object and its children out of the scene, as a prefab asset: never found,
        /// updated or destroyed by a scene load; Instantiate makes scene copies of it.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            go.Collect(tree);
            foreach (GameObject g in tree)
            {
                g.asset = true;
                objects.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
                bodies.RemoveAll(b => b.gameObject == g);
            }
            return go;
        }

        /// <summary>A touch that begins at this screen point in the next frame.</summary>
        public static void SetTouch(Vector2 position) { touchNext = position; }

        /// <summary>The key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key) { keyDownNext = key; }

        /// <summary>Destroys every object, kept ones too, and forgets pending work: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            bodies.Clear();
            destroys.Clear();
            invokes.Clear();
            pendingAwake.Clear();
            building = 0;
            sceneToLoad = null;
            loading = null;
            touchNext = null;
            keyDownNext = keyUpNext = null;
            activeScene = "";
            Time.timeScale = 1f;
            QuitRequested = false;
        }

        public static void RunFrame()
        {
            Time.realtime += FrameStep;
            Time.scaledTime += FrameStep * Time.timeScale;
            Input.touch = touchNext;
            Input.keyDown = keyDownNext;
            Input.keyUp = keyUpNext;
            keyUpNext = keyDownNext;
            touchNext = null;
            keyDownNext = null;

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.awoken && Runs(b))
                {
                    b.started = true;
                    Call(b, StartCallback);
                }
            }
            if (Time.timeScale > 0f)
            {
                // FixedUpdate and the physics step run exactly once per frame with that frame's
                // scaled step, whereas Unity runs them zero or more times per frame on its own
                // fixed timestep.
                RunPhase(FixedUpdateCallback);
                foreach (Rigidbody body in bodies.ToArray())
                {
                    if (!body.destroyed && body.gameObject.activeInHierarchy)
                    {
                        body.Step(FrameStep * Time.timeScale);
                    }
                }
            }
            RunPhase(UpdateCallback);

            List<(MonoBehaviour target, MethodInfo method, float due, long order)> due =
                invokes.Where(i => i.due <= Time.scaledTime).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
            invokes.RemoveAll(i => i.due <= Time.scaledTime);
            foreach (var invoke in due)
            {
                if (invoke.target != null)
                {
                    Guard(() => invoke.method.Invoke(invoke.target, null));
                }
            }
            EndOfFrame();
            Input.touch = null;
            Input.keyDown = Input.keyUp = null;
        }

        private static void EndOfFrame()
        {
            ProcessDestroys();
            // The asynchronous load always takes ten frames, whatever the scene, with progress
            // rising by tenths; in Unity both follow the real loading work.
            if (loading != null && ++loading.frames > 9)
            {
                loading.progress = 1f;
                loading.isDone = true;
                sceneToLoad = loading.scene;
                loading = null;
            }
            else if (loading != null)
            {
                loading.progress = loading.frames / 10f;
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
                {
                    DestroyNow(go);
                }
                activeScene = name;
                BeginBuild();
                if (builders.TryGetValue(name, out Action build))
                {
                    Guard(build);
                }
                else
                {
                    Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                }
                EndBuild();
                ProcessDestroys();
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        private static void ProcessDestroys()
        {
            List<(Object target, float due)> now = destroys.Where(d => d.due <= Time.scaledTime).ToList();
            destroys.RemoveAll(d => d.due <= Time.scaledTime);
            foreach (var d in now)
            {
                DestroyNow(d.target);
            }
        }

        private static void RunPhase(int callback)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Runs(b))
                {
                    Call(b, callback);
                }
            }
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void LoadScene(string name) { sceneToLoad = name; }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            loading = new AsyncOperation { scene = name };
            return loading;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building > 0)
            {
                pendingAwake.Add(go);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b && !c.gameObject.asset)
            {
                behaviours.Add(b);
            }
            if (c is Rigidbody r && !c.gameObject.asset)
            {
                bodies.Add(r);
            }
            if (building == 0 && !c.gameObject.asset && c.gameObject.activeInHierarchy)
            {
                Wake(c);
            }
        }

        private static void Wake(Component c)
        {
            c.awoken = true;
            Call(c, AwakeCallback);
            if (IsEnabled(c))
            {
                Call(c, OnEnableCallback);
            }
        }

        /// <summary>Components that can't be disabled count as enabled.</summary>
        private static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        private static void BeginBuild() { building++; }

        private static void EndBuild()
        {
            if (--building > 0)
            {
                return;
            }
            List<GameObject> created = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (GameObject go in created)
            {
                if (!go.destroyed && !go.asset && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (!c.awoken && !c.destroyed)
                        {
                            Wake(c);
                        }
                    }
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (building > 0 || go.asset)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (active && !c.awoken)
                {
                    Wake(c);
                }
                else if (c.awoken && IsEnabled(c))
                {
                    Call(c, active ? OnEnableCallback : OnDisableCallback);
                }
            }
        }

        internal static GameObject Clone(GameObject original, Vector3? position = null, Quaternion? rotation = null)
        {
            BeginBuild();
            GameObject clone = CloneTree(original, null);
            clone.name = original.name + "(Clone)";
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            EndBuild();
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Transform parent)
        {
            Type[] rect = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject go = new GameObject(source.name, rect);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            if (go.transform is RectTransform r)
            {
                r.sizeDelta = ((RectTransform)source.transform).sizeDelta;
            }
            if (parent != null)
            {
                go.transform.parentValue = parent;
                parent.children.Add(go.transform);
            }
            // Components are copied field by field with MemberwiseClone, so fields that point at
            // objects inside the original still point there and reference-type fields such as
            // lists are shared. Unity instead copies serialized data and remaps references within
            // the copied hierarchy.
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed).ToList())
            {
                c.CloneFor(go);
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CloneTree(child.gameObject, go.transform);
            }
            return go;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (!(target is null))
            {
                target.markedForDestroy = true;
                destroys.Add((target, Time.scaledTime + delay));
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToList())
                {
                    DestroyComponent(c);
                }
                go.transform.SetParent(null);
                go.destroyed = true;
            }
            else if (target is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.awoken && IsEnabled(c) && c.gameObject.activeInHierarchy)
            {
                Call(c, OnDisableCallback);
            }
            if (c.awoken)
            {
                Call(c, OnDestroyCallback);
            }
            c.destroyed = true;
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float delay)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
            {
                Debug.Log("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add((target, method, Time.scaledTime + delay, invokeOrder++));
        }

        internal static void Call(Component c, int callback)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            if (!callbacks.TryGetValue(c.GetType(), out MethodInfo[] methods))
            {
                methods = callbackNames.Select(n => c.GetType().GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)).ToArray();
                callbacks[c.GetType()] = methods;
            }
            if (methods[callback] != null)
            {
                Guard(() => methods[callback].Invoke(c, null));
            }
        }

        /// <summary>As in Unity, an exception in one callback is logged and the frame goes on.</summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception shown = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.Log(shown.GetType().Name + ": " + shown.Message + "\n" + shown.StackTrace);
            }
        }

        internal static GameObject FindObject(Func<GameObject, bool> match)
        {
            return FindObjects(match).FirstOrDefault();
        }

        /// <summary>Active scene objects, newest first; those already told to go at the end of a
        /// frame come last, so that of two objects with one name the one that stays is found.</summary>
        internal static List<GameObject> FindObjects(Func<GameObject, bool> match)
        {
            List<GameObject> found = new List<GameObject>();
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                GameObject go = objects[i];
                if (!go.destroyed && !go.asset && go.activeInHierarchy && match(go))
                {
                    found.Add(go);
                }
            }
            return found.OrderBy(go => go.markedForDestroy).ToList();
        }
    }
}
