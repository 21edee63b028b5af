using System.IO;
using UnityEngine;
using CallaVio.UniCAE;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Audio;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Driver
{
    public class ATVAudioDriver
    {
        private AudioSource    audioSource;

        private string         mp3Path;

        #region Public Function

        public ATVAudioDriver()
        {
            
        }

        public void Bind(AudioSource _audioSource)
        {
            audioSource = _audioSource;

            // The file name is the same for every block, so each MP3 block overwrites the one
            // written before it.
            mp3Path = Path.Combine(Application.persistentDataPath, "voice.mp3");
        }

        public void UseBlock(AtvBlock4MP3 _block)
        {
            SaveMP3(_block);

            LoadMP3();
        }
        
        public void UseBlock(AtvBlock4OGG _block)
        {
            // The OGG bytes become a clip named "voice" without going through disk; only the first
            // item of the block is used.
            LoadOGG(_block.items[0].Bitstream);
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

        /// <summary>
        /// Reset only stops playback and leaves the clip loaded, so a later Play starts the same
        /// clip again.
        /// </summary>
        public void Reset()
        {
            Stop();
        }

        #endregion

        #region Private Function

        private void SaveMP3(AtvBlock4MP3 _block)
        {
            // Only the first item is written; any further items in the block are not used.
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
            
            if (wwwPlayer.error != null)
            {
                wwwPlayer.Dispose();
                // On a read error the method returns early, and the AudioSource keeps whatever
                // clip it already had.
                return;
            }
            
            CAELog.LogTrace(this, "Load Mp3 Finish");

            // An exception while building the clip is logged, and the previous clip stays in
            // place.
            try
            {
                AudioClip clip = wwwPlayer.GetAudioClip(false, false, AudioType.MPEG);

                clip.name = "voice";

                audioSource.clip = clip;
            }
            catch (System.Exception _e)
            {
                CAELog.LogException(this, _e);
            }
            wwwPlayer.Dispose();
        }

        private void LoadOGG(byte[] bytes)
        {
			CAELog.LogTrace(this, "Load OGG");
			
			AudioClip clip = CAEAudioClip.OggToAudioClip("voice", bytes);
            audioSource.clip = clip;
			
			CAELog.LogTrace(this, "Load OGG Finish");
        }

        #endregion

        #region Property

        #endregion

        #region MonoBehaviour Function

        #endregion

    }
}
