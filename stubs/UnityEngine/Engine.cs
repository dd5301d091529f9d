// Engine stand-in: the player loop behind the scripts (live objects, messages called by name, frames, destroy, level load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation { internal MonoBehaviour owner; internal string name; internal float time; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int pendingLevel = -1;
        internal static bool assetMode;
        static List<GameObject> batch;
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal static void Created(GameObject go)
        {
            go.asset = assetMode || batch != null;
            if (assetMode) return;
            if (batch != null) batch.Add(go);
            else objects.Add(go);
        }

        // Builds objects without messages, then makes them live together (Awake/OnEnable), as a level load or Instantiate does.
        internal static T Batch<T>(Func<T> build)
        {
            List<GameObject> outer = batch, made = batch = new List<GameObject>();
            try { return build(); }
            finally
            {
                batch = outer;
                if (outer != null) outer.AddRange(made);
                else
                {
                    var set = new HashSet<GameObject>(made);
                    foreach (GameObject go in made) { go.asset = false; if (!go.destroyed) objects.Add(go); }
                    foreach (GameObject go in made)
                        if (go.transform.parent == null || !set.Contains(go.transform.parent.gameObject)) RefreshTree(go);
                }
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.go == null || !(c is MonoBehaviour mb)) return;
            if (!c.awoken && Active(c.go))
            {
                c.awoken = true;
                behaviours.Add(mb);
                Call(c, "Awake", null);
            }
            bool on = !c.destroyed && c.awoken && mb.enabled && Active(c.go);
            if (on != c.on)
            {
                c.on = on;
                Call(c, on ? "OnEnable" : "OnDisable", null);
            }
            if (!Active(c.go)) mb.StopAllCoroutines();
        }

        internal static bool Active(GameObject go) { return go.live && go.activeInHierarchy; }

        // The first method of that name whose parameters fit, searched from the most-derived class up (private ones too).
        static MethodInfo Find(Type type, string name, object arg)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] list))
            {
                var found = new List<MethodInfo>();
                for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) found.Add(m);
                methods[(type, name)] = list = found.ToArray();
            }
            MethodInfo any = null;
            foreach (MethodInfo m in list)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null || !ps[0].ParameterType.IsInstanceOfType(arg))) continue;
                if (ps.Length == (arg == null ? 0 : 1)) return m;
                any = any ?? m;
            }
            return any;
        }

        internal static bool Invoke(object target, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = Find(target.GetType(), name, arg);
            if (m == null) return false;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static object Call(object target, string name, object arg)
        {
            Invoke(target, name, arg, out object result);
            return result;
        }

        // mode 0: the object itself, 1: it and its parents, 2: it and its children.
        internal static void SendMessage(GameObject go, int mode, string name, object arg, SendMessageOptions options)
        {
            var targets = new List<GameObject>();
            if (mode == 1) for (Transform t = go.transform; t != null; t = t.parent) targets.Add(t.gameObject);
            else if (mode == 2) foreach (Transform t in go.GetComponentsInChildren<Transform>()) targets.Add(t.gameObject);
            else targets.Add(go);
            bool found = false;
            foreach (GameObject g in targets)
                if (Active(g))
                    foreach (Component c in g.components.ToArray()) found |= Invoke(c, name, arg, out _);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Destroy(Object obj, bool now)
        {
            if (obj == null) return;
            if (!now) { if (!doomed.Contains(obj)) doomed.Add(obj); return; }
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c) { Kill(c); c.go.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) Kill(c);
            go.destroyed = true;
            go.transform.Detach();
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c.on) { c.on = false; Call(c, "OnDisable", null); }
            if (c.awoken) Call(c, "OnDestroy", null);
            c.destroyed = true;
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); behaviours.Remove(mb); }
        }

        internal static void DestroyAll(bool keepMarked)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !(keepMarked && go.keepOnLoad)) DestroyTree(go);
        }

        internal static void LoadLevel(int index)
        {
            DestroyAll(true);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            // No OnLevelWasLoaded message follows the load here, unlike Unity 4, which sends it to
            // the scripts once the new level is in.
            Batch(() => { scenes[index].Value(); return 0; });
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.on && mb.started) Call(mb, message, null);
        }

        static void RunCoroutines(bool atEndOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready(atEndOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>
        /// This loop calls only Start, Update, pending Invokes, coroutines and LateUpdate, then
        /// runs deferred destroys and level loads; Unity also calls FixedUpdate and OnGUI, which
        /// this frame loop does not call.
        /// </summary>
        internal static void Frame(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.on || mb.started) continue;
                mb.started = true;
                if (Call(mb, "Start", null) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            Each("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.time) continue;
                invokes.Remove(i);
                if (!Invoke(i.owner, i.name, null, out _))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
            }
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                Destroy(o, true);
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
        }
    }
}
