// Stand-in for the Unity engine (UnityEngine), base object: name, Instantiate, Destroy and Unity's null test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed object compares equal to null and is false as a bool.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        /// <summary>
        /// Deep copy of a GameObject, or of a component's GameObject, with all children and components;
        /// returns the copy of what was given. Fields referring into the copied tree point into the copy.
        /// </summary>
        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
        {
            GameObject source = _original as GameObject ?? ((Component)_original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = _position;
            root.transform.localRotation = _rotation;
            foreach (object copy in map.Values)
            {
                if (copy is Component && !(copy is Transform))
                {
                    Relink((Component)copy, map);
                }
            }
            root.Wake();
            return (Object)map[_original];
        }

        /// <summary>
        /// A GameObject leaves its hierarchy with all its children; a component leaves its GameObject.
        /// </summary>
        public static void Destroy(Object _obj)
        {
            if (_obj is GameObject)
            {
                ((GameObject)_obj).Kill(true);
            }
            else if (_obj is Component)
            {
                Component c = (Component)_obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (_obj != null)
            {
                _obj.destroyed = true;
            }
        }

        static GameObject CopyTree(GameObject _source, Transform _parent, Dictionary<object, object> _map)
        {
            GameObject go = new GameObject(_source.name);
            go.tag = _source.tag;
            go.active = _source.active;
            go.transform.localPosition = _source.transform.localPosition;
            go.transform.localRotation = _source.transform.localRotation;
            go.transform.localScale = _source.transform.localScale;
            go.transform.parent = _parent;
            _map[_source] = go;
            _map[_source.transform] = go.transform;
            foreach (Component c in _source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                _map[c] = copy;
            }
            foreach (Transform child in _source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, _map);
            }
            return go;
        }

        /// <summary>
        /// Points the fields of a copied script (directly, or inside arrays and lists) into the copy.
        /// </summary>
        static void Relink(Component _copy, Dictionary<object, object> _map)
        {
            for (Type t = _copy.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(_copy, Remap(f.GetValue(_copy), _map));
                }
            }
        }

        static object Remap(object _value, Dictionary<object, object> _map)
        {
            object mapped;
            if (_value == null)
            {
                return null;
            }
            if (_map.TryGetValue(_value, out mapped))
            {
                return mapped;
            }
            Type type = _value.GetType();
            Type item = type.IsArray ? type.GetElementType() : (_value is IList && type.IsGenericType ? type.GetGenericArguments()[0] : null);
            if (item == null || !typeof(Object).IsAssignableFrom(item))
            {
                return _value;
            }
            IList list = (IList)_value;
            bool inside = false;
            foreach (object o in list)
            {
                inside |= o != null && _map.ContainsKey(o);
            }
            if (!inside)
            {
                return _value;
            }
            IList copy = type.IsArray ? (IList)((Array)_value).Clone() : (IList)Activator.CreateInstance(type, _value);
            for (int i = 0; i < copy.Count; i++)
            {
                if (copy[i] != null && _map.TryGetValue(copy[i], out mapped))
                {
                    copy[i] = mapped;
                }
            }
            return copy;
        }

        static bool IsNull(Object _obj)
        {
            return (object)_obj == null || _obj.destroyed;
        }

        public static implicit operator bool(Object _obj)
        {
            return !IsNull(_obj);
        }

        public static bool operator ==(Object _a, Object _b)
        {
            return IsNull(_a) || IsNull(_b) ? IsNull(_a) && IsNull(_b) : ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        public override bool Equals(object _other)
        {
            return (_other == null || _other is Object) && this == (Object)_other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Names the component in the editor's menu; nothing else.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string _menuName)
        {
        }
    }

    /// <summary>
    /// AddComponent adds the required component first when the GameObject lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type _requiredComponent)
        {
            type = _requiredComponent;
        }
    }
}
