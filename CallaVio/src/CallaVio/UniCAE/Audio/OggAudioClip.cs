/*
 * Decodes a whole Ogg Vorbis stream with NVorbis into interleaved float samples and copies them
 * into a new Unity AudioClip with the caller's name.
 */
using System;
using System.IO;

namespace CallaVio.UniCAE.Audio
{
    public class OggAudioClip : CAEIAudioClip
    {
        public OggAudioClip()
        {
            ;
        }

        public UnityEngine.AudioClip ToAudioClip(string _name, byte[] _bytes)
        {
            // Wraps the bytes in a MemoryStream, so both overloads share one decoding path.
            return ToAudioClip(_name, new MemoryStream(_bytes));
        }

        public UnityEngine.AudioClip ToAudioClip(string _name, Stream _stream)
        {
            using (NVorbis.VorbisReader reader = new NVorbis.VorbisReader(_stream, false))
            {
                int channels = reader.Channels;
                int sampleRate = reader.SampleRate;
                TimeSpan time = reader.TotalTime;

                // Sizes the buffer from total time, sample rate and channel count, truncated to
                // int. For example, 2.5 s at 44100 Hz in stereo gives 220500 floats.
                float[] samples = new float[(int)(time.TotalSeconds * sampleRate * channels)];
                
                // Fills the array until the reader returns 0, each read after the last.
                int read = 0, count;
                while (0 < (count = reader.ReadSamples(samples, read, samples.Length - read)))
                {
                    read += count;
                }

                // The clip length counts samples per channel, so the same example gives 110250.
                UnityEngine.AudioClip output = UnityEngine.AudioClip.Create(_name, (int)(time.TotalSeconds * sampleRate), channels, sampleRate, false, false);
                output.SetData(samples, 0);

                return output;
            }
        }
    }
}
