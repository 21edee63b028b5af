using System.IO;
using UnityEngine;
using CallaVio.UniCAE;
using CallaVio.UniCAE.Logger;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Driver
{
    public class ATVMP3Driver
    {
        private AudioSource    audioSource;

        private string         mp3Path;

        #region Public Function

        public ATVMP3Driver()
        {
            
        }

        public void Bind(AudioSource _audioSource)
        {
            audioSource = _audioSource;

            mp3Path = Path.Combine(Application.persistentDataPath, "voice.mp3");
        }

        public void UseBlock(AtvBlock4MP3 _block)
        {
            SaveMP3(_block);

            LoadMP3();
        }

        public void Play()
        {
            audioSource.Play();
        }

        public void Pause()
        {
            audioSource.Pause();
        }

        public void Stop()
        {
            audioSource.Stop();
        }

        public void Reset()
        {
            // Reset only stops playback; the loaded clip stays on the source.
            Stop();
        }

        #endregion

        #region Private Function

        private void SaveMP3(AtvBlock4MP3 _block)
        {
            AtvMP3Node mp3 = _block.items[0];

            File.WriteAllBytes(mp3Path, mp3.Bitstream);
        }

        private void LoadMP3()
        {
			CAELog.LogTrace(this, "Load MP3");
			
            WWW wwwPlayer = new WWW("file://" + mp3Path);

            // The file is read in the background; its error and clip are known once it is done.
            while (!wwwPlayer.isDone)
            {
            }
            
            // On a read error the method returns and the AudioSource keeps its previous clip.
            if (wwwPlayer.error != null)
            {
                wwwPlayer.Dispose();
                return;
            }
            
            CAELog.LogTrace(this, "Load Mp3 Finish");

            // No try block surrounds this, so an exception while building the clip reaches the
            // caller of UseBlock.
            AudioClip clip = wwwPlayer.GetAudioClip(false, false);
            clip.name = "voice";

            audioSource.clip = clip;
            wwwPlayer.Dispose();
        }

        #endregion

        #region Property

        #endregion

        #region MonoBehaviour Function

        #endregion

    }
}
