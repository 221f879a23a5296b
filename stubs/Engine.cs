// Stand-in for the Unity engine, not the engine: the host side. Engine holds the one world, runs
// frames (Awake, Start, FixedUpdate, physics step, Update, coroutines and Invoke calls, animator
// clips, LateUpdate, destroys), loads registered scenes, presses keys and fills serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float FixedStep = 0.02f;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly Dictionary<KeyCode, int> pressedIn = new Dictionary<KeyCode, int>();
        internal static int frame;
        internal static double time;
        internal static double realtime;
        internal static float timeScale = 1;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static string pendingScene;

        public static bool QuitRequested;
        // What the callbacks threw, as it was printed.
        public static readonly List<string> Errors = new List<string>();
        public static Vector3 Mouse;

        // An empty world: no objects, prefabs, scenes or keys; time 0 and timeScale 1.
        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            held.Clear();
            pressedIn.Clear();
            Physics2D.ignoredPairs.Clear();
            Physics2D.ignoredLayers.Clear();
            pendingScene = null;
            frame = 0;
            time = 0;
            realtime = 0;
            timeScale = 1;
            QuitRequested = false;
            Errors.Clear();
            Mouse = Vector3.zero;
        }

        public static void Scene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressedIn[key] = frame + 1;
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        // Gives the trigger a clip of the animator's controller: the state it enters, its length, and
        // the events (script method names) it calls at their times.
        public static void Clip(Animator animator, string trigger, string state, float length,
            params (float time, string method)[] events)
        {
            animator.clips[trigger] = new Animator.Clip { state = state, length = length, events = events };
        }

        // Takes the object and its children out of the scene; Instantiate clones it.
        public static GameObject Prefab(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Prefab(child.gameObject);
            }
            return gameObject;
        }

        // Fills a serialized field by name, private too, as the scene loader does.
        public static T Set<T>(T target, string field, object value)
        {
            FieldInfo info = null;
            for (Type type = target.GetType(); type != null && info == null; type = type.BaseType)
            {
                info = type.GetField(field, Members);
            }
            if (info == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no field " + field);
            }
            info.SetValue(target, Coerce(value, info.FieldType));
            return target;
        }

        public static void Step(int frames = 1)
        {
            for (int n = 0; n < frames; n++)
            {
                // One Step is one frame of exactly 0.02 s of scaled time with at most one
                // FixedUpdate. In Unity, frame time varies and FixedUpdate can run zero or several
                // times per frame.
                frame++;
                time += FixedStep * timeScale;
                realtime += FixedStep;
                if (pendingScene != null)
                {
                    LoadPendingScene();
                }
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken))
                {
                    Awake(behaviour);
                }
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started && b.enabled))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                if (timeScale > 0)
                {
                    Broadcast("FixedUpdate");
                    PhysicsStep();
                }
                Broadcast("Update");
                RunCoroutines();
                RunInvokes();
                StepAnimators();
                Broadcast("LateUpdate");
                RunDestroys();
            }
        }

        internal static List<GameObject> Live()
        {
            return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToList();
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        internal static void Destroy(Object target, float t)
        {
            if (target)
            {
                destroys.Add((target, t > 0 ? time + t : double.NegativeInfinity));
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (Advance(coroutine))
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float t)
        {
            invokes.Add((owner, method, time + t));
        }

        // Clones the whole hierarchy; fields that point inside it point at the matching clones.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                Remap(component, map);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
            {
                Awake(behaviour);
            }
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = component.CloneFor(copy);
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        private static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members))
                {
                    object value = field.GetValue(component);
                    if (value is Object obj && map.TryGetValue(obj, out Object match))
                    {
                        field.SetValue(component, match);
                    }
                    else if (value is Array array)
                    {
                        Array items = (Array)array.Clone();
                        for (int i = 0; i < items.Length; i++)
                        {
                            if (items.GetValue(i) is Object item && map.TryGetValue(item, out Object itemMatch))
                            {
                                items.SetValue(itemMatch, i);
                            }
                        }
                        field.SetValue(component, items);
                    }
                }
            }
        }

        private static object Coerce(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(LayerMask))
            {
                return (LayerMask)Convert.ToInt32(value);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, type);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        private static void Broadcast(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour && behaviour.enabled && behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, method);
                }
            }
        }

        // Calls a script's method by name, private too; an exception is printed and the frame goes on.
        private static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = Find(behaviour.GetType(), name, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Print(behaviour.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        private static void Print(string error)
        {
            Errors.Add(error);
            Console.Error.WriteLine(error);
        }

        private static MethodInfo Find(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            // The old scene's root objects are destroyed before the name is checked, so an
            // unregistered name leaves an empty world. Unity instead keeps the current scene and
            // only logs an error.
            foreach (GameObject root in objects.Where(go => go.transform.parent == null && !go.kept).ToList())
            {
                DestroyNow(root);
            }
            if (scenes.TryGetValue(name, out Action build))
            {
                build();
            }
            else
            {
                Console.Error.WriteLine("Scene '" + name + "' is not registered");
            }
        }

        private static void PhysicsStep()
        {
            foreach (Rigidbody2D body in Live().SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
            {
                // Bodies only move by their velocity, with no gravity, drag or collision response,
                // so solid colliders never stop or push anything, unlike Unity's 2D physics.
                body.transform.position = body.transform.position + (Vector3)(body.velocity * FixedStep);
            }
            List<Collider2D> colliders = Physics2D.Colliders(~0).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // Any overlapping pair where one collider is a trigger counts, with or without
                    // a Rigidbody2D, and only entering is reported. Unity needs a body on one side
                    // and also sends stay and exit messages.
                    if ((a.isTrigger || b.isTrigger) && Physics2D.Overlaps(a.Min, a.Max, b.Min, b.Max))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            entered.Add((a, b));
                        }
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Send(a.gameObject, "OnTriggerEnter2D", b);
                Send(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        // Calls the method on each script of the object.
        internal static void Send(GameObject target, string method, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, method, args);
            }
        }

        private static bool Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Print(coroutine.owner.GetType().Name + " coroutine: " + e);
                return false;
            }
            if (!more)
            {
                return false;
            }
            object current = coroutine.routine.Current;
            coroutine.readyFrame = frame + 1;
            coroutine.realtime = current is WaitForSecondsRealtime;
            coroutine.due = current is WaitForSeconds wait ? time + wait.seconds : current is WaitForSecondsRealtime real ? realtime + real.seconds : double.NegativeInfinity;
            coroutine.operation = current as AsyncOperation;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner)
                {
                    coroutines.Remove(coroutine);
                    continue;
                }
                double now = coroutine.realtime ? realtime : time;
                bool waiting = frame < coroutine.readyFrame || now + 1e-6 < coroutine.due || (coroutine.operation != null && !coroutine.operation.isDone);
                // A coroutine whose owner is on an inactive object stays paused and resumes on
                // reactivation, whereas Unity stops a behaviour's coroutines when its GameObject
                // is deactivated.
                if (coroutine.owner.gameObject.activeInHierarchy && !waiting && !Advance(coroutine))
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        // Takes out of the list the entries whose time has come.
        private static List<T> TakeDue<T>(List<T> pending, Func<T, double> due)
        {
            List<T> ready = pending.Where(entry => time + 1e-6 >= due(entry)).ToList();
            pending.RemoveAll(entry => time + 1e-6 >= due(entry));
            return ready;
        }

        private static void RunInvokes()
        {
            foreach (var (owner, method, _) in TakeDue(invokes, i => i.due))
            {
                if (owner)
                {
                    Call(owner, method);
                }
            }
        }

        private static void StepAnimators()
        {
            foreach (Animator animator in Live().SelectMany(go => go.components.OfType<Animator>()).ToList())
            {
                if (animator && animator.enabled)
                {
                    animator.StepClip(FixedStep * timeScale);
                }
            }
        }

        private static void RunDestroys()
        {
            foreach (var (target, _) in TakeDue(destroys, d => d.due))
            {
                DestroyNow(target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                go.destroyed = true;
                // No OnDisable or OnDestroy is called on the scripts of a destroyed object, as
                // Unity would call them.
                go.transform.Detach();
                objects.Remove(go);
            }
            else if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }
    }
}
