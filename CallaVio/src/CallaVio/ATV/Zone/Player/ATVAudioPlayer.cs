/*
 * Plays voice audio through ATVAudioDriver. Bind creates the driver and attaches it to an
 * AudioSource, so it must run before SetupBlock or any playback call. SetupBlock accepts MP3 and
 * OGG blocks. The clip then plays on the AudioSource's own clock, which is why Update does
 * nothing.
 */
using System;
using UnityEngine;
using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone.Driver;

namespace CallaVio.ATV.Zone.Player
{
    public class ATVAudioPlayer : ATVAbstractPlayer
    {
        private ATVAudioDriver audioDriver;

        #region Life Cycle

        public ATVAudioPlayer()
        {
        }

        public override void Initialize()
        {
        }

        public override void Play()
        {
            audioDriver.Play();
        }

        public override void Pause()
        {
            audioDriver.Pause();
        }

        public override void Stop()
        {
            audioDriver.Stop();
        }

        public override void Update(float _timer)
        {
					
        }

        public override void Reset()
        {
            audioDriver.Reset();
        }

        public override void Release()
        {
            // Release only stops playback; the driver and its clip stay in place.
            audioDriver.Stop();
        }

        #endregion

        #region Function

        public override void SetupBlock(AtvIBlock _block, Action<ATVAbstractPlayer> _finish, Action<ATVAbstractPlayer> _fail)
        {
            // Any exception thrown while loading, including the one for an unsupported block type,
            // is caught here: its message goes to error and only _fail is called.
            try
            {
                if (_block is AtvBlock4MP3)
                {
                    SetupMP3(_block as AtvBlock4MP3);
                }
                else if (_block is AtvBlock4OGG)
                {
                    SetupOGG(_block as AtvBlock4OGG);
                }
                else
                {
                    throw new ATVZoneException("Not support the block type in avatar player");
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;

                if (_fail != null)
                {
                    _fail(this);
                }

                return;
            }

            // _finish runs outside the try block, so an exception thrown by it reaches the caller
            // instead of going to _fail.
            if (_finish != null)
            {
                _finish(this);
            }
        }

        public override void InjectConfig(AtvIBlock _block)
        {

        }

        public void Bind(AudioSource _audioSource)
        {
            // Each Bind replaces the driver with a new one bound to the given source.
            audioDriver = new ATVAudioDriver();

            audioDriver.Bind(_audioSource);
        }

        #endregion


        #region Mothed

        private void SetupMP3(AtvBlock4MP3 _block)
        {
            audioDriver.UseBlock(_block);
        }
        
        private void SetupOGG(AtvBlock4OGG _block)
        {
            audioDriver.UseBlock(_block);
        }
        
        #endregion
    }
}
