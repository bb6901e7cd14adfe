// Stand-in for the Unity engine's scene objects: GameObject, components, transforms and
// coroutines. Only what the game's scripts and the console host call; the host drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        // Every object of the loaded scene, in creation order; the host clears it on a scene load.
        public static readonly List<GameObject> SceneObjects = new List<GameObject>();

        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; here every object gets a
            // RectTransform with a 100 by 100 rect.
            transform = new RectTransform();
            Attach(transform);
            SceneObjects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public IReadOnlyList<Component> Components => _components;

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
        }

        public T GetComponent<T>() where T : class
        {
            return _components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        // Itself first, then its active children, depth first.
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                if (child.gameObject.activeInHierarchy) found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Behaviour : Component { }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        // Runs the iterator to its end, waiting on each request it yields.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unlike Unity, which runs a coroutine up to its first yield and resumes it on later
            // frames, this blocks the caller until the iterator ends; a yielded null or other
            // non-AsyncOperation value is passed over without waiting.
            while (routine.MoveNext())
            {
                if (routine.Current is AsyncOperation operation)
                {
                    while (!operation.isDone) Thread.Sleep(1);
                }
            }
            return new Coroutine();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position { get; set; }
        public Vector3 eulerAngles { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = new Vector3((eulerAngles.x + xAngle) % 360f, (eulerAngles.y + yAngle) % 360f, (eulerAngles.z + zAngle) % 360f);
        }
    }

    public struct Rect
    {
        public float width;
        public float height;
        public Rect(float width, float height) { this.width = width; this.height = height; }
    }

    public class RectTransform : Transform
    {
        public Rect rect { get; set; } = new Rect(100f, 100f);
    }

    public class AsyncOperation
    {
        public virtual bool isDone => true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class ScriptableObject : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }
}
