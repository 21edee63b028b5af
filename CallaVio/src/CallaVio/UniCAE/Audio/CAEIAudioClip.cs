/*
 * Declares conversion of named audio data, given as bytes or a stream, into Unity AudioClips.
 */
namespace CallaVio.UniCAE.Audio {
	public interface CAEIAudioClip {
		UnityEngine.AudioClip ToAudioClip( string _name, byte[] _bytes );
		UnityEngine.AudioClip ToAudioClip( string _name, System.IO.Stream _stream );
	}
}
