// Stand-in for the engine's player loop, which the host calls once a frame. Behaviours that became
// active get Awake, then OnEnable; Start runs once before a behaviour's first Update; then come
// Update, coroutines, the due Destroys and the end of the frame. Objects under an inactive holder
// are never woken or updated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object target, float time)> pendingDestroys = new List<(Object, float)>();
        internal static int frameCount;
        static HashSet<MonoBehaviour> enabledLastFrame = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !enabledLastFrame.Contains(b)))
            {
                Call(b, "OnEnable");
            }
            enabledLastFrame = new HashSet<MonoBehaviour>(behaviours.Where(b => b.enabled));
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            // Only Update is sent; LateUpdate and FixedUpdate, which Unity also calls, never run
            // here.
            foreach (MonoBehaviour b in behaviours)
            {
                if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.Where(c => c.Due(false)).ToList()) c.Step();
            foreach (var pending in pendingDestroys.Where(d => d.time <= Time.time).ToList())
            {
                pendingDestroys.Remove(pending);
                Remove(pending.target);
            }
            foreach (Coroutine c in coroutines.Where(c => c.Due(true)).ToList()) c.Step();
            Input.touched = false;
        }

        /// <summary>
        /// Empties the scene, for tests.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject g in objects.ToList()) Remove(g);
            coroutines.Clear();
            enabledLastFrame.Clear();
            pendingDestroys.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        static IEnumerable<GameObject> Roots => objects.Where(g => !g.transform.parent).ToList();

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var found = new List<MonoBehaviour>();
            foreach (GameObject root in Roots) Collect(root, found);
            return found;
        }

        static void Collect(GameObject g, List<MonoBehaviour> found)
        {
            if (!g.activeSelf) return;
            found.AddRange(g.components.OfType<MonoBehaviour>());
            foreach (Transform child in g.transform) Collect(child.gameObject, found);
        }

        static void Call(MonoBehaviour b, string methodName)
        {
            if (!methods.TryGetValue((b.GetType(), methodName), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(b.GetType(), methodName)] = method;
            }
            try
            {
                // An IEnumerator returned by Start is dropped, whereas Unity runs such a Start as
                // a coroutine.
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        /// <summary>
        /// OnDisable and OnDestroy are never sent, here or on disabling, unlike Unity.
        /// </summary>
        static void Remove(Object target)
        {
            if (!target) return;
            if (target is GameObject g)
            {
                foreach (Transform child in g.transform) Remove(child.gameObject);
                g.transform.AttachTo(null);
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            else if (target is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }
    }
}
