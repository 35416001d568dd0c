// Stand-in for Unity's GameObject: not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public int layer;
        public string tag = "Untagged";

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
            {
                HierarchyChanged(!was);
            }
        }

        /// <summary>Sets activeSelf without messages, for a clone being built.</summary>
        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        /// <summary>Awake and OnEnable, or OnDisable, for this object and its active children.</summary>
        internal void HierarchyChanged(bool active)
        {
            foreach (var component in components.ToArray())
            {
                if (activeInHierarchy != active)
                {
                    return;
                }
                var behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed)
                {
                    if (active)
                    {
                        behaviour.Activated();
                    }
                    else
                    {
                        behaviour.Deactivated();
                    }
                }
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && activeInHierarchy == active)
                {
                    child.gameObject.HierarchyChanged(active);
                }
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.Type) == null)
                {
                    AddComponent(require.Type);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                behaviour.Activated();
            }
            return component;
        }

        private Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(this, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, List<T> result)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var component in gameObject.components)
            {
                if (component is T found)
                {
                    result.Add(found);
                }
            }
            foreach (var child in gameObject.transform.children)
            {
                Collect(child.gameObject, result);
            }
        }

        internal override void DestroyNow()
        {
            if (activeInHierarchy)
            {
                HierarchyChanged(false);
            }
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            transform.SetParent(null, false);
            foreach (var component in components.ToArray())
            {
                component.DestroyNow();
            }
            base.DestroyNow();
        }
    }
}
