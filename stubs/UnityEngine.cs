// Stand-in for the Unity engine, the host of the scripts in src/, which cannot run here. It holds
// only the UnityEngine types and members that src/ and the start call, plus PlayerLoop, which runs
// frames as the engine would. There is no renderer: the Debug log is what a run shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // A copy of the original's active state, place and behaviours (their field values).
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.started = false;
                copy.Attach(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        /// <summary>
        /// Awake is never called here, unlike Unity, which calls Awake before OnEnable when a
        /// component is added to an active object or instantiated.
        /// </summary>
        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeSelf) component.Call("OnEnable");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            foreach (var component in components.ToList()) component.Call(value ? "OnEnable" : "OnDisable");
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        // The engine calls the scripts' own methods by name, private ones too.
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class MonoBehaviour : Component
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.invokes.Add(new PlayerLoop.Invoke { target = this, method = methodName, due = PlayerLoop.now + time, rate = repeatRate });

        public void CancelInvoke(string methodName) =>
            PlayerLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    // Runs what Unity's player loop would: one call is one frame.
    public static class PlayerLoop
    {
        internal class Invoke { public MonoBehaviour target; public string method; public double due; public float rate; }
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static double now;

        // As loading a new scene would.
        public static void NewScene()
        {
            GameObject.scene.Clear();
            invokes.Clear();
            now = 0;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var component in Running().Where(c => !c.started))
            {
                component.started = true;
                component.Call("Start");
            }
            foreach (var component in Running().Where(c => c.started)) component.Call("Update");
            foreach (var invoke in invokes.ToList())
            {
                while (invoke.due <= now && invokes.Contains(invoke))
                {
                    invoke.due += invoke.rate;
                    invoke.target.Call(invoke.method);
                }
            }
            now += deltaTime;
        }

        internal static List<Component> Running() =>
            GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;

        public void Translate(Vector3 translation, Space relativeTo) =>
            position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
    }

    public enum Space { World }

    // An orthographic camera placed by its transform, with Unity's default size of 5.
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Takes the first Camera on an active object whatever its tag, unlike Unity, which returns
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => PlayerLoop.Running().OfType<Camera>().FirstOrDefault();

        float Height => 2 * orthographicSize;
        float Width => Height * Screen.width / Screen.height;

        /// <summary>
        /// Uses only the camera's position and ignores its rotation, unlike Unity, whose conversion
        /// follows the camera's orientation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            var at = transform.position;
            return new Vector3(at.x + (point.x / Screen.width - 0.5f) * Width, at.y + (point.y / Screen.height - 0.5f) * Height, at.z + point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var at = transform.position;
            return new Vector3(((point.x - at.x) / Width + 0.5f) * Screen.width, ((point.y - at.y) / Height + 0.5f) * Screen.height, point.z - at.z);
        }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble is below 1, so max is never returned, unlike Unity's float Range, which
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);

        public Vector2 normalized => MathF.Sqrt(x * x + y * y) is var length && length > 1e-5f ? new Vector2(x / length, y / length) : zero;

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    // A rotation as a unit quaternion; Euler turns about z, then x, then y.
    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion Euler(Vector3 euler)
        {
            double h = Math.PI / 360, cx = Math.Cos(euler.x * h), sx = Math.Sin(euler.x * h);
            double cy = Math.Cos(euler.y * h), sy = Math.Sin(euler.y * h), cz = Math.Cos(euler.z * h), sz = Math.Sin(euler.z * h);
            return new Quaternion { x = (float)(cy * sx * cz + sy * cx * sz), y = (float)(sy * cx * cz - cy * sx * sz),
                z = (float)(cy * cx * sz - sy * sx * cz), w = (float)(cy * cx * cz + sy * sx * sz) };
        }
    }
}
