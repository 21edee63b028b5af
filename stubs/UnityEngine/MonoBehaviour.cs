// Stand-in for the Unity engine (UnityEngine), scripts: MonoBehaviour, message methods by name, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Base of scripts; the engine calls their message methods (Awake, Start, Update, ...) by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;
        internal List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine up to its first yield now, then once a frame while what it waits for is over.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            Coroutine co = new Coroutine(this, _routine);
            routines.Add(co);
            co.Step();
            return co;
        }

        /// <summary>
        /// Stops the routine that StartCoroutine was given on this script; it runs no further step.
        /// </summary>
        public void StopCoroutine(IEnumerator _routine)
        {
            routines.ForEach(co => co.done |= co.routine == _routine);
        }

        /// <summary>
        /// Calls this script's method of that name, public or private, inherited included; an
        /// exception inside is logged. False when there is no such method.
        /// </summary>
        internal bool Send(string _name, object _value)
        {
            MethodInfo m;
            if (!methods.TryGetValue((GetType(), _name), out m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        c => c.Name == _name && c.GetParameters().Length <= 1);
                }
                methods[(GetType(), _name)] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { _value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>
        /// As Unity does: a new script, its field initialisers run, with the public (serialized) fields copied.
        /// </summary>
        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(GetType(), true);
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, f.GetValue(this));
                }
            }
            copy.enabled = enabled;
            return copy;
        }
    }

    /// <summary>
    /// Base of what a coroutine can wait for.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Makes a coroutine wait the given seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    /// <summary>
    /// A running routine; another coroutine that yields it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        MonoBehaviour owner;
        internal IEnumerator routine;
        object wait;
        float resumeAt;
        int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            owner = _owner;
            routine = _routine;
        }

        /// <summary>
        /// A later frame, and the WWW done, the inner routine ended or the seconds passed.
        /// </summary>
        internal bool Ready
        {
            get
            {
                if (Time.frameCount <= frame)
                {
                    return false;
                }
                if (wait is WWW)
                {
                    return ((WWW)wait).isDone;
                }
                if (wait is Coroutine)
                {
                    return ((Coroutine)wait).done;
                }
                return Time.time >= resumeAt;
            }
        }

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            if (done)
            {
                return;
            }
            wait = routine.Current;
            frame = Time.frameCount;
            resumeAt = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0f;
            if (wait is IEnumerator)
            {
                wait = owner.StartCoroutine((IEnumerator)wait);
            }
        }
    }
}
