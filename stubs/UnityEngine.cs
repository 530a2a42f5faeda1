// Stand-in for the Unity engine, which can't be had here: only the members that src/ and the start
// call. Nothing moves, renders or sounds by itself; the start does Unity's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class GameObject
    {
        // The objects of the scene; the start empties it when it builds its level.
        public static List<GameObject> scene = new List<GameObject>();
        public string name, tag = "Untagged";
        public int layer;
        public Transform transform;
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Call(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        // Runs the method on each script of the object, whatever its access, as Unity's messages do.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
                Call(component, methodName, value);
        }

        private static void Call(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag).ToArray();
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1), eulerAngles;
        /// <summary>
        /// Setting this plain field leaves localPosition as it is, and position only adds up local
        /// positions. In Unity, assigning parent keeps the world position, and position also
        /// applies the parents' rotation and scale.
        /// </summary>
        public Transform parent;

        // A child follows its parent.
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        public IEnumerable<Transform> children => GameObject.scene.Select(g => g.transform).Where(t => t.parent == this);

        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        /// <summary>
        /// Each axis just adds and wraps by %, so a negative turn gives a negative angle; Unity
        /// composes rotations and reports eulerAngles from 0 to 360.
        /// </summary>
        public void Rotate(float x, float y, float z) =>
            eulerAngles = new Vector3((eulerAngles.x + x) % 360, (eulerAngles.y + y) % 360, (eulerAngles.z + z) % 360);
    }

    public class Collider2D : Component
    {
        public Vector2 size;
    }

    public class CircleCollider2D : Collider2D { }

    public static class Physics2D
    {
        // True when the segment meets the box of a collider whose object's layer is in the mask.
        public static bool Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            foreach (GameObject go in GameObject.scene)
            {
                Collider2D box = go.GetComponent<Collider2D>();
                // Any collider, circles too, counts as a box of its size around its object's
                // position; Unity tests each collider's own shape and returns a RaycastHit2D.
                if (box == null || (layerMask & 1 << go.layer) == 0)
                    continue;
                Vector2 centre = go.transform.position;
                float enter = 0, exit = 1;
                if (Clip(start.x, end.x - start.x, centre.x, box.size.x / 2, ref enter, ref exit)
                    && Clip(start.y, end.y - start.y, centre.y, box.size.y / 2, ref enter, ref exit))
                    return true;
            }
            return false;
        }

        // Narrows [enter, exit], the part of the segment inside the box along one axis.
        private static bool Clip(float from, float delta, float centre, float half, ref float enter, ref float exit)
        {
            if (delta == 0)
                return Math.Abs(from - centre) <= half;
            float a = (centre - half - from) / delta, b = (centre + half - from) / delta;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }

    public struct LayerMask
    {
        // The layer names, filled by the start.
        public static Dictionary<string, int> layers = new Dictionary<string, int>();
        public static int NameToLayer(string name) => layers.TryGetValue(name, out int layer) ? layer : -1;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        /// <summary>
        /// Velocity changes at once by force / mass × deltaTime; Unity applies the force during its
        /// next physics step.
        /// </summary>
        public void AddForce(Vector2 force) =>
            velocity = new Vector2(velocity.x + force.x / mass * Time.deltaTime, velocity.y + force.y / mass * Time.deltaTime);
    }

    public static class Input
    {
        // Set by the start for each frame.
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> buttonsDown = new HashSet<string>();
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Time
    {
        public static float deltaTime = .02f;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip
    {
        public string name;
    }

    // There is no sound device: a clip is written to standard output and ends at once.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying => false;
        public void Play() => Console.WriteLine("play " + clip.name);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("play " + clip.name);
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The time is ignored here; in Unity the coroutine resumes after that many seconds.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }
}
