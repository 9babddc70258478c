// Stand-in for the Unity engine: the objects of the scene, their components, copies and destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// No equality operator is overloaded, so a destroyed object stays non-null here, while in
    /// Unity it compares equal to null.
    /// </summary>
    public class Object
    {
        // Copies the original and its children with their components, at position and rotation, with no parent.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = original.Copy(null, copies);
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // The serialized fields (public or [SerializeField]); those that point inside the copied tree point at the copy.
        static void CopyFields(object from, object to, Dictionary<object, object> copies)
        {
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                {
                    continue;
                }
                object value = field.GetValue(from);
                if (value is Array array)
                {
                    array = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(CopyOf(array.GetValue(i), copies), i);
                    }
                    value = array;
                }
                // List and serializable class fields are shared with the original here, while
                // Unity copies them by value.
                field.SetValue(to, CopyOf(value, copies));
            }
        }

        static object CopyOf(object value, Dictionary<object, object> copies)
        {
            return value != null && copies.TryGetValue(value, out object copy) ? copy : value;
        }

        // Removes the object and its children at the end of the frame, or after t seconds.
        public static void Destroy(GameObject obj, float t = 0f)
        {
            // Only game objects can be destroyed here, while Unity's Destroy also takes components
            // and other objects.
            Engine.destroys.Add((obj, Engine.time + t));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        internal bool removed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && !removed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
        {
            // The copy keeps the original's name, while Unity appends (Clone) to it.
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Skip(1))
            {
                copies[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform, copies);
            }
            return copy;
        }
    }
}
