// Stand-in for the Unity engine's player loop and scene loading: the frame loop that calls
// Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate and OnGUI, steps coroutines, Invoke
// and delayed Destroy; a main-thread SynchronizationContext pumped each frame; scenes built by
// builders that the start registers; Instantiate cloning a hierarchy. It also carries what the
// engine gets from the device: trigger contacts and pointer presses, which the start or a test
// sends in, since no collisions are computed. The screen is the console: a panel shown or
// hidden, or a shown text that changes, prints one line.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>A component whose text shows on the screen.</summary>
    public interface IShownText { string Shown { get; } }

    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle = new Coroutine();
            public int resumeFrame;
            public float resumeAt;
            public IWait wait;
            public Coroutine waitFor;
        }

        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { queue.Enqueue(() => d(state)); }
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread.ManagedThreadId == mainThread) { d(state); return; }
                var done = new ManualResetEventSlim();
                queue.Enqueue(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly List<(GameObject a, GameObject b, string kind)> contacts = new List<(GameObject, GameObject, string)>();
        internal static readonly List<Func<bool>> frameTasks = new List<Func<bool>>();
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly MainThreadContext context = new MainThreadContext();
        static int mainThread = -1;
        static int pendingScene = -1;
        static bool building;
        static readonly List<GameObject> created = new List<GameObject>();
        static GameObject pressed;

        /// <summary>Where the console lines go; a test may catch them.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool Printing;
        public static bool QuitRequested;
        public static string DeviceId = Environment.GetEnvironmentVariable("GAME_DEVICE") ?? Guid.NewGuid().ToString("N");
        public static string Version = "1.0";
        public static float ScreenWidth = 1920, ScreenHeight = 1080;
        public static string SceneName { get; private set; } = "";
        public static int SceneIndex { get; private set; } = -1;

        // ---- the start's side: scenes, assets, frames ----

        public static void RegisterScene(int index, string name, Action build) { scenes[index] = (name, build); }

        /// <summary>Takes an object out of the scene: it becomes an asset (a prefab) that scripts clone.</summary>
        public static GameObject Asset(GameObject go)
        {
            if (go.transform.parentT != null) go.transform.SetParent(null, false);
            roots.Remove(go);
            go.inScene = false;
            return go;
        }

        public static void LoadScene(int index)
        {
            EnsureContext();
            pendingScene = -1;
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            var scene = scenes[index];
            SceneIndex = index;
            SceneName = scene.name;
            building = true;
            Printing = false;
            created.Clear();
            try { scene.build(); }
            finally { building = false; }
            foreach (GameObject g in created.ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) Serialization.Fill(mb, mb.GetType());
            Printing = true;
            Print("scene", SceneName + " loaded");
            foreach (GameObject root in roots.ToList())
                foreach (GameObject g in root.Subtree().ToList())
                    if (g.activeInHierarchy && !g.destroyed) Activate(g);
        }

        internal static void RequestScene(int index) { pendingScene = index; }

        public static void Step(float dt)
        {
            EnsureContext();
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            if (pendingScene >= 0) LoadScene(pendingScene);
            Pump();
            foreach (MonoBehaviour mb in Running())
                if (!mb.started && Running(mb)) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs once per frame with that frame's dt, whereas Unity runs it on a
            // fixed timestep, zero or more times a frame.
            foreach (MonoBehaviour mb in Running()) if (Started(mb)) Call(mb, "FixedUpdate");
            // Only Rigidbody2D bodies move, by their velocity alone, with no gravity, drag or
            // collision response. Unity also applies gravity to dynamic bodies and moves 3D
            // Rigidbody bodies.
            foreach (Rigidbody2D body in SceneObjects(false).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
                body.transform.position += (Vector3)(body.velocity * dt);
            foreach (var (a, b, kind) in contacts.ToList())
                if (a && b) { Contact(a, b, kind, "Stay2D"); Contact(b, a, kind, "Stay2D"); }
            foreach (MonoBehaviour mb in Running()) if (Started(mb)) Call(mb, "Update");
            StepRoutines();
            foreach (var inv in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) CallNamed(inv.owner, inv.method, null);
            }
            foreach (Func<bool> task in frameTasks.ToList())
                if (!Guard(task)) frameTasks.Remove(task);
            foreach (MonoBehaviour mb in Running()) if (Started(mb)) Call(mb, "LateUpdate");
            // OnGUI is called once a frame here, whereas Unity may call it several times a frame,
            // once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in Running()) if (Started(mb)) Call(mb, "OnGUI");
            foreach (var d in doomed.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
        }

        /// <summary>Steps frames of dt game seconds, as fast as they run, until seconds have passed.</summary>
        public static void Advance(float seconds, float dt = 0.05f)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end) Step(dt);
        }

        /// <summary>Steps frames in real time until done holds or the time is up; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10f, float dt = 0.02f)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < timeoutSeconds)
            {
                if (done()) return true;
                Step(dt);
                Thread.Sleep((int)(dt * 1000));
            }
            return done();
        }

        /// <summary>The frame loop in real time, about sixty frames a second, until quit.</summary>
        public static void Run(Func<bool> keepGoing)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            while (!QuitRequested && keepGoing())
            {
                double now = clock.Elapsed.TotalSeconds;
                Step((float)Math.Min(0.1, Math.Max(0.001, now - last)));
                last = now;
                Thread.Sleep(16);
            }
        }

        /// <summary>What goes with the engine when it is cleared, such as open sockets.</summary>
        internal static event Action Resetting;

        /// <summary>Clears the whole engine: scene, assets, prefs, time, queues, sockets.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            Resetting = null;
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
            contacts.Clear(); frameTasks.Clear(); created.Clear();
            while (queue.TryDequeue(out _)) { }
            PlayerPrefs.values.Clear();
            Input.axes.Clear();
            AddressableAssets.Addressables.registry.Clear();
            Time.time = 0; Time.deltaTime = 0;
            pendingScene = -1; SceneIndex = -1; SceneName = "";
            Printing = false; QuitRequested = false; pressed = null;
        }

        /// <summary>Runs an action on the loop's thread at the next frame.</summary>
        public static void Post(Action action) { queue.Enqueue(action); }

        public static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(r => r.Subtree()); }

        // ---- what the device sends in: contacts and pointers ----

        /// <summary>Two colliders start touching: both get OnTriggerEnter2D, then OnTriggerStay2D each
        /// frame, or the OnCollision messages when neither collider is a trigger.</summary>
        public static bool Touch(GameObject a, GameObject b)
        {
            if (!CanTouch(a) || !CanTouch(b)) return false;
            string kind = a.GetComponent<Collider2D>().isTrigger || b.GetComponent<Collider2D>().isTrigger ? "OnTrigger" : "OnCollision";
            contacts.Add((a, b, kind));
            Contact(a, b, kind, "Enter2D");
            Contact(b, a, kind, "Enter2D");
            return true;
        }

        public static void Leave(GameObject a, GameObject b)
        {
            var contact = contacts.FirstOrDefault(c => c.a == a && c.b == b || c.a == b && c.b == a);
            if (contact.kind == null) return;
            contacts.Remove(contact);
            Contact(a, b, contact.kind, "Exit2D");
            Contact(b, a, contact.kind, "Exit2D");
        }

        static bool CanTouch(GameObject g)
        {
            // A BoxCollider2D is added where the object has no Collider2D, and no Rigidbody2D is
            // needed. Unity sends contact messages only between objects that have colliders, and
            // only when at least one of them has a Rigidbody2D.
            Collider2D c = g.GetComponent<Collider2D>() ?? g.AddComponent<BoxCollider2D>();
            return g.activeInHierarchy && c.enabled;
        }

        static void Contact(GameObject self, GameObject other, string kind, string phase)
        {
            if (!self.activeInHierarchy) return;
            Collider2D col = other.GetComponent<Collider2D>();
            object with = kind == "OnTrigger" ? col : new Collision2D { collider = col };
            foreach (MonoBehaviour mb in self.components.OfType<MonoBehaviour>().ToList()) CallNamed(mb, kind + phase, with);
        }

        public static void PointerDown(GameObject go, Vector2 position)
        {
            pressed = go;
            Input.mousePosition = position;
            var data = new PointerEventData { position = position };
            // OnMouseDown is called whether or not the object has a collider, whereas Unity sends
            // it only to objects that have one.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) CallNamed(mb, "OnMouseDown", null);
            Handlers<IPointerDownHandler>(go, h => h.OnPointerDown(data));
        }

        public static void Drag(GameObject go, Vector2 position)
        {
            Input.mousePosition = position;
            // OnDrag goes straight to the given object, with no earlier press and no drag
            // threshold. Unity's EventSystem sends it only to the object a drag began on, once the
            // pointer has moved far enough.
            Handlers<IDragHandler>(go, h => h.OnDrag(new PointerEventData { position = position }));
        }

        public static void PointerUp(GameObject go, Vector2 position)
        {
            Input.mousePosition = position;
            var data = new PointerEventData { position = position };
            Handlers<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (pressed == go) Handlers<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            pressed = null;
        }

        static void Handlers<T>(GameObject go, Action<T> call)
        {
            for (Transform t = go.transform; t != null; t = t.parentT)
            {
                // Only the enabled flag is checked, so handlers on an inactive object still run
                // here, whereas Unity's ExecuteEvents needs the behaviour to be active and
                // enabled.
                var found = t.go.components.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
                if (found.Count == 0) continue;
                foreach (T h in found) Guard(() => { call(h); return true; });
                return;
            }
        }

        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        // ---- the engine's inside ----

        static void EnsureContext()
        {
            mainThread = Thread.CurrentThread.ManagedThreadId;
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        static void Pump()
        {
            int n = queue.Count;
            while (n-- > 0 && queue.TryDequeue(out Action a)) Guard(() => { a(); return true; });
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
            go.inScene = true;
            if (building) created.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        /// <summary>Whether an object is in the scene, not in an asset: the roots are the scene's, assets are not among them.</summary>
        internal static bool InScene(GameObject go) { return !go.destroyed && go.transform.root.go.inScene; }

        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            return roots.ToList().SelectMany(r => r.Subtree()).Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy));
        }

        static List<MonoBehaviour> Running() { return behaviours.ToList(); }
        static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabledFlag && mb.go.activeInHierarchy && InScene(mb.go); }
        static bool Started(MonoBehaviour mb) { return mb.started && Running(mb); }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!building && InScene(c.go) && c.go.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabledFlag) Call(mb, "OnEnable");
            }
        }

        internal static void Registered(MonoBehaviour mb) { behaviours.Add(mb); }

        static void Activate(GameObject g)
        {
            // The source plays even when the AudioSource itself is disabled, whereas Unity plays
            // on awake only for an enabled source.
            foreach (AudioSource source in g.components.OfType<AudioSource>()) if (source.playOnAwake) source.Play();
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.enabledFlag && !mb.destroyed && g.activeInHierarchy) Call(mb, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject g, bool active)
        {
            if (building || !InScene(g)) return;
            if (active) { Activate(g); return; }
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                routines.RemoveAll(r => r.owner == mb);
                if (mb.awoken && mb.enabledFlag) Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || building || !mb.awoken || !InScene(mb.go) || !mb.go.activeInHierarchy) return;
            Call(mb, mb.enabledFlag ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            // A Transform passed here is left as it is, with no message, whereas Unity refuses to
            // destroy one and logs an error.
            if (obj is GameObject g)
            {
                var subtree = g.Subtree().ToList();
                foreach (GameObject s in subtree)
                    foreach (MonoBehaviour mb in s.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (mb.awoken && mb.enabledFlag && s.activeInHierarchy && InScene(s)) Call(mb, "OnDisable");
                        if (mb.awoken) Call(mb, "OnDestroy");
                    }
                foreach (GameObject s in subtree)
                {
                    s.destroyed = true;
                    foreach (Component c in s.components) Forget(c);
                }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                roots.Remove(g);
                contacts.RemoveAll(p => p.a.destroyed || p.b.destroyed);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabledFlag && mb.go.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Remove(mb);
            routines.RemoveAll(r => r.owner == mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy || owner.destroyed)
            {
                Print("error", "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (Advance(r)) routines.Add(r);
            return r.handle;
        }

        /// <summary>Runs a routine to its next wait; false once it has ended.</summary>
        static bool Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(r.owner.GetType().Name + " coroutine", e); moved = false; r.stack.Clear(); break; }
                if (!moved) { r.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                else if (current is Coroutine c) r.waitFor = c;
                else if (current is IWait wait) r.wait = wait;
                return true;
            }
            r.handle.done = true;
            return false;
        }

        static void StepRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); continue; }
                if (Time.frameCount < r.resumeFrame || Time.time + 1e-4f < r.resumeAt) continue;
                if (r.wait != null && !r.wait.IsDone) continue;
                if (r.waitFor != null && !r.waitFor.done) continue;
                r.wait = null; r.waitFor = null; r.resumeAt = 0;
                if (!Advance(r)) routines.Remove(r);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.time + time)); }

        internal static void Message(GameObject go, string method, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                received |= CallNamed(mb, method, value);
            if (!received && requireReceiver) Print("error", "SendMessage " + method + " has no receiver!");
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[key] = found;
        }

        static void Call(MonoBehaviour mb, string method) { CallNamed(mb, method, null, true); }

        static bool CallNamed(MonoBehaviour mb, string method, object value, bool noArgument = false)
        {
            MethodInfo m = noArgument ? FindMethod(mb.GetType(), method, 0) : FindMethod(mb.GetType(), method, 1) ?? FindMethod(mb.GetType(), method, 0);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Report(mb.GetType().Name + "." + method, e.InnerException); }
            catch (ArgumentException e) { Report(mb.GetType().Name + "." + method, e); }
            return true;
        }

        static bool Guard(Func<bool> f)
        {
            try { return f(); }
            catch (Exception e) { Report("callback", e); return false; }
        }

        static void Report(string where, Exception e)
        {
            string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim() ?? "";
            Print("exception", where + ": " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        internal static void Print(string kind, object message) { Output("[" + kind + "] " + message); }

        internal static void Shown(GameObject go, bool active)
        {
            if (!Printing || building || !InScene(go)) return;
            Transform parent = go.transform.parentT;
            if (parent != null && !parent.go.activeInHierarchy) return;
            if (!active) { Print("hidden", go.Path()); return; }
            var texts = go.Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<IShownText>()
                .Where(t => t.Shown != "").Take(12).Select(t => ((Component)t).name + ": " + t.Shown).ToList();
            Print("shown", go.Path() + (texts.Count > 0 ? "  { " + string.Join("; ", texts) + " }" : ""));
        }

        /// <summary>Sets a shown text, printing it if it changed; tells whether it did.</summary>
        internal static bool Change(ref string current, string value, Component c)
        {
            value = value ?? "";
            if (current == value) return false;
            current = value;
            ShownText(c, value);
            return true;
        }

        internal static void ShownText(Component c, string text)
        {
            if (Printing && !building && c.go != null && InScene(c.go) && c.go.activeInHierarchy) Print("text", c.go.Path() + " = " + text);
        }
    }
}
