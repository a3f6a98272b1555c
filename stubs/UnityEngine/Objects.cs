// Stand-in for the Unity engine, which is not to be had here: objects, components and the
// engine's rules for them (RequireComponent, Awake, serialized fields, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_name;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Copies the GameObject of the original with a copy of each of its components, unparented,
        /// and wakes the copies as AddComponent would.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)", source.activeSelf);
            foreach (Component component in source.m_components)
            {
                copy.Attach(component.Clone());
            }
            copy.transform.SetParent(null);
            copy.SetActive(copy.activeSelf);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
        }

        /// <summary>
        /// A destroyed GameObject leaves the scene, so its scripts get no more updates; each awake
        /// one gets OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            GameObject.s_scene.Remove(gameObject);
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                if (behaviour.m_awake)
                {
                    behaviour.SendMessage("OnDestroy");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awake;
        internal bool m_started;

        internal bool IsRunning()
        {
            return m_awake && enabled && gameObject.activeInHierarchy && GameObject.s_scene.Contains(gameObject);
        }

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.m_awake = false;
            clone.m_started = false;
            return clone;
        }

        /// <summary>Calls the message method of that name (Awake, Start, Update, OnDestroy) if the script has one.</summary>
        internal void SendMessage(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, an exception in a script is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
            Attach(new Transform());
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelf = active;
            s_scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return s_scene.Find(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds what [RequireComponent] names first, leaves serialized fields as the engine's
        /// serializer does, and wakes the component when this object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            Deserialize(component);
            Attach(component);
            Wake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return GetComponent(typeof(T)) as T;
        }

        public Component GetComponent(Type type)
        {
            return m_components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return m_components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
        }

        /// <summary>Activating an object wakes the components that were added while it was inactive.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            foreach (Component component in m_components.ToArray())
            {
                Wake(component);
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            Transform newTransform = component as Transform;
            if (newTransform != null)
            {
                // A RectTransform takes the place of the plain Transform every object starts with.
                if (transform != null)
                {
                    newTransform.CopyFrom(transform);
                    m_components.Remove(transform);
                }
                transform = newTransform;
            }
            m_components.Add(component);
        }

        internal void Wake(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.m_awake && activeInHierarchy)
            {
                behaviour.m_awake = true;
                behaviour.SendMessage("Awake");
            }
        }

        /// <summary>
        /// Public arrays and lists are never null after loading, and each element of an array of a
        /// [Serializable] class is created.
        /// </summary>
        private static void Deserialize(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (type.IsArray)
                {
                    Type element = type.GetElementType();
                    Array array = (Array)field.GetValue(component) ?? Array.CreateInstance(element, 0);
                    for (int i = 0; i < array.Length; ++i)
                    {
                        if (array.GetValue(i) == null && element.IsDefined(typeof(SerializableAttribute), false) && element != typeof(string))
                        {
                            array.SetValue(Activator.CreateInstance(element), i);
                        }
                    }
                    field.SetValue(component, array);
                }
                else if (typeof(IList).IsAssignableFrom(type) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
