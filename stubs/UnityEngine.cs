// A stand-in for the Unity engine, not Unity: only the members that the scripts in src/ call.
// It leaves out rendering, audio output, animation assets and a physics solver; Engine.cs runs the frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : System.Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            // Any two destroyed objects compare equal here, even different ones, while Unity
            // compares two non-null references by instance ID, so distinct destroyed objects
            // differ there.
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only GameObjects can be passed: a component throws InvalidCastException here, while
            // Unity removes just that component.
            Engine.doomed.Add(((GameObject)obj, Time.time + t));
        }

        public static Transform Instantiate(Transform original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original.gameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy.transform;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            // The clone is active even from an inactive original, such as the prefabs Program
            // makes, while Unity gives a clone the original's active state.
            var copy = new GameObject(original.name + (parent is null ? "(Clone)" : ""), original.tag, parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Skip(1))
            {
                copy.Add((Component)component.MemberwiseClone());
            }
            foreach (var child in Engine.Children(original))
            {
                Copy(child, copy.transform);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name, string tag = "Untagged", Transform parent = null)
        {
            this.name = name;
            this.tag = tag;
            transform = AddComponent<Transform>();
            transform.parent = parent;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // As in Unity, finds active objects only.
        public static GameObject Find(string name)
        {
            // Only the object's own activeSelf is checked, while Unity also skips objects under an
            // inactive parent.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeSelf);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : Component
        {
            var found = GetComponent<T>();
            return found != null || transform.parent is null ? found : transform.parent.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? Engine.Children(gameObject).Select(o => o.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.repeats.Add((this, methodName, Time.time + time, repeatRate));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 position
        {
            // World position just adds the parents' positions, ignoring their rotation and scale,
            // which Unity applies.
            get { return parent is null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent is null ? value : value - parent.position; }
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    // Holds the parameters; the scene gives the current clip and, for a trigger, the clip it plays for its length.
    public class Animator : Behaviour
    {
        public AnimationClip clip;
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public Dictionary<string, float> parameters = new Dictionary<string, float>();
        AnimationClip playing;
        float until;

        AnimationClip Current => Time.time < until ? playing : clip;

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;

        public void SetFloat(string name, float value) => parameters[name] = value;

        public void SetTrigger(string name)
        {
            parameters[name] = 1;
            if (clips.TryGetValue(name, out var started))
            {
                playing = started;
                until = Time.time + started.length;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = Current.length };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = Current } };
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true until code clears it, while in Unity it turns false when the
            // clip ends.
            isPlaying = true;
            System.Console.WriteLine("sound: " + name);
        }
    }

    public static class Input
    {
        public static float horizontal;
        public static readonly HashSet<string> held = new HashSet<string>();
        public static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;

        public static bool GetKey(string name) => held.Contains(name);

        public static bool GetKeyDown(string name) => pressed.Contains(name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public System.Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static System.Action<string> builder;
        static string active;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            // The scene is cleared and rebuilt within the call, while Unity finishes a LoadScene
            // in the next frame.
            Engine.Clear();
            active = sceneName;
            builder(sceneName);
        }
    }
}
