// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs and the host drives.
// Frame() runs one frame: mouse messages, Start, Update, due Invokes, then the deferred Destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static GameObject pressed, hovered;

        static float time;

        /// <summary>Forgets every object and all state, as before a scene load.</summary>
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            invokes.Clear();
            pressed = hovered = null;
            time = 0;
            Input.Reset();
            Application.quitRequested = false;
        }

        /// <summary>Every object, inactive ones too, in the order they were made.</summary>
        public static IEnumerable<GameObject> All => objects;

        public static void Frame()
        {
            time += Time.deltaTime;
            List<MonoBehaviour> running = Behaviours(objects).Where(b => b.live).ToList();
            SendMouseMessages();
            foreach (MonoBehaviour b in running.Where(b => b.live && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in running.Where(b => b.live))
                b.Send("Update");
            foreach (var call in invokes.Where(c => c.time <= time).ToList())
                if (invokes.Remove(call) && call.target.live)
                    call.target.Send(call.method);
            foreach (Object o in doomed.ToList())
                Remove(o);
            doomed.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable to the behaviours under root whose state changed,
        /// parents first. The messages may change the state again; each is checked when its turn comes.
        /// </summary>
        internal static void Refresh(GameObject root)
        {
            foreach (GameObject g in Subtree(root).ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken && g.activeInHierarchy)
                    {
                        b.awoken = true;
                        b.Send("Awake");
                    }
                    bool live = g.activeInHierarchy && b.enabled && !b.destroyed;
                    if (live != b.live)
                    {
                        b.live = live;
                        b.Send(live ? "OnEnable" : "OnDisable");
                    }
                }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform)
                foreach (GameObject g in Subtree(child.gameObject))
                    yield return g;
        }

        static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> gameObjects) =>
            gameObjects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
                messages[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return method;
        }

        internal static void Destroy(Object o)
        {
            if (!(o is null))
                doomed.Add(o);
        }

        static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                List<GameObject> gone = Subtree(g).ToList();
                g.transform.SetParentLocal(null);
                foreach (GameObject each in gone)
                {
                    each.destroyed = true;
                    foreach (Component c in each.components)
                        c.destroyed = true;
                    objects.Remove(each);
                }
                foreach (MonoBehaviour b in Behaviours(gone))
                    b.live = false;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b)
                    b.live = false;
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, time + delay));

        internal static void CancelInvoke(MonoBehaviour target) => invokes.RemoveAll(c => c.target == target);

        /// <summary>
        /// As Unity does each frame: a press goes to the topmost collider under the pointer (the one
        /// made last), which then gets OnMouseDrag while held and OnMouseUp on release; the object
        /// under the pointer gets OnMouseOver, and OnMouseExit once the pointer leaves it.
        /// </summary>
        static void SendMouseMessages()
        {
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameObject hit = objects.LastOrDefault(g => g.activeInHierarchy && g.components.OfType<CircleCollider2D>().Any(c => c.enabled && c.Contains(point)));
            if (Input.GetMouseButtonDown(0))
                SendMouse(pressed = hit, "OnMouseDown");
            else if (Input.GetMouseButton(0))
                SendMouse(pressed, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0))
                SendMouse(pressed, "OnMouseUp");
            if (hovered != hit)
                SendMouse(hovered, "OnMouseExit");
            SendMouse(hovered = hit, "OnMouseOver");
        }

        static void SendMouse(GameObject target, string message)
        {
            if (target && target.activeInHierarchy)
                foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => b.live).ToList())
                    b.Send(message);
        }
    }
}
