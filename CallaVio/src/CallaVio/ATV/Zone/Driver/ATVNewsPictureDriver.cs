/*
 * Follows the camera track of a config block and tells a listener which picture the news display
 * should show. Each Update consumes at most one camera node, once the timer passes that node's
 * time. A nonzero index hands over the texture currently on the bound screen's material, and index
 * zero hands over null. Injecting a config or resetting sends null first, so the listener starts
 * out cleared.
 */
using System;
using UnityEngine;
using CallaVio.UniCAE.Logger;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Driver
{
    public class ATVNewsPictureDriver
    {
        public delegate void OnChangeNewsPictureDelegate(Texture2D _tex);

        /// <summary>
        /// Listener for picture changes; every call site checks it for null first, so it may be
        /// left unset.
        /// </summary>
        public OnChangeNewsPictureDelegate OnChangeNewsPicture = null;

        private AtvBlock4CFG            config;

        private GameObject              screen;

        private int                     frameIndex;
        
        #region Life Cycle

        public ATVNewsPictureDriver()
        {
            
        }
        
        #endregion

        #region Public Interface

        public void InjectConfig(AtvBlock4CFG _config)
        {
            config = _config;

			if(OnChangeNewsPicture != null)
			{
				OnChangeNewsPicture.Invoke(null);
			}
        }
		
        public void Bind(GameObject _screen)
        {
            screen = _screen;
        }

        public void Reset()
        {
            frameIndex = 0;
            
			if(OnChangeNewsPicture != null)
			{
				OnChangeNewsPicture.Invoke(null);
			}
        }

        public void Update(float _timer)
        {
            if (config == null || null == screen)
            {
                return;
            }

            if (frameIndex >= config.Cameras.Length)
            {
                return;
            }

            AtvCameraTrackNode[] nodes = config.Cameras;

            // The test is strictly greater: a node at time 2.0 fires at the first timer above 2.0,
            // not at 2.0 itself.
            if (_timer > nodes[frameIndex].Time)
            {
                int index = nodes[frameIndex].Index;

                if (index != 0)
                {
                    if (OnChangeNewsPicture != null)
                    {
                        // The as cast gives null when the main texture is not a Texture2D, and the
                        // listener then gets null, just as for index 0.
                        OnChangeNewsPicture(screen.GetComponent<Renderer>().material.mainTexture as Texture2D);
                    }
                }
                else
                {
                    if (OnChangeNewsPicture != null)
                    {
                        OnChangeNewsPicture(null);
                    }
                }

                frameIndex++;
            }
        }

        #endregion
        
        #region Mothed

        #endregion

    }
}
