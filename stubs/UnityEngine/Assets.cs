// Stand-in for the Unity engine (UnityEngine), assets and their components: camera, animation, textures, meshes, resources.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A camera; nothing is drawn.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera of an active GameObject tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.all)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && go.activeInHierarchy && c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// A clip that an Animation can hold under a name.
    /// </summary>
    public sealed class AnimationClip : Object
    {
    }

    /// <summary>
    /// One named clip of an Animation and whether it plays.
    /// </summary>
    public sealed class AnimationState
    {
        internal bool playing;

        public string name { get; internal set; }
    }

    /// <summary>
    /// Holds clips by name and records which one plays; enumerating gives their states.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip _clip, string _newName)
        {
            states.Add(new AnimationState { name = _newName });
        }

        /// <summary>
        /// Plays the named clip, stopping the others; an unknown name is logged.
        /// </summary>
        public void CrossFade(string _animation, float _fadeLength, PlayMode _mode)
        {
            AnimationState state = states.Find(s => s.name == _animation);
            if (state == null)
            {
                Debug.LogError("The animation state " + _animation + " could not be played because it couldn't be found!");
                return;
            }
            Stop();
            state.playing = true;
        }

        public void Stop()
        {
            states.ForEach(s => s.playing = false);
        }

        public bool IsPlaying(string _name)
        {
            return states.Exists(s => s.name == _name && s.playing);
        }

        public IEnumerator GetEnumerator()
        {
            return states.GetEnumerator();
        }

        internal override Component Copy()
        {
            Animation copy = (Animation)base.Copy();
            copy.states = states.ConvertAll(s => new AnimationState { name = s.name, playing = s.playing });
            return copy;
        }
    }

    /// <summary>
    /// An image; the bytes given to LoadImage are kept as they are.
    /// </summary>
    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        byte[] image;

        public Texture2D(int _width, int _height)
        {
        }

        public Texture2D(int _width, int _height, TextureFormat _format, bool _mipmap, bool _linear)
        {
        }

        public bool LoadImage(byte[] _data)
        {
            image = _data;
            return _data != null && _data.Length > 0;
        }

        /// <summary>
        /// The bytes last given to LoadImage.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            return image;
        }
    }

    public sealed class Material : Object
    {
        public Material()
        {
        }

        public Material(Material _source)
        {
            name = _source.name;
            mainTexture = _source.mainTexture;
        }

        public Texture mainTexture { get; set; }
    }

    /// <summary>
    /// Shows a material; reading material gives the renderer its own copy of the shared one.
    /// </summary>
    public class Renderer : Component
    {
        Material shared;
        bool own;

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; own = false; }
        }

        public Material material
        {
            get
            {
                if (!own && shared != null)
                {
                    shared = new Material(shared);
                    own = true;
                }
                return shared;
            }
        }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.own = false;
            return copy;
        }
    }

    /// <summary>
    /// Vertices and normals; reading gives a copy, as Unity does.
    /// </summary>
    public sealed class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        Vector3[] directions = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])directions.Clone(); }
            set { directions = (Vector3[])value.Clone(); }
        }
    }

    /// <summary>
    /// Holds a mesh; reading mesh gives the filter its own copy of the shared one.
    /// </summary>
    public sealed class MeshFilter : Component
    {
        Mesh shared;
        bool own;

        public Mesh sharedMesh
        {
            get { return shared; }
            set { shared = value; own = false; }
        }

        public Mesh mesh
        {
            get
            {
                if (!own && shared != null)
                {
                    shared = new Mesh { name = shared.name, vertices = shared.vertices, normals = shared.normals };
                    own = true;
                }
                return shared;
            }
        }

        internal override Component Copy()
        {
            MeshFilter copy = (MeshFilter)base.Copy();
            copy.own = false;
            return copy;
        }
    }

    /// <summary>
    /// A text resource.
    /// </summary>
    public sealed class TextAsset : Object
    {
        public TextAsset(string _text)
        {
            text = _text;
        }

        public string text { get; private set; }
    }

    /// <summary>
    /// A bundle of assets; the stand-in cannot read one.
    /// </summary>
    public sealed class AssetBundle : Object
    {
    }

    /// <summary>
    /// Loads what the host registered under a path.
    /// </summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string _path)
        {
            Object found;
            assets.TryGetValue(_path, out found);
            return found;
        }

        /// <summary>
        /// Null when the asset is missing or not of that type.
        /// </summary>
        public static Object Load(string _path, Type _systemTypeInstance)
        {
            Object found = Load(_path);
            return _systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }
    }
}
