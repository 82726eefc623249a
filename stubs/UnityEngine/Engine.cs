// Stand-in for the Unity player loop, which can't run here: the host registers a builder for each
// scene, launches, feeds input and steps frames. Messages are called by name on enabled scripts of
// active objects: Awake, OnEnable/OnDisable, Start, FixedUpdate, Update, LateUpdate, OnGUI, the
// physics messages and coroutines, in Unity's order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly List<Component> pendingAwake = new List<Component>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static int deferAwake;
        private static int levelToLoad = -1;

        /// <summary>Everything printed: log lines, URLs opened, ads, purchases. The host reads it.</summary>
        public static readonly List<string> Printed = new List<string>();
        public static Action<string> Output = Console.WriteLine;

        public static void Say(string line)
        {
            Printed.Add(line);
            if (Output != null) Output(line);
        }

        #region Host calls
        public static void RegisterScene(int index, string sceneName, Action build)
        {
            scenes[index] = new KeyValuePair<string, Action>(sceneName, build);
        }

        internal static int SceneCount { get { int count = 0; foreach (int i in scenes.Keys) count = Math.Max(count, i + 1); return count; } }

        /// <summary>Starts the program: scene 0 is built.</summary>
        public static void Launch() { LoadNow(0, false); }

        /// <summary>The program is closed and launched again in this process; PlayerPrefs stay.</summary>
        public static void Relaunch()
        {
            foreach (GameObject go in scene.ToArray()) Destroy(go, true);
            levelToLoad = -1;
            pendingDestroy.Clear();
            Time.time = 0f;
            Application.QuitRequested = false;
            Input.Clear();
            Unibiller.Clear();
            SupersonicEvents.Clear();
            AppLovin.Clear();
            Launch();
        }

        /// <summary>Turns a built object into an asset (a prefab): out of the scene, never updated.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.asset = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>The editor's OnDrawGizmos call, which the host makes when it builds a scene.</summary>
        public static void DrawGizmos(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Call(mb, "OnDrawGizmos", null);
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            Broadcast("Start");
            // FixedUpdate runs exactly once per Step and physics advances once by dt, whatever dt
            // is. Unity instead runs FixedUpdate zero or more times a frame, at its fixed
            // timestep.
            Broadcast("FixedUpdate");
            Physics.Simulate(dt);
            Broadcast("Update");
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                        foreach (Coroutine co in mb.routines.ToArray())
                            if (!mb.destroyed && go.activeInHierarchy && co.Ready() && !co.Advance()) mb.routines.Remove(co);
            Broadcast("LateUpdate");
            GUI.drawn.Clear();
            Broadcast("OnGUI");
            foreach (Object o in pendingDestroy.ToArray()) Destroy(o, true);
            pendingDestroy.Clear();
            Input.EndFrame();
            if (levelToLoad >= 0)
            {
                int level = levelToLoad;
                levelToLoad = -1;
                LoadNow(level, false);
            }
        }
        #endregion

        #region Scenes
        internal static void RequestLoad(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError("Level " + index + " couldn't be loaded"); return; }
            levelToLoad = index;
        }

        internal static void LoadNow(int index, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in scene.ToArray())
                    if (!go.transform.root.gameObject.keep) Destroy(go, true);
                Application.loadedLevel = index;
            }
            Say("scene " + index + " " + scenes[index].Key);
            deferAwake++;
            scenes[index].Value();
            deferAwake--;
            FlushAwake();
        }

        internal static int SceneIndex(string sceneName)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
                if (s.Value.Key == sceneName) return s.Key;
            return -1;
        }
        #endregion

        #region Objects
        internal static void Register(GameObject go) { scene.Add(go); }
        internal static List<GameObject> SceneObjects() { return new List<GameObject>(scene); }

        internal static void ComponentAdded(Component c)
        {
            if (deferAwake > 0) pendingAwake.Add(c);
            else Wake(c);
        }

        private static void FlushAwake()
        {
            if (deferAwake > 0) return;
            Component[] pending = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in pending) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed || mb.gameObject.asset || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.asset || deferAwake > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (nowActive) { if (!mb.awoken) Wake(mb); else if (mb.enabled) Call(mb, "OnEnable", null); }
                else if (mb.awoken && mb.enabled) { mb.routines.Clear(); Call(mb, "OnDisable", null); }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> copies = new List<KeyValuePair<Component, Component>>();
            deferAwake++;
            GameObject copy = CopyHierarchy(original, map, copies);
            foreach (KeyValuePair<Component, Component> pair in copies) CopyFields(pair.Key, pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = null;
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            deferAwake--;
            FlushAwake();
            return copy;
        }

        private static GameObject CopyHierarchy(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.activeField = original.activeField;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                copies.Add(new KeyValuePair<Component, Component>(c, cc));
                pendingAwake.Add(cc);
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map, copies);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        /// <summary>Copies every field; references that point inside the original point inside the copy.</summary>
        private static void CopyFields(Component original, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private and non-serialized ones too, and
                    // only arrays get a copy of their own, so a List or other reference field is
                    // shared by the original and the clone. Unity's Instantiate copies serialized
                    // fields only and gives the clone its own serialized lists.
                    object value = f.GetValue(original);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Array array)
                    {
                        Array arrayCopy = (Array)array.Clone();
                        for (int i = 0; i < arrayCopy.Length; i++)
                            if (arrayCopy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) arrayCopy.SetValue(me, i);
                        value = arrayCopy;
                    }
                    f.SetValue(copy, value);
                }
            }
            copy.AfterCopy();
        }

        internal static void Destroy(Object obj, bool now)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (!now) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); return; }
            // Destroying an object sends only OnDisable here. This stub never calls OnDestroy,
            // which Unity calls on destroyed scripts.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject, true);
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled && go.activeInHierarchy) Call(mb, "OnDisable", null);
                    c.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                scene.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
        #endregion

        #region Messages
        internal static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && !mb.gameObject.asset && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && IsLive(mb)) live.Add(mb);
            return live;
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (!IsLive(mb)) continue;
                if (message == "Start") { if (mb.started) continue; mb.started = true; }
                Call(mb, message, null);
            }
        }

        /// <summary>Sends a message to every enabled script of an object; whether one received it.</summary>
        internal static bool Send(GameObject go, string message, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && IsLive(mb)) received |= Call(mb, message, arg);
            return received;
        }

        /// <summary>Calls a method by name, private ones too; an exception is logged, as in Unity.</summary>
        internal static bool Call(MonoBehaviour target, string message, object arg)
        {
            MethodInfo method = Lookup(target.GetType(), message);
            if (method == null) return false;
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { arg });
                if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            return true;
        }

        private static MethodInfo Lookup(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && m.GetParameters().Length <= 1) { found = m; break; }
            methods[key] = found;
            return found;
        }
        #endregion
    }
}
