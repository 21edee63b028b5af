// Stand-in for the Unity engine (UnityEngine), audio: AudioSource and AudioClip; nothing is heard.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plays a clip: keeps the clip, the volume and whether it plays.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Sound samples, interleaved by channel.
    /// </summary>
    public sealed class AudioClip : Object
    {
        float[] data = new float[0];

        internal AudioClip()
        {
        }

        /// <summary>
        /// Frames per channel.
        /// </summary>
        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        /// <summary>
        /// Seconds.
        /// </summary>
        public float length
        {
            get { return frequency == 0 ? 0f : (float)samples / frequency; }
        }

        public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _3D, bool _stream)
        {
            return new AudioClip { name = _name, samples = _lengthSamples, channels = _channels, frequency = _frequency, data = new float[_lengthSamples * _channels] };
        }

        /// <summary>
        /// Copies the samples in from the frame at the offset; what does not fit is left out.
        /// </summary>
        public bool SetData(float[] _data, int _offsetSamples)
        {
            int start = _offsetSamples * channels;
            Array.Copy(_data, 0, data, start, Math.Min(_data.Length, data.Length - start));
            return true;
        }

        public bool GetData(float[] _data, int _offsetSamples)
        {
            int start = _offsetSamples * channels;
            Array.Copy(data, start, _data, 0, Math.Min(_data.Length, data.Length - start));
            return true;
        }
    }
}
