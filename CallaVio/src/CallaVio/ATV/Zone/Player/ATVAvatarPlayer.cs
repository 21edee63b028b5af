/*
 * Drives an ATVAvatar from skeleton and face-tracking blocks. Bind creates one driver for each,
 * wired to the avatar model's bones and face tracking, and must come before any block is set up.
 * SetupBlock hands an SKL block to the skeleton driver and an FTK block to the face driver. Update
 * then passes the same timer to both, and that is the only thing that moves the avatar, since
 * Play, Pause and Stop do nothing here.
 */
using System;
using UnityEngine;

using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone.Avatar;
using CallaVio.ATV.Zone.Driver;

namespace CallaVio.ATV.Zone.Player
{
    /// <summary>
    /// Player for play avatar face and skeleton information.
    /// </summary>
    public class ATVAvatarPlayer : ATVAbstractPlayer
    {
        private ATVSkeletonDriver   skeletonDriver;

        private ATVFaceDriver       faceDriver;

        private ATVAvatar           avatar;

        #region Life Cycle

        public ATVAvatarPlayer()
        {
        }

        public override void Initialize()
        {
        }

        public override void Play()
        {
        }

        public override void Pause()
        {
        }

        public override void Stop()
        {
        }

        public override void Reset()
        {
            // Both drivers apply their first frame again right away, which reads their blocks, so
            // an SKL block and an FTK block are expected to be set up before Reset.
            skeletonDriver.Reset();

            faceDriver.Reset();
        }

        public override void Update(float _timer)
        {
            // Skeleton first, then face; each driver ignores the call until it has a block.
            skeletonDriver.Update(_timer);

            faceDriver.Update(_timer);
        }

        public override void Release()
        {
        }

        public void Bind(ATVAvatar _avatar)
        {
            avatar = _avatar;

            skeletonDriver = new ATVSkeletonDriver();

            skeletonDriver.Bind(avatar.model.skeleton.bones);

            faceDriver = new ATVFaceDriver();

            faceDriver.Bind(avatar.model.face.tracking);
        }

        public ATVAvatar GetAvatar()
        {
            return avatar;
        }

        #endregion

        #region Function

        public override void SetupBlock(AtvIBlock _block, Action<ATVAbstractPlayer> _finish, Action<ATVAbstractPlayer> _fail)
        {
            // Unsupported block types throw and are reported through _fail, with the message in
            // error; _finish is called only when a driver has accepted the block.
            try
            {
                if (_block is AtvBlock4FTK)
                {
                    SetupFTK(_block as AtvBlock4FTK);
                }
				else if (_block is AtvBlock4SKL) 
				{
					SetupSKL(_block as AtvBlock4SKL);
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

            if (_finish != null)
            {
                _finish(this);
            }
        }

        public override void InjectConfig(AtvIBlock _block)
        {
            
        }
        #endregion

        #region Method
        private void SetupSKL(AtvBlock4SKL _block)
		{
			skeletonDriver.UseSKLBolck(_block);
		}
        
        /// <summary>
        /// SetupFTK is public, so a face block can also be loaded directly, without the finish and
        /// fail callbacks.
        /// </summary>
        public void SetupFTK(AtvBlock4FTK _block)
        {
            faceDriver.UseFTKBlock(_block);
        }


        #endregion
    }
}
