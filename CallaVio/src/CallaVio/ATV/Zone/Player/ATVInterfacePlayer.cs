/*
 * Player for subtitle blocks only. Bind creates the subtitle driver for a message center,
 * SetupBlock hands an SRT block to it, and Update, Reset and Release forward to that driver. Bind
 * must come before any of those calls, since the driver is created only there.
 */
using UnityEngine;
using CallaVio.UniCAE.Util;
using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone.Driver;

namespace CallaVio.ATV.Zone.Player
{
	public class ATVInterfacePlayer : ATVAbstractPlayer
	{
		private ATVSubtitleDriver subtitleDriver;

		public ATVInterfacePlayer()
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

		public override void Update(float _timer)
		{
			this.subtitleDriver.Update(_timer);
		}

		public override void Reset()
		{
			this.subtitleDriver.Reset();
		}

		public override void Release()
		{
			this.subtitleDriver.Clean();
		}

		public override void SetupBlock(
			AtvIBlock _block, 
			System.Action<ATVAbstractPlayer> _finish,
			System.Action<ATVAbstractPlayer> _fail)
		{
			// A null block or any type other than AtvBlock4SRT, like a driver exception, is
			// caught, stored in error and reported through _fail; _finish runs only after setup
			// succeeded.
			try {
				if(_block is AtvBlock4SRT) {
					this.SetupSRT(_block as AtvBlock4SRT);
				} else {
					throw new ATVZoneException("Not support the block type in interface player");
				}
			} catch(System.Exception err) {
				this.error = err.Message;
				
				if(_fail != null) {
					_fail(this);
				}
				return;
			}
			
			if(_finish != null) {
				_finish.Invoke(this);
			}
		}
		
		public override void InjectConfig (AtvIBlock _block)
		{
		}
		
		public void Bind(GameObject _messageCenter)
		{	
			this.subtitleDriver = new ATVSubtitleDriver();
			this.subtitleDriver.Bind(_messageCenter);

		}
		
		private void SetupSRT(AtvBlock4SRT _block)
		{
			this.subtitleDriver.UseBlock(_block);
		}
	}
}
