/*
 * Base type for the zone players. Each player is set up with a block, driven by a timer through
 * Update, and controlled with play, pause, stop, reset and release. SetupBlock reports its outcome
 * through the finish and fail callbacks, and a failed setup leaves its message in error.
 */
using System;

using CallaVio.ATV.Shared;

namespace CallaVio.ATV.Zone.Player
{
    public abstract class ATVAbstractPlayer
    {
        public delegate void CallBackDelegate(ATVAbstractPlayer _controller);
        
        public CallBackDelegate OnPlay   = null;
        public CallBackDelegate OnPause  = null;
        public CallBackDelegate OnStop   = null;
        public CallBackDelegate OnFinish = null;

        #region Life Cycle

        protected ATVAbstractPlayer()
        {
        }

        public abstract void Initialize();

        public abstract void Reset();

        public abstract void Play();

        public abstract void Pause();

        public abstract void Stop();

        public abstract void Update(float _timer);

        public abstract void Release();

        public abstract void SetupBlock(AtvIBlock _block, Action<ATVAbstractPlayer> _finish, Action<ATVAbstractPlayer> _fail);

        public abstract void InjectConfig(AtvIBlock _block);

        #endregion

        #region Property

        /// <summary>
        /// Message of the last failed SetupBlock; only subclasses can set it.
        /// </summary>
        public string error
        {
            get;
            protected set;
        }

        #endregion
    }
}
