// A stand-in for the Unity engine's player loop, not Unity: the host (example/, tests/) makes objects, sets Input,
// steps frames and reports contacts here. No physics solver: bodies move by their velocity, with no gravity.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float fixedDeltaTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<(GameObject, GameObject), bool> contacts = new Dictionary<(GameObject, GameObject), bool>();
        internal static readonly List<(GameObject obj, float time)> doomed = new List<(GameObject, float)>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float time, float rate)> repeats = new List<(MonoBehaviour, string, float, float)>();
        static int frame;

        public static void Step()
        {
            // Start and every later phase go to all behaviours on objects whose own activeSelf is
            // set, with enabled never checked and a parent's activity ignored, while Unity skips
            // disabled behaviours and objects inactive in the hierarchy.
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Exactly one FixedUpdate runs per Step, so each frame is 0.02 s of physics, while
            // Unity may run none or several per frame.
            Phase("FixedUpdate");
            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.transform.position += new Vector3(body.velocity.x * fixedDeltaTime, body.velocity.y * fixedDeltaTime);
            }
            foreach (var (a, b) in contacts.Where(c => !c.Value && !c.Key.Item1.destroyed && !c.Key.Item2.destroyed).Select(c => c.Key).ToList())
            {
                Contact(a, b, false, "Stay2D");
            }
            Phase("Update");
            Phase("LateUpdate");
            for (int i = 0; i < repeats.Count; i++)
            {
                var repeat = repeats[i];
                if (!repeat.behaviour.destroyed && repeat.time <= Time.time + 0.001f)
                {
                    repeats[i] = (repeat.behaviour, repeat.method, repeat.time + repeat.rate, repeat.rate);
                    Send(repeat.behaviour, repeat.method);
                }
            }
            foreach (var due in doomed.Where(d => d.time <= Time.time + 0.001f).ToList())
            {
                doomed.Remove(due);
                Kill(new[] { due.obj });
            }
            Input.pressed.Clear();
            Time.time = ++frame * fixedDeltaTime;
        }

        // Sends the stage of a contact (Enter2D, Stay2D each step until it ends, Exit2D) to both objects and to the owner of each one's Rigidbody2D.
        public static void Contact(GameObject a, GameObject b, bool trigger, string stage)
        {
            if (stage == "Enter2D")
            {
                contacts[(a, b)] = trigger;
            }
            else if (stage == "Exit2D")
            {
                contacts.Remove((a, b));
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + stage;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                var body = self.transform.GetComponentInParent<Rigidbody2D>();
                if (!trigger && stage == "Enter2D" && body != null)
                {
                    body.velocity = new Vector2(body.velocity.x, 0);
                }
                object argument = trigger ? other.GetComponent<Collider2D>() : new Collision2D { gameObject = other };
                foreach (var behaviour in new[] { self, body?.gameObject }.Where(o => o != null).Distinct().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                {
                    Send(behaviour, message, argument);
                }
            }
        }

        internal static List<GameObject> Children(GameObject parent)
        {
            return objects.Where(o => ReferenceEquals(o.transform.parent, parent.transform)).ToList();
        }

        internal static void Clear()
        {
            Kill(objects.ToList());
            doomed.Clear();
            contacts.Clear();
            repeats.Clear();
        }

        static void Kill(IEnumerable<GameObject> roots)
        {
            var all = roots.SelectMany(Tree).Where(o => !o.destroyed).Distinct().ToList();
            foreach (var o in all)
            {
                objects.Remove(o);
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            foreach (var behaviour in all.SelectMany(o => o.components.OfType<MonoBehaviour>()))
            {
                Send(behaviour, "OnDestroy");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject o)
        {
            return Children(o).SelectMany(Tree).Prepend(o);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Phase(string method)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, method);
            }
        }

        static void Send(MonoBehaviour behaviour, string method, params object[] args)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }
}
