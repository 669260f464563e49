// Stand-in for the Unity engine: the host API (frame loop, scene loader, console screen and touch) and asset bundles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    // Stands in for what the Unity player does around the scripts: the frame loop, the scene loader, the screen and touch.
    public static class Engine
    {
        // Seconds one frame lasts (unscaled).
        public static float FrameTime = 0.05f;
        // Where label changes, logs and opened URLs are printed.
        public static TextWriter Output = Console.Out;
        // URLs passed to Application.OpenURL, in order.
        public static readonly List<string> OpenedUrls = new List<string>();
        // True once Application.Quit was called.
        public static bool QuitRequested { get; internal set; }

        // Every game object in the scene (children too), in the order they came in.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        internal static int frame;
        static readonly List<Action> resetActions = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        // A fresh world: destroys every object, time 0, timeScale 1, Resources read from resourcesPath,
        // persistentDataPath = dataPath (PlayerPrefs read from its file), runs every OnReset action.
        public static void Reset(string resourcesPath, string dataPath)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent is null && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            bundles.Clear();
            frame = 0;
            Input.pressedFrame = 0;
            Time.Reset();
            OpenedUrls.Clear();
            QuitRequested = false;
            Directory.CreateDirectory(dataPath);
            Application.Reset(dataPath);
            Resources.Reset(resourcesPath);
            PlayerPrefs.Load();
            foreach (var action in resetActions)
            {
                action();
            }
        }

        // Stand-ins register the resetting of their static state here.
        public static void OnReset(Action action)
        {
            resetActions.Add(action);
        }

        // One frame: Awake/Start of new components, Update, coroutines.
        public static void Step()
        {
            frame++;
            Time.Advance(FrameTime);
            foreach (var component in ActiveComponents())
            {
                if (component.awoken && !component.started && !component.destroyed && component.gameObject.activeInHierarchy)
                {
                    component.started = true;
                    Send(component, "Start");
                }
            }
            foreach (var component in ActiveComponents())
            {
                if (component.started && !component.destroyed && component.gameObject.activeInHierarchy)
                {
                    Send(component, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.frame == frame)
                {
                    continue;
                }
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                else if (Ready(coroutine))
                {
                    Advance(coroutine);
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
            while (pendingDestroy.Count > 0)
            {
                var pending = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var obj in pending)
                {
                    DestroyNow(obj);
                }
            }
        }

        // Frames for that many seconds of unscaled time.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.0001);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // Frames until done() (giving real I/O such as WWW a moment each frame) or maxSeconds of unscaled time; returns done().
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            double end = Time.unscaledNow + maxSeconds - 0.0001;
            while (!done() && Time.unscaledNow < end)
            {
                Thread.Sleep(5);
                WaitForDownloads();
                Step();
            }
            return done();
        }

        // A download takes real time, however busy the machine: while a coroutine waits on one, the frame waits
        // for it too (a few seconds at the most).
        static void WaitForDownloads()
        {
            var deadline = DateTime.UtcNow.AddSeconds(5);
            while (coroutines.Exists(coroutine => !coroutine.done && coroutine.wait is WWW && !((WWW)coroutine.wait).isDone)
                && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(5);
            }
        }

        // Clicks the UIButton (runs its onClick; an exception is logged, as the engine does) or the UIToggle (flips its value) on
        // the active object with that name as a touch (Input sees it pressed on the next frame); false when there is none.
        public static bool Click(string objectName)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.name != objectName || !go.activeInHierarchy)
                {
                    continue;
                }
                var button = go.GetComponent<UIButton>();
                var toggle = go.GetComponent<UIToggle>();
                if (button != null && button.isEnabled || toggle != null)
                {
                    Output.WriteLine("click " + objectName);
                    Input.pressedFrame = frame + 1;
                    try
                    {
                        if (toggle != null)
                        {
                            toggle.value = !toggle.value;
                            Output.WriteLine(objectName + ": " + (toggle.value ? "on" : "off"));
                        }
                        else
                        {
                            EventDelegate.Execute(button.onClick);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    return true;
                }
            }
            return false;
        }

        // Sets a serialized field (any access) by name, as the scene loader does.
        public static void SetField(object target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
                var property = type.GetProperty(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    property.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // Sends OnApplicationPause(paused) to every component.
        public static void Pause(bool paused)
        {
            Output.WriteLine("OnApplicationPause " + paused);
            foreach (var component in ActiveComponents())
            {
                Send(component, "OnApplicationPause", paused);
            }
        }

        // Makes the content of an asset bundle at path, as the engine's asset build would; AssetBundle.LoadFromFile(path) finds it.
        // The assets leave the scene: they are templates that wake only as copies.
        public static void AddAssetBundle(string path, params GameObject[] assets)
        {
            foreach (var asset in assets)
            {
                MakeTemplate(asset);
            }
            bundles[AssetBundle.Key(path)] = new AssetBundle { name = Path.GetFileName(path), assets = assets };
        }

        internal static void MakeTemplate(GameObject go)
        {
            bool was = go.activeInHierarchy;
            SetInScene(go, false);
            ActiveChanged(go, was);
        }

        static List<Component> ActiveComponents()
        {
            var found = new List<Component>();
            foreach (var go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.components);
                }
            }
            return found;
        }

        #region Object model

        internal static void SetParent(Transform transform, Transform parent, bool enterScene)
        {
            var go = transform.gameObject;
            bool was = go.activeInHierarchy;
            if (!(transform.parentTransform is null))
            {
                transform.parentTransform.children.Remove(transform);
            }
            transform.parentTransform = parent;
            if (!(parent is null))
            {
                parent.children.Add(transform);
            }
            SetInScene(go, parent is null ? go.inScene || enterScene : parent.gameObject.inScene);
            ActiveChanged(go, was);
        }

        static void SetInScene(GameObject go, bool inScene)
        {
            if (go.inScene != inScene)
            {
                go.inScene = inScene;
                if (inScene)
                {
                    objects.Add(go);
                }
                else
                {
                    objects.Remove(go);
                }
            }
            foreach (var child in go.transform.children)
            {
                SetInScene(child.gameObject, inScene);
            }
        }

        // After a change that may have (de)activated go in the hierarchy: wakes (enables) it or stops its coroutines.
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was)
            {
                Wake(go);
            }
            else if (was && !now)
            {
                foreach (var behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        static void Wake(GameObject go)
        {
            foreach (var component in go.components.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Wake(component);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Wake(child.gameObject);
                }
            }
        }

        // Awake the first time the component is active, then OnEnable each time it becomes active.
        internal static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            Send(component, "OnEnable");
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            var go = obj as GameObject;
            var component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    return;
                }
                Bury(component);
                component.gameObject.components.Remove(component);
                return;
            }
            foreach (var part in go.GetComponentsInChildren<Component>(true))
            {
                Bury(part);
            }
            if (!(go.transform.parentTransform is null))
            {
                go.transform.parentTransform.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            foreach (var part in go.GetComponentsInChildren<Transform>(true))
            {
                part.gameObject.destroyed = true;
                objects.Remove(part.gameObject);
            }
        }

        static void Bury(Component component)
        {
            if (component.awoken)
            {
                Send(component, "OnDestroy");
            }
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.StopAllCoroutines();
            }
            component.destroyed = true;
        }

        // Calls a message (any access, inherited too) by name, as the engine does; an exception is logged.
        internal static void Send(Component component, string method, params object[] args)
        {
            var info = FindMethod(component.GetType(), method, args.Length);
            if (info == null)
            {
                return;
            }
            try
            {
                var routine = info.Invoke(component, info.GetParameters().Length == 0 ? null : args) as IEnumerator;
                // A message that returns IEnumerator (such as IEnumerator Start) runs as a coroutine, as the engine does.
                if (routine != null)
                {
                    ((MonoBehaviour)component).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (var info in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int count = info.GetParameters().Length;
                        if (info.Name == name && (count == argCount || count == 0) && (found == null || count == argCount))
                        {
                            found = info;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        // The instance fields of a component type and its bases below Component.
        internal static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] found;
            if (!fields.TryGetValue(type, out found))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                found = fields[type] = list.ToArray();
            }
            return found;
        }

        #endregion

        #region Coroutines

        // Runs the coroutine to its next yield and notes what it waits for.
        internal static void Advance(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Debug.LogException(e);
                return;
            }
            var wait = coroutine.routine.Current;
            if (wait is WaitForSeconds)
            {
                coroutine.until = Time.now + ((WaitForSeconds)wait).seconds - 0.00001;
            }
            else if (wait is IEnumerator)
            {
                wait = coroutine.owner.StartCoroutine((IEnumerator)wait);
            }
            coroutine.wait = wait;
        }

        static bool Ready(Coroutine coroutine)
        {
            var wait = coroutine.wait;
            if (wait is WaitForSeconds)
            {
                return Time.now >= coroutine.until;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).done;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            if (wait is AssetBundleRequest)
            {
                return ((AssetBundleRequest)wait).isDone;
            }
            return true;
        }

        #endregion
    }

    // Stands in for Unity's asset bundle: the assets the host built for a path.
    public class AssetBundle : Object
    {
        internal GameObject[] assets;
        internal bool loaded;

        internal static string Key(string path)
        {
            return Path.GetFullPath(path.StartsWith("file://") ? new Uri(path).LocalPath : path);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            AssetBundle bundle;
            if (!Engine.bundles.TryGetValue(Key(path), out bundle))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (bundle.loaded)
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because it is already loaded.");
                return null;
            }
            bundle.loaded = true;
            return bundle;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest { asset = Array.Find(assets, asset => asset.name == name), frame = Engine.frame };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded = false;
        }
    }

    // Stands in for Unity's asynchronous asset load: done on the next frame.
    public class AssetBundleRequest
    {
        internal int frame;

        public Object asset { get; internal set; }

        public bool isDone
        {
            get { return Engine.frame > frame; }
        }
    }
}
