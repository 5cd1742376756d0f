// Stand-in only, the host side of the engine stand-in: plays the part of Unity's player loop.
// It runs frames (Start, Update, coroutines and Invoke timers, LateUpdate, OnGUI, end-of-frame
// coroutines, pending destroys), builds scenes through the registered builder when a level
// loads, sets the input state, and prints what a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public IEnumerator body;
            public object wait;
            public float until;
            public int frame, tick;
        }

        class PendingDestroy
        {
            public Object target;
            public float due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> toWake = new List<Component>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, float> held = new Dictionary<string, float>();
        static readonly Dictionary<string, float> pressed = new Dictionary<string, float>();
        static int building, tick;
        static string pendingLevel;

        /// <summary>Builds the named level's scene; set by the program that plays the engine's part.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Seconds of unscaled time a frame takes.</summary>
        public static float FrameStep = 1f / 60f;

        public static string Level { get; private set; }
        public static readonly List<string> Log = new List<string>();

        public static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building == 0) Print("Made: " + go.name);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (building > 0) toWake.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        /// <summary>Runs code that makes objects, then wakes them as a loaded scene or prefab wakes.</summary>
        public static T Build<T>(Func<T> make)
        {
            building++;
            T made;
            try { made = make(); }
            finally { building--; }
            if (building == 0)
            {
                List<Component> wake = new List<Component>(toWake);
                toWake.Clear();
                foreach (Component c in wake)
                    if (c.gameObject.activeInHierarchy) Wake(c);
            }
            return made;
        }

        // Wakes or enables what the change turned on, or disables what it turned off.
        internal static void Activate(GameObject go, bool on)
        {
            if (building > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                if (on && !b.awoken) Wake(b);
                else if (b.awoken && b.enabled) Call(b, on ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        /// <summary>Calls a method by name on a behaviour, private ones too, as Unity's messages do.</summary>
        public static bool Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + name + "/" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == args.Length) { m = mi; break; }
                methods[key] = m;
            }
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static IEnumerable<Component> All(Type type)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent(type) is Component c) yield return c;
        }

        internal static Object Find(Type type)
        {
            foreach (Component c in All(type)) return c;
            return null;
        }

        /// <summary>The named asset (a clip, a sprite), one object a name as in the asset database.</summary>
        public static T Asset<T>(string name) where T : Object, new() { return (T)Asset(typeof(T), name); }

        internal static Object Asset(Type type, string name)
        {
            string key = type.Name + "/" + name;
            if (!assets.TryGetValue(key, out Object a))
            {
                a = (Object)Activator.CreateInstance(type);
                a.name = name;
                assets[key] = a;
            }
            return a;
        }

        internal static void Resume(MonoBehaviour b, Routine r)
        {
            if (!r.body.MoveNext()) { b.routines.Remove(r); return; }
            // Any other yielded value, such as a nested coroutine, waits one frame here; Unity
            // waits for that coroutine to finish.
            r.wait = r.body.Current;
            r.frame = Time.frameCount;
            r.tick = tick;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add(new PendingDestroy { target = obj, due = t > 0 ? Time.time + t : float.MinValue });
        }

        static void DestroyNow(Object obj, bool print)
        {
            if (obj == null) return;
            if (print && obj is GameObject) Print("Destroyed: " + obj.name);
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject, false);
                foreach (Component c in go.components.ToArray()) DestroyNow(c, false);
                go.transform.parent = null;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static bool Running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Input.current = new Dictionary<string, float>(held);
            foreach (KeyValuePair<string, float> p in pressed) Input.current[p.Key] = p.Value;
            Input.down = new HashSet<string>(pressed.Keys);
            pressed.Clear();
            Time.Advance(FrameStep);
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
                if (b.awoken && !b.started && Running(b)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in all) if (b.started && Running(b)) Call(b, "Update");
            foreach (MonoBehaviour b in all)
            {
                foreach (Routine r in b.routines.ToArray())
                {
                    // Coroutines keep running here while the GameObject is inactive; Unity stops a
                    // behaviour's coroutines when its GameObject is deactivated.
                    if (b.destroyed || r.frame == Time.frameCount || r.wait is WaitForEndOfFrame || !b.routines.Contains(r)) continue;
                    if (r.wait is WaitForSeconds && Time.time < r.until) continue;
                    Resume(b, r);
                }
                foreach (KeyValuePair<string, float> i in b.invokes.ToArray())
                    if (!b.destroyed && Time.time >= i.Value) { b.invokes.Remove(i); Call(b, i.Key); }
            }
            foreach (MonoBehaviour b in all) if (b.started && Running(b)) Call(b, "LateUpdate");
            foreach (MonoBehaviour b in all) if (b.started && Running(b)) Call(b, "OnGUI");
            tick++;
            foreach (MonoBehaviour b in all)
                foreach (Routine r in b.routines.ToArray())
                    if (!b.destroyed && r.tick < tick && r.wait is WaitForEndOfFrame && b.routines.Contains(r)) Resume(b, r);
            foreach (PendingDestroy d in destroys.ToArray())
                if (d.due <= Time.time) { destroys.Remove(d); DestroyNow(d.target, true); }
            Camera main = Camera.main;
            if (main != null) main.Show();
            Input.down.Clear();
            Input.touches.Clear();
            if (pendingLevel != null) LoadLevel(pendingLevel);
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }

        internal static bool LevelPending { get { return pendingLevel != null; } }

        static void Clear()
        {
            pendingLevel = null;
            destroys.Clear();
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go, false);
        }

        /// <summary>Replaces the scene's objects with the named level's, built by SceneBuilder.</summary>
        public static void LoadLevel(string name)
        {
            Clear();
            Level = name;
            Print("Level loaded: " + name);
            Build(() => { SceneBuilder(name); return 0; });
        }

        /// <summary>Empties the scene, the saved prefs, the input and the clock.</summary>
        public static void Reset()
        {
            Clear();
            PlayerPrefs.DeleteAll();
            held.Clear();
            pressed.Clear();
            Log.Clear();
            Time.timeScale = 1f;
        }

        /// <summary>A button down for the next frame; with a value, that axis reads it too.</summary>
        public static void Press(string button, float value = 1f) { pressed[button] = value; }

        /// <summary>An axis held until set again.</summary>
        public static void Hold(string axis, float value) { held[axis] = value; }

        /// <summary>A touch in the next frame.</summary>
        public static void Touch(TouchPhase phase, float x, float y)
        {
            Input.touches.Add(new Touch { phase = phase, position = new Vector2(x, y) });
        }

        /// <summary>A pointer press and click on the object, as the event system sends them.</summary>
        public static void Click(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            pressed["mouse0"] = 1f;
            EventSystems.PointerEventData pointer = new EventSystems.PointerEventData(EventSystems.EventSystem.current);
            foreach (Component c in go.components.ToArray())
                if (c is UI.Selectable s) s.OnPointerDown(pointer);
            foreach (Component c in go.components.ToArray())
                if (c is EventSystems.IPointerClickHandler h) h.OnPointerClick(pointer);
        }

        /// <summary>Sends OnCollisionEnter2D to the object for a hit by the other.</summary>
        public static void Collide(GameObject go, GameObject other)
        {
            // Only the first object gets the message here; Unity sends OnCollisionEnter2D to both
            // objects of the pair.
            go.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        }

        /// <summary>Finds a live scene object by name.</summary>
        public static GameObject Named(string name)
        {
            return objects.Find(o => o.name == name);
        }

        /// <summary>Sets a field or property by name, private ones too, as the inspector does.</summary>
        public static void Set(object target, string member, object value)
        {
            MemberInfo m = Member(target.GetType(), member);
            if (m is FieldInfo f) f.SetValue(target, value);
            else ((PropertyInfo)m).SetValue(target, value);
        }

        internal static Type MemberType(Type type, string member)
        {
            MemberInfo m = Member(type, member);
            return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
        }

        static MemberInfo Member(Type type, string member)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(member, flags) ?? t.GetProperty(member, flags);
                if (m != null) return m;
            }
            throw new MissingMemberException(type.Name, member);
        }
    }
}
