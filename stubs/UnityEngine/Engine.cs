// Stand-in for the Unity engine: objects, components, cameras, time, logging, and the host loop that plays frames.
// It holds only what the project's scripts call; the engine itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object
    /// </summary>
    public class Object
    {
    }

    /// <summary>
    /// An object in the scene, holding its components
    /// </summary>
    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public string name { get; set; }

        public Transform transform { get; private set; }

        /// <summary>
        /// Adds a component: its Awake runs at once, its Start before the next frame
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            if (component is Transform tran)
            {
                components.Remove(transform);
                transform = tran;
            }
            components.Add(component);
            Engine.Awake(component);
            return component;
        }

        internal T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    /// <summary>
    /// A part of a GameObject
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// A scripted component
    /// </summary>
    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(routine);
        }
    }

    /// <summary>
    /// A running coroutine
    /// </summary>
    public sealed class Coroutine
    {
    }

    /// <summary>
    /// Position and rotation of a GameObject
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 position)
        {
            return this.position + rotation * position;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return rotation.Inverse() * (position - this.position);
        }
    }

    /// <summary>
    /// The transform of a UI element
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D { get; set; }
    }

    /// <summary>
    /// A perspective camera looking along its transform's forward
    /// </summary>
    public class Camera : Component
    {
        public float fieldOfView = 60;
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        public Camera()
        {
            if (main == null)
                main = this;
        }

        /// <summary>
        /// The camera that was created first
        /// </summary>
        public static Camera main { get; private set; }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = position.z * HalfHeightAtOne;
            float width = height * pixelWidth / pixelHeight;
            Vector3 local = new Vector3((position.x / pixelWidth * 2 - 1) * width, (position.y / pixelHeight * 2 - 1) * height, position.z);
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float height = local.z * HalfHeightAtOne;
            float width = height * pixelWidth / pixelHeight;
            return new Vector3((local.x / width + 1) / 2 * pixelWidth, (local.y / height + 1) / 2 * pixelHeight, local.z);
        }

        private float HalfHeightAtOne => (float)Math.Tan(fieldOfView * Math.PI / 360);
    }

    public static class Time
    {
        /// <summary>
        /// Seconds that the current frame lasts
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    /// <summary>
    /// The host's part: plays frames, calls the pending Starts and steps the live coroutines
    /// </summary>
    public static class Engine
    {
        private static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        private static readonly List<Component> starting = new List<Component>();

        /// <summary>
        /// Whether any coroutine is still running
        /// </summary>
        public static bool HasCoroutines => coroutines.Count > 0;

        /// <summary>
        /// Plays one frame that lasts deltaTime seconds
        /// </summary>
        public static void PlayFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            IEnumerator[] live = coroutines.ToArray();
            Component[] started = starting.ToArray();
            starting.Clear();
            foreach (Component component in started)
                Call(component, "Start");
            foreach (IEnumerator routine in live)
            {
                if (!routine.MoveNext())
                    coroutines.Remove(routine);
            }
        }

        internal static void Awake(Component component)
        {
            Call(component, "Awake");
            starting.Add(component);
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(routine);
            return new Coroutine();
        }

        private static void Call(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(component, null);
        }
    }
}
