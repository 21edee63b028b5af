/*
 * Bind supplies the FaceTracking target and must come before UseFTKBlock, because loading a block
 * applies frame 0 at once. Each Update applies at most one frame, so if the timer jumps ahead, the
 * frames catch up one call at a time. Once the last frame has been applied, Update does nothing
 * until Reset rewinds to frame 0 and applies it again.
 */
using UnityEngine;

using CallaVio.UniCAE.Logger;
using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Driver
{
    /// <summary>
    /// Steps through face-tracking frames in array order and passes each one to FaceTracking. Each
    /// frame is applied once the timer reaches its own timestamp.
    /// </summary>
    public class ATVFaceDriver
    {
        private FaceTracking    faceTracking;

        private AtvBlock4FTK    block;

        /// <summary>
        /// Index of the next frame to apply; after a frame is applied, this points one past it.
        /// </summary>
        private int             frameIndex;

        private FTKFrameData    frame;
        
        #region Life Cycle

        public ATVFaceDriver()
        {
                
        }
        
        #endregion

        #region Public Interface
        
        public void Update(float _timer)
        {
            if (block == null || null == faceTracking)
            {
                return;
            }

            if (frameIndex >= block.Frames.Length)
            {
                return;
            }

            // Example: with frames at 0.00, 0.04 and 0.08 and a timer of 0.1, one call applies the
            // 0.04 frame and the next call applies the 0.08 frame.
            if (_timer >= block.Frames[frameIndex].Timestamp)
            {
                NextFrame();
            }
        }

        public void Bind(FaceTracking _facetracking)
        {
            faceTracking = _facetracking;
        }

        public void UseFTKBlock(AtvBlock4FTK _block)
        {
            block = _block;
        
            NextFrame();
        }

        public void Reset()
        {
            frameIndex = 0;
        
            NextFrame();
        }

        #endregion

        #region Mothed

        private void NextFrame()
        {
            frame = block.Frames[frameIndex];

            // The call passes six action points, then three zeros, then the three rotation angles,
            // so every frame needs at least six action points.
            faceTracking.ProcessFaceTrackingData(
                frame.ActionPoints[0], 
                frame.ActionPoints[1],
                frame.ActionPoints[2],
                frame.ActionPoints[3],
                frame.ActionPoints[4],
                frame.ActionPoints[5],
                0, 
                0, 
                0, 
                frame.RotationX,
                frame.RotationY,
                frame.RotationZ);
            
            frameIndex++;
        }

        #endregion

    }
}
