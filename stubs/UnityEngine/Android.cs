// Stand-in for the Unity engine (UnityEngine), Android bridge: each Java call is printed, nothing runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// One JNI argument; l is the stand-in's handle of the value.
    /// </summary>
#pragma warning disable CS8981
    public struct jvalue
    {
        public IntPtr l;
    }
#pragma warning restore CS8981

    /// <summary>
    /// A Java object by class name; calls on it print one console line and return default values.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        static List<object> handles = new List<object>();

        internal string className;
        string description;

        internal AndroidJavaObject(string _className, string _description)
        {
            className = _className;
            description = _description;
        }

        public AndroidJavaObject(string _className, params object[] _args)
        {
            className = _className;
            description = _args.Length == 0 ? _className : _className + "(" + Format(_args) + ")";
            Print("new " + description);
        }

        public void CallStatic(string _methodName, params object[] _args)
        {
            Print(className + "." + _methodName + "(" + Format(_args) + ")");
        }

        /// <summary>
        /// A Java object field gives an object named after it; other types give their default.
        /// </summary>
        public FieldType GetStatic<FieldType>(string _fieldName)
        {
            Print(className + "." + _fieldName);
            object value = typeof(FieldType) == typeof(AndroidJavaObject) ? new AndroidJavaObject(className, className + "." + _fieldName) : null;
            return value == null ? default(FieldType) : (FieldType)value;
        }

        public IntPtr GetRawClass()
        {
            return Handle(className);
        }

        public IntPtr GetRawObject()
        {
            return Handle(this);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return description;
        }

        internal static IntPtr Handle(object _value)
        {
            int i = handles.IndexOf(_value);
            if (i < 0)
            {
                handles.Add(_value);
                i = handles.Count - 1;
            }
            return new IntPtr(i + 1);
        }

        internal static object Resolve(IntPtr _handle)
        {
            int i = (int)_handle - 1;
            return i >= 0 && i < handles.Count ? handles[i] : null;
        }

        internal static string Format(object[] _args)
        {
            return string.Join(", ", Array.ConvertAll(_args, a => a == null ? "null" : (a is string ? "\"" + a + "\"" : a.ToString())));
        }

        internal static void Print(string _call)
        {
            Console.WriteLine("[Android] " + _call);
        }
    }

    /// <summary>
    /// A Java class, for its static members.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string _className) : base(_className, _className)
        {
        }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr _javaClass, string _methodName, string _signature)
        {
            return AndroidJavaObject.Handle(_methodName);
        }

        public static jvalue[] CreateJNIArgArray(object[] _args)
        {
            return Array.ConvertAll(_args, a => new jvalue { l = AndroidJavaObject.Handle(a) });
        }
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Prints the call as object.method(arguments) and returns a null object.
        /// </summary>
        public static IntPtr CallObjectMethod(IntPtr _obj, IntPtr _methodID, jvalue[] _args)
        {
            object[] args = Array.ConvertAll(_args, a => AndroidJavaObject.Resolve(a.l));
            AndroidJavaObject.Print(AndroidJavaObject.Resolve(_obj) + "." + AndroidJavaObject.Resolve(_methodID) + "(" + AndroidJavaObject.Format(args) + ")");
            return IntPtr.Zero;
        }
    }
}
