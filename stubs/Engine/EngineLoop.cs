// Stand-in for the game engine (UnityEngine): the host's frame loop, messages, Invoke, coroutines,
// Destroy and Instantiate. The host calls EngineLoop.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class InvokeCall
        {
            public MonoBehaviour target;
            public string method;
            public double time;
            public float rate;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static double now;
        static int frame;
        const double Slack = 1e-5;

        /// <summary>The objects of the scene, active or not (prefabs left out).</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed && !Root(g).isAsset); } }

        /// <summary>Creates a prefab: an object kept outside the scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { isAsset = true };
        }

        /// <summary>Runs one frame: Start, Update, due Invokes, coroutines, LateUpdate, due Destroys.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            foreach (Behaviour b in Live())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Message(b, "Start");
                }
            }
            // No FixedUpdate is sent here, unlike Unity, which sends it at each physics step.
            Each("Update");
            foreach (InvokeCall call in invokes.ToList())
            {
                if (!invokes.Contains(call) || call.time > now + Slack)
                {
                    continue;
                }
                if (call.rate < 0 || !call.target)
                {
                    invokes.Remove(call);
                }
                call.time += call.rate;
                if (call.target)
                {
                    Message(call.target, call.method);
                }
            }
            foreach (Routine r in routines.ToList())
            {
                bool ready = r.frame < frame && r.until <= now + Slack && !(r.body.Current is AsyncOperation op && !op.isDone);
                if (!r.owner || !r.owner.gameObject.activeInHierarchy || (ready && !Advance(r)))
                {
                    routines.Remove(r);
                }
            }
            Each("LateUpdate");
            foreach (var pair in doomed.Where(p => p.Value <= now + Slack).ToList())
            {
                doomed.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        /// <summary>Empties the scene and puts time, physics, input and the kits back as at launch.</summary>
        public static void Clear()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            now = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Input.touches = new Touch[0];
            CnControls.CnInputManager.Axes.Clear();
        }

        static GameObject Root(GameObject g)
        {
            while (g.transform.parent != null)
            {
                g = g.transform.parent.gameObject;
            }
            return g;
        }

        static List<Behaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
        }

        static void Each(string message)
        {
            foreach (Behaviour b in Live())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Message(b, message);
                }
            }
        }

        internal static void Message(Behaviour target, string method)
        {
            string key = target.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return;
            }
            try
            {
                // A Start declared to return IEnumerator is called here, but its body never runs
                // because the iterator is dropped, unlike Unity, which runs such a Start as a
                // coroutine.
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                Message(b, "OnEnable");
            }
        }

        internal static void Activation(GameObject go, bool on)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (go.activeInHierarchy != on)
                {
                    return;
                }
                if (on)
                {
                    Wake(b);
                }
                else if (b.awoken && b.enabled)
                {
                    Message(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Activation(child.gameObject, on);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            invokes.Add(new InvokeCall { target = target, method = method, time = now + time, rate = rate });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body, frame = frame };
            if (Advance(r))
            {
                routines.Add(r);
            }
            return new Coroutine();
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            r.frame = frame;
            // Only WaitForSeconds delays a routine here, and AsyncOperation through the check in
            // Step. Any other yielded value, a Coroutine from StartCoroutine included, resumes it
            // the next frame, unlike Unity, which waits for a yielded Coroutine to finish.
            r.until = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
            return true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                doomed.Add(new KeyValuePair<Object, double>(obj, now + t));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    go.active = false;
                    Activation(go, false);
                }
                go.transform.parent?.children.Remove(go.transform);
                // No OnDestroy is sent here, unlike Unity, which calls it on the awoken scripts of
                // the object and its children.
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken && b.isActiveAndEnabled)
                {
                    Message(b, "OnDisable");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
            go.transform.children.ForEach(t => MarkDestroyed(t.gameObject));
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (copy.activeInHierarchy)
            {
                Activation(copy, true);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.AttachTo(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b)
            {
                ((Behaviour)copy).on = b.on;
            }
            // Only public fields are copied here, so private fields marked SerializeField keep the
            // clone's initial values, unlike Unity, which copies them too.
            foreach (FieldInfo f in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(copy, CloneValue(f.GetValue(source), map));
                }
            }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (value != null && !(value is string) && !value.GetType().IsValueType && Attribute.IsDefined(value.GetType(), typeof(SerializableAttribute)))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    f.SetValue(copy, CloneValue(f.GetValue(value), map));
                }
                return copy;
            }
            // A public field holding an object of a type not marked Serializable is shared with
            // the clone here, unlike Unity, which leaves the clone's own initial value.
            return value;
        }
    }
}
