/*
 * Converts Ogg data, given as bytes or as a stream, into a Unity AudioClip. Both overloads use one
 * OggAudioClip that is created on first use and kept for later calls.
 */
using System.IO;

namespace CallaVio.UniCAE.Audio
{
    public static class CAEAudioClip
    {
        static private CAEIAudioClip oggAudioClip;

        static public UnityEngine.AudioClip OggToAudioClip(string _name, byte[] _oggBytes)
        {
            if (null == oggAudioClip)
            {
                oggAudioClip = new OggAudioClip();
            }

            return oggAudioClip.ToAudioClip(_name, _oggBytes);
        }

        static public UnityEngine.AudioClip OggToAudioClip(string _name, Stream _oggStream)
        {
            if (null == oggAudioClip)
            {
                oggAudioClip = new OggAudioClip();
            }

            return oggAudioClip.ToAudioClip(_name, _oggStream);
        }
    }
}
