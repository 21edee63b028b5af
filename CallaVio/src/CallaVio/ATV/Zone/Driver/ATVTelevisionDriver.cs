/*
 * Changes the picture on a bound material by following the image track of a config block. Each
 * Update consumes at most one track node once the timer passes its time. It finds the JPG with
 * that node's index in the image block through AtvDAO4JPG, decodes it into a new texture and makes
 * that the material's main texture. Bind records the material's original texture; Reset restores
 * it, then destroys the decoded textures and rewinds the track.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Driver
{
    public class ATVTelevisionDriver
    {
        private Material        material;

        private AtvBlock4CFG    config;

        private AtvBlock4JPG    block;

        private Texture         texture;

        private int             frameIndex;

        /// <summary>
        /// The pictures made for the screen; the news picture may still show one that the screen
        /// has replaced, so they are destroyed at Reset, not when replaced.
        /// </summary>
        private List<Texture2D> pictures = new List<Texture2D>();

        #region Life Cycle

        public ATVTelevisionDriver()
        {

        }

        #endregion

        #region Public Interface

        public void InjectConfig(AtvBlock4CFG _config)
        {
            config = _config;
        }

        public void UseBlock(AtvBlock4JPG _block)
        {
            block = _block;
        }

        public void Bind(Material _material)
        {
            material = _material;

            // If the material has no main texture at this point, Update never does anything,
            // because it returns while texture is null.
            texture = material.mainTexture;
        }

        public void Reset()
        {
            // The original texture is restored before the decoded ones are destroyed, so the
            // material never points at a destroyed texture.
            material.mainTexture = texture;
            pictures.ForEach(UnityEngine.Object.Destroy);
            pictures.Clear();

            frameIndex = 0;
        }

        public void Update(float _timer)
        {
            if (config == null || block == null || null == texture)
            {
                return;
            }

            if (frameIndex >= config.Items.Length)
            {
                return;
            }

            AtvImageTrackNode[] nodes = config.Items;

            if (_timer > nodes[frameIndex].Time)
            {
                int index = nodes[frameIndex].Index;

                AtvDAO4JPG dao = new AtvDAO4JPG(block);

                AtvJPGNode img = dao.FindByIndex(index);

                // A node whose image has no data is still consumed, and the screen keeps its
                // current picture.
                if ( img.Bitstream != null)
                {
                    // LoadImage replaces the zero size given here with the size of the decoded
                    // image.
                    Texture2D texture2D = new Texture2D(0, 0, TextureFormat.RGB24, false, false);

                    texture2D.LoadImage(img.Bitstream);
                    pictures.Add(texture2D);

                    material.mainTexture = texture2D;
                }

                frameIndex++;
            }
        }

        #endregion

        #region Mothed

        #endregion
    }
}
