// Stand-in for the Unity engine (UnityEngine), scene objects: GameObject, Component, Transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A named node of the scene holding a Transform and components.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;

        public GameObject(string _name)
        {
            name = _name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        /// <summary>
        /// Active itself and every parent active; objects registered as resources never are.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return !asset && active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Adds the components it requires first; Awake runs now when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(c => r.type.IsInstanceOfType(c)))
                {
                    Component needed = (Component)Activator.CreateInstance(r.type, true);
                    needed.gameObject = this;
                    components.Add(needed);
                }
            }
            T added = (T)Activator.CreateInstance(typeof(T), true);
            added.gameObject = this;
            components.Add(added);
            Wake();
            return added;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Components of this object and its active descendants, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(found);
            }
            return found.ToArray();
        }

        void Collect<T>(List<T> _found)
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    _found.Add((T)(object)c);
                }
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Collect(_found);
                }
            }
        }

        /// <summary>
        /// Activating wakes scripts that never had Awake; deactivating stops their coroutines.
        /// </summary>
        public void SetActive(bool _value)
        {
            active = _value;
            if (_value)
            {
                Wake();
            }
            else
            {
                Halt();
            }
        }

        public void SendMessage(string _methodName)
        {
            SendMessage(_methodName, null);
        }

        /// <summary>
        /// Calls the method of that name (public or not, no or one parameter) on every script here.
        /// </summary>
        public void SendMessage(string _methodName, object _value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.Send(_methodName, _value))
                {
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + _methodName + " has no receiver!");
            }
        }

        internal void Wake()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    b.Send("Awake", null);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Wake();
            }
        }

        void Halt()
        {
            foreach (Component c in components)
            {
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).routines.Clear();
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Halt();
            }
        }

        internal void Kill(bool _detach)
        {
            if (destroyed)
            {
                return;
            }
            if (_detach && transform.parentT != null)
            {
                transform.parentT.children.Remove(transform);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Kill(false);
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            destroyed = true;
            all.Remove(this);
        }

        /// <summary>
        /// Takes the object and its children out of the scene, as a prefab asset.
        /// </summary>
        internal void MakeAsset()
        {
            asset = true;
            all.Remove(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.MakeAsset();
            }
        }
    }

    /// <summary>
    /// Anything attached to a GameObject.
    /// </summary>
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

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string _methodName, object _value)
        {
            gameObject.SendMessage(_methodName, _value);
        }

        /// <summary>
        /// Field-by-field copy used by Instantiate.
        /// </summary>
        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent, and the list of children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Moves the object under another parent, keeping its local values.
        /// </summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (parentT != null)
                {
                    parentT.children.Remove(this);
                }
                parentT = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        /// <summary>
        /// Moves this object to that place among its parent's children.
        /// </summary>
        public void SetSiblingIndex(int _index)
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
                parentT.children.Insert(_index, this);
            }
        }

        /// <summary>
        /// Turns the object so that its forward axis points at the point, keeping its up axis upright.
        /// </summary>
        public void LookAt(Vector3 _worldPosition)
        {
            Vector3 f = _worldPosition - position;
            if (f.magnitude > 0f)
            {
                rotation = Quaternion.Euler((float)-Math.Asin(f.y / f.magnitude) * 57.29578f, (float)Math.Atan2(f.x, f.z) * 57.29578f, 0f);
            }
        }

        public Transform GetChild(int _index)
        {
            return children[_index];
        }

        /// <summary>
        /// Descendant by a '/'-separated path of names, inactive ones included; null if missing.
        /// </summary>
        public Transform Find(string _name)
        {
            Transform found = this;
            foreach (string part in _name.Split('/'))
            {
                found = found.children.Find(c => c.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public Transform FindChild(string _name)
        {
            return Find(_name);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }
}
