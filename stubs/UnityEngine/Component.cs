// Stands in for the Unity engine: Component (a part of a GameObject) and Behaviour (a component
// that can be enabled).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject; forwards the lookups to its object.
    /// </summary>
    public class Component : Object
    {
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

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

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        /// <summary>
        /// Calls the parameterless method of that name on every script of the object.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            EngineHost.SendMessage(gameObject, methodName, options);
        }
    }

    /// <summary>
    /// A component that can be switched on and off; OnEnable and OnDisable follow the switch
    /// while its object is active.
    /// </summary>
    public class Behaviour : Component
    {
        private bool enabledSelf = true;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value)
                    return;
                enabledSelf = value;
                if (value && awoken)
                    EngineHost.Wake(this);
                else if (!value && enableCalled)
                    EngineHost.Disable(this);
            }
        }
    }
}
