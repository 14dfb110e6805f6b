// Stand-in for what Unity's player does, for the host program: the scenes in build order, the frame
// step (Start, FixedUpdate and physics, Update, coroutines, tweens, ends of frames), the messages sent by
// reflection, and pointer events, keys and physics contacts delivered to objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        public static float frameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int hold, sceneIndex;
        internal static AsyncOperation loading;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(Collider a, Collider b)> contacts = new List<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scene's root objects, active or not, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Ends the running game as quitting does and reads PlayerPrefs again.</summary>
        public static void Reset()
        {
            foreach (GameObject o in Roots) DestroyNow(o);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            contacts.Clear();
            doomed.Clear();
            keysNext.Clear();
            loading = null;
            DG.Tweening.DOTween.KillAll();
            Time.timeScale = 1;
            PlayerPrefs.Reload();
            Social.Reset();
        }

        /// <summary>Builds a scene at once: Awake and OnEnable wait until all of it stands.</summary>
        public static void LoadScene(int index)
        {
            // The old scene is gone and the new one built before this call returns, while Unity's
            // SceneManager.LoadScene finishes in the next frame.
            foreach (GameObject o in Roots)
                if (!o.keep) DestroyNow(o);
            sceneIndex = index;
            int before = objects.Count;
            hold++;
            try { scenes[index].build(); }
            finally { hold--; }
            foreach (GameObject o in objects.Skip(before).ToList())
                if (o.transform.parent == null && o.activeSelf && !o.destroyed)
                    Activate(o);
        }

        /// <summary>Makes a built object a prefab: it gets no messages and is not found in the scene.</summary>
        public static T Prefab<T>(T root) where T : Component
        {
            foreach (GameObject o in root.gameObject.Hierarchy())
            {
                o.prefab = true;
                objects.Remove(o);
                behaviours.RemoveAll(b => b.gameObject == o);
            }
            return root;
        }

        public static void Step()
        {
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += frameTime;
            Time.frameCount++;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs once per frame here, using the frame's deltaTime. Unity runs it
            // zero or more times per frame at a fixed step, 0.02 s by default.
            if (Time.deltaTime > 0)
            {
                Each("FixedUpdate");
                // Only velocity moves bodies here. useGravity is never read, so no gravity acts as
                // it would in Unity, and no collisions are found; contacts come only from Enter,
                // Exit and Hit.
                foreach (GameObject o in objects.ToList())
                    foreach (Rigidbody r in o.GetComponents<Rigidbody>())
                        if (!r.isKinematic && o.activeInHierarchy)
                            r.transform.position += r.velocity * Time.deltaTime;
                foreach (var (a, b) in contacts.ToList())
                    Trigger(a, b, "OnTriggerStay");
            }
            // No LateUpdate follows here, while Unity sends LateUpdate to enabled behaviours after
            // Update and the coroutines.
            Each("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done && c.frame < Time.frameCount && Time.time >= c.resumeAt) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Step();

            foreach (Object o in doomed.ToList()) DestroyNow(o);
            doomed.Clear();
            if (loading != null)
            {
                // Progress jumps to 0.9 after one frame here, while in Unity it climbs as the
                // scene loads and stops at 0.9 while allowSceneActivation is false.
                loading.progress = Math.Max(loading.progress, 0.9f);
                if (loading.allowSceneActivation)
                {
                    AsyncOperation done = loading;
                    loading = null;
                    LoadScene(done.sceneIndex);
                    done.progress = 1;
                    done.isDone = true;
                }
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    Send(b, message);
        }

        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void ActiveChanged(GameObject o, bool was)
        {
            bool now = o.activeInHierarchy;
            if (now && !was) Activate(o);
            else if (was && !now) Deactivate(o);
        }

        /// <summary>Awake (once) and OnEnable for an object that has become active, then for its children.</summary>
        internal static void Activate(GameObject o)
        {
            if (hold > 0 || o.prefab) return;
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (!o.activeInHierarchy) return;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && o.activeInHierarchy) Send(b, "OnEnable");
            }
            foreach (Transform child in o.transform.children.ToList())
                if (child.gameObject.activeSelf && o.activeInHierarchy)
                    Activate(child.gameObject);
        }

        static void Deactivate(GameObject o)
        {
            if (hold > 0 || o.prefab) return;
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && b.enabled) Send(b, "OnDisable");
                coroutines.ForEach(c => c.done |= c.owner == b);
            }
            foreach (Transform child in o.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (!doomed.Contains(o)) doomed.Add(o);
        }

        static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is Component component)
            {
                if (component is MonoBehaviour b && b.awoken)
                {
                    if (b.isActiveAndEnabled) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour behaviour) behaviours.Remove(behaviour);
                return;
            }
            var root = (GameObject)target;
            if (root.activeInHierarchy) Deactivate(root);
            foreach (GameObject o in root.Hierarchy().ToList())
            {
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
                    if (b.awoken) Send(b, "OnDestroy");
                foreach (Component c in o.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b) behaviours.Remove(b);
                }
                o.destroyed = true;
                objects.Remove(o);
            }
            root.transform.parent?.children.Remove(root.transform);
            contacts.RemoveAll(c => !c.a || !c.b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) c.done = true;
                c.frame = Time.frameCount;
                // Only WaitForSeconds delays by time here, and any other yielded value, a
                // Coroutine included, resumes the routine on the next frame. Unity instead waits
                // until a yielded Coroutine has finished.
                c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
        }

        /// <summary>The handlers of an event on the object, else on the nearest parent that has some.</summary>
        static IEnumerable<T> Handlers<T>(GameObject o)
        {
            for (Transform t = o.transform; t != null; t = t.parent)
            {
                T[] found = t.GetComponents<T>();
                if (found.Length > 0) return found;
            }
            return new T[0];
        }

        public static void Click(GameObject o)
        {
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(o)) h.OnPointerClick(new PointerEventData());
        }

        public static void Down(GameObject o)
        {
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(o)) h.OnPointerDown(new PointerEventData());
        }

        public static void Up(GameObject o)
        {
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(o)) h.OnPointerUp(new PointerEventData());
        }

        public static void Drag(GameObject o, Vector2 delta)
        {
            foreach (IDragHandler h in Handlers<IDragHandler>(o)) h.OnDrag(new PointerEventData { delta = delta });
        }

        /// <summary>The key reads as pressed during the next frame.</summary>
        public static void Press(KeyCode key) => keysNext.Add(key);

        public static void Enter(Collider a, Collider b)
        {
            contacts.Add((a, b));
            Trigger(a, b, "OnTriggerEnter");
        }

        public static void Exit(Collider a, Collider b)
        {
            if (contacts.RemoveAll(c => (c.a == a && c.b == b) || (c.a == b && c.b == a)) > 0)
                Trigger(a, b, "OnTriggerExit");
        }

        public static void Hit(Collider a, Collider b, float speed)
        {
            // The relative velocity always points along world forward with the given speed,
            // reversed for the second collider, while Unity works it out from the motion of the
            // two bodies.
            Vector3 velocity = Vector3.forward * speed;
            foreach (MonoBehaviour r in Receivers(a))
                Send(r, "OnCollisionEnter", new Collision { gameObject = b.gameObject, relativeVelocity = velocity });
            foreach (MonoBehaviour r in Receivers(b))
                Send(r, "OnCollisionEnter", new Collision { gameObject = a.gameObject, relativeVelocity = -velocity });
        }

        static void Trigger(Collider a, Collider b, string message)
        {
            if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour r in Receivers(a)) Send(r, message, b);
            foreach (MonoBehaviour r in Receivers(b)) Send(r, message, a);
        }

        /// <summary>The collider's object and the object of the Rigidbody above it.</summary>
        static List<MonoBehaviour> Receivers(Collider c)
        {
            var found = c.GetComponents<MonoBehaviour>().ToList();
            for (Transform t = c.transform.parent; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null && c.GetComponent<Rigidbody>() == null)
                {
                    found.AddRange(t.GetComponents<MonoBehaviour>());
                    break;
                }
            return found.Where(b => b.awoken && b).ToList();
        }
    }
}
