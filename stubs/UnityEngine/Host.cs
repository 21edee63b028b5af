// Stand-in for the Unity engine (UnityEngine), host entry: what the engine's player loop does, driven by the host.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Runs frames, presses keys and registers resources for a host program or a test; everything runs
    /// on the caller's thread.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>
        /// One frame: Start for scripts not yet started, then Update, coroutines, LateUpdate and OnGUI,
        /// on every enabled script of an active GameObject that still lives when its turn comes.
        /// </summary>
        public static void RunFrame(float _deltaTime)
        {
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            Time.frameCount++;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();

            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                    {
                        scripts.Add((MonoBehaviour)c);
                    }
                }
            }
            foreach (MonoBehaviour b in scripts)
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    b.Send("Start", null);
                }
            }
            Call(scripts, "Update");
            foreach (MonoBehaviour b in scripts)
            {
                foreach (Coroutine co in b.routines.ToArray())
                {
                    if (!b.destroyed && b.gameObject.activeInHierarchy && !co.done && co.Ready)
                    {
                        co.Step();
                    }
                }
                b.routines.RemoveAll(co => co.done);
            }
            Call(scripts, "LateUpdate");
            Call(scripts, "OnGUI");
            Input.down.Clear();
        }

        /// <summary>
        /// Input.GetKeyDown(_key) is true during the next frame.
        /// </summary>
        public static void PressKey(KeyCode _key)
        {
            Input.pressed.Add(_key);
        }

        /// <summary>
        /// Resources.Load(_path) gives the asset; a GameObject leaves the scene and becomes a prefab
        /// that Instantiate copies.
        /// </summary>
        public static void RegisterResource(string _path, Object _asset)
        {
            if (_asset is GameObject)
            {
                ((GameObject)_asset).MakeAsset();
            }
            Resources.assets[_path] = _asset;
        }

        /// <summary>
        /// Live GameObjects without a parent, in creation order.
        /// </summary>
        public static IList<GameObject> Roots
        {
            get { return GameObject.all.FindAll(go => go.transform.parent == null); }
        }

        /// <summary>
        /// Destroys every GameObject and forgets resources, pressed keys and time.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                go.Kill(false);
            }
            Resources.assets.Clear();
            Input.pressed.Clear();
            Input.down.Clear();
            Time.deltaTime = 0f;
            Time.time = 0f;
            Time.frameCount = 0;
        }

        static bool Live(MonoBehaviour _script)
        {
            return !_script.destroyed && _script.enabled && _script.gameObject.activeInHierarchy;
        }

        static void Call(List<MonoBehaviour> _scripts, string _message)
        {
            foreach (MonoBehaviour b in _scripts)
            {
                if (Live(b) && b.started)
                {
                    b.Send(_message, null);
                }
            }
        }
    }
}
