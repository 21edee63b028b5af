/*
 * Player for a room's television screen. Bind finds the room's "root/screen" child, drives its
 * material with a television driver and the screen object with a news picture driver, and relays
 * picture changes through OnChangeNewsPicture. SetupBlock accepts JPG blocks for the television,
 * InjectConfig passes a CFG block to both drivers, and Update and Reset forward to both; all of
 * these need Bind first.
 */
using UnityEngine;
using CallaVio.UniCAE.Util;
using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone.Driver;

namespace CallaVio.ATV.Zone.Player
{
	public class ATVRoomPlayer : ATVAbstractPlayer
	{
		public delegate void OnChangeNewsPictureDelegate(Texture2D _tex);
		public OnChangeNewsPictureDelegate OnChangeNewsPicture;
		
		private ATVTelevisionDriver tvDriver;
		private ATVNewsPictureDriver newPicDriver;

		public ATVRoomPlayer()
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
			this.tvDriver.Update(_timer);
			this.newPicDriver.Update(_timer);
		}

		public override void Reset()
		{
			this.tvDriver.Reset();
			this.newPicDriver.Reset();
		}

		public override void Release()
		{
		}

		public override void SetupBlock(AtvIBlock _block, 
			System.Action<ATVAbstractPlayer> _finish, 
			System.Action<ATVAbstractPlayer> _fail)
		{
			// Only AtvBlock4JPG is accepted; a null block, any other type or a driver exception is
			// caught, its message kept in error and reported through _fail, and _finish is
			// skipped.
			try {
				if(_block is AtvBlock4JPG) {
					this.SetupJPG(_block as AtvBlock4JPG);
				} else{
					throw new ATVZoneException("Not support the block type in interface player");
				}
			} catch(System.Exception err) {
				this.error = err.Message;
				
				if(_fail != null) {
					_fail.Invoke(this);
				}
				return;
			}
			
			if(_finish != null) {
				_finish.Invoke(this);
			}
		}

		public override void InjectConfig (AtvIBlock _block)
		{
			// A block that is not AtvBlock4CFG reaches both drivers as null through the as cast.
			this.tvDriver.InjectConfig(_block as AtvBlock4CFG);
			this.newPicDriver.InjectConfig(_block as AtvBlock4CFG);
		}

		public void Bind(GameObject _room)
		{
			// The path is relative to the room's transform, so the screen must sit under a child
			// named "root".
			Transform screen = _room.transform.Find("root/screen");
			
			if(null == screen) {
				throw new ATVZoneException("Missing R(x)/root/screen");
			}

			// renderer.material yields this renderer's own material instance, so changes made by
			// the television driver affect only this screen.
			Material mat = screen.gameObject.renderer.material;
			
			if(null == mat) {
				throw new ATVZoneException("Missing Component Material at R(x)/root/screen");
			}
			
			this.tvDriver = new ATVTelevisionDriver();
			this.tvDriver.Bind(mat);
			
			this.newPicDriver = new ATVNewsPictureDriver();
			this.newPicDriver.Bind(screen.gameObject);
			// The lambda reads OnChangeNewsPicture on each call, so a handler set after Bind is
			// still reached.
			this.newPicDriver.OnChangeNewsPicture = (_tex) => {
				if(this.OnChangeNewsPicture != null) {
					this.OnChangeNewsPicture(_tex);
				}
			};
		}
		
		private void SetupJPG(AtvBlock4JPG _block)
		{
			this.tvDriver.UseBlock(_block);
		}
	}
}
