// Stand-in for the Unity engine: objects, components and messages, with only the members that the
// scripts in src/, the example and the tests call. The host (example, tests) builds the scene in
// code and calls Start, Update and FixedUpdate through GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// False for null and for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                GameObject.live.Remove(gameObject);
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
            }
        }

        /// <summary>
        /// Copies the object and its components (field by field) into the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(original.activeSelf);
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The active objects of the scene and their components.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.live.Where(g => g.activeSelf)
                .SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, public or private, on each component that has one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Checks the object itself first, then its children.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; !found && i < transform.children.Count; i++)
            {
                found = transform.children[i].GetComponentInChildren<T>();
            }
            return found;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    /// <summary>
    /// Position only: the rotation is stored but always treated as identity. A child's position
    /// follows its parent.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        private Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform ? parentTransform.position + localPosition : localPosition;
            set => localPosition = parentTransform ? value - parentTransform.position : value;
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
            }
        }

        public Vector3 right => Vector3.right;

        public Vector3 up => Vector3.up;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }
}
