/*
 * Coordinates a set of sub-players (avatar, room, audio, interface) through one shared playback
 * state and timer. Bind methods check a Unity object, wrap it in a sub-player and append it to the
 * list; RouteBlock then hands each block type to the matching sub-players and counts completions.
 * When every block in the routed dictionary has reported ready, Reset sets the state to READY and
 * OnReady fires. Play, Pause, Stop and Replay then move the state and forward the call to each
 * sub-player. While PLAYING, Update advances the timer and passes it to every sub-player until it
 * passes the configured duration.
 */
using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone.Avatar;
using CallaVio.ATV.Zone.Player;
using CallaVio.ATV.Zone.Room;
using CallaVio.UniCAE.Logger;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace CallaVio.ATV.Zone
{
	//=========================================================================
	// ATVPlayerController
	//=========================================================================
	public class ATVPlayerController
	{
		public enum Status
		{
			NONE, READY, PLAYING, PAUSE, FINISH
		}

		public delegate void StateChangeDelegate();
		public StateChangeDelegate OnReady;
		public StateChangeDelegate OnPlay;
		public StateChangeDelegate OnPause;
		public StateChangeDelegate OnFinish;

		public delegate void OnChangeNewsPictureDelegate(Texture2D _tex);
		public OnChangeNewsPictureDelegate OnChangeNewsPicture;

		/// <summary>
		/// Static, so every controller instance reads and writes one shared state.
		/// </summary>
		public static Status state { get; private set; }

		/// <summary>
		/// Count of routed blocks and count that have reported ready; ReadyBlock compares them to
		/// detect completion.
		/// </summary>
		int metaNeed = 0;
		int metaReady = 0;

		float timer = 0;
		/// <summary>
		/// Set from the CFG block's Duration; stays 0 until a CFG block is routed.
		/// </summary>
		float totalTime = 0;

		public float progress
		{
			get
			{
				// With totalTime still 0 this float division gives NaN or infinity instead of
				// throwing.
				return timer / totalTime;
			}
		}

		List<ATVAbstractPlayer> subPlayers = new List<ATVAbstractPlayer>();

		ATVAvatarPlayer avatarPlayer;

		public void BindCamera(GameObject _go)
		{
			// Only checks that the object exists; camera and light are not added as sub-players.
			if (null == _go)
			{
				throw new ATVZoneException("Missing Camera");
			}
		}

		public void BindLight(GameObject _go)
		{
			if (null == _go)
			{
				throw new ATVZoneException("Missing Light");
			}
		}

		public void BindAvatar(GameObject _go)
		{
			if (null == _go)
			{
				throw new ATVZoneException("Missing Avatar");
			}

			// A second call replaces avatarPlayer, but the earlier avatar sub-player stays in the
			// list.
			ATVAvatar avatar = _go.AddComponent<ATVAvatar>();
			avatar.Init();

			avatarPlayer = new ATVAvatarPlayer();
			avatarPlayer.Bind(avatar);

			subPlayers.Add(avatarPlayer);
		}

		public void PlayFaceEmotion(bool _isLike)
		{

		}

		public bool PlayAnimation(string _name)
		{
			try
			{
				// Returns false when the avatar has no clip of that name; a missing avatar player
				// or any other exception becomes ATVZoneException.
				return avatarPlayer.GetAvatar().anim.PlayAnim(_name);
			}
			catch
			{
				throw new ATVZoneException("Play Animation Error");
			}
		}

		public void BindRoom(GameObject _go)
		{
			if (null == _go)
			{
				throw new ATVZoneException("Missing Room");
			}

			ATVRoomPlayer roomPlayer = new ATVRoomPlayer();
			roomPlayer.Bind(_go);

			subPlayers.Add(roomPlayer);

			// Forwards texture changes from the room player to this controller's
			// OnChangeNewsPicture, checked at the time of each change.
			roomPlayer.OnChangeNewsPicture = (Texture2D _tex) =>
			{
				if( OnChangeNewsPicture != null )
				{
					OnChangeNewsPicture(_tex);
				}
			};
		}

		public void BindAudioSource(AudioSource _audioSource)
		{
			if (null == _audioSource)
			{
				throw new ATVZoneException("Missing AudioSource");
			}

			ATVAudioPlayer audioPlayer = new ATVAudioPlayer();
			audioPlayer.Bind(_audioSource);

			subPlayers.Add(audioPlayer);
		}

		public void BindMessageCenter(GameObject _go)
		{
			if (null == _go)
			{
				throw new ATVZoneException("Missing Message Center");
			}

			ATVInterfacePlayer player = new ATVInterfacePlayer();
			player.Bind(_go);

			subPlayers.Add(player);
		}

		public void Update(float _deltaTime)
		{
			if (state != Status.PLAYING)
			{
				return;
			}

			// Checked before this frame's delta is added, so the timer can pass totalTime once:
			// with totalTime 10 and steps of 0.5, 10.0 is not greater, 10.5 is sent to
			// sub-players, and the next frame calls Stop.
			if( timer > totalTime)
			{
				Stop();
				return;
			}

			timer += _deltaTime;

			subPlayers.ForEach((_item) =>
			{
				// Sub-players receive the total elapsed time, not the frame delta.
				_item.Update(timer);
			});
		}

		public void Clean()
		{
			// Returns to NONE and releases every sub-player; totalTime and avatarPlayer are not
			// cleared.
			ATVPlayerController.state = Status.NONE;

			metaNeed = 0;
			metaReady = 0;

			timer = 0;

			subPlayers.ForEach((_item) =>
			{
				_item.Release();
			});

			subPlayers.Clear();
		}

		public void Reset()
		{
			timer = 0;

			// Rewinds to time 0 and READY without firing any event, so Play is allowed afterwards.
			ATVPlayerController.state = Status.READY;

			subPlayers.ForEach((_item) =>
			{
				_item.Reset();
			});
		}

		public void Play()
		{
			// Only READY or PAUSE can start playback; calls from NONE, PLAYING or FINISH are
			// ignored.
			if (state != Status.PAUSE && state != Status.READY)
			{
				return;
			}

			// animation reset
			avatarPlayer.GetAvatar().anim.StopAnim();
			// The avatar goes back to its rest pose on every Play, including a resume from PAUSE,
			// so BindAvatar must have run.
			avatarPlayer.GetAvatar().model.ResetBodyRotPos();

			CAELog.LogTrace(this, "Play");

			ATVPlayerController.state = Status.PLAYING;

			subPlayers.ForEach((_item) =>
			{
				_item.Play();
			});

			if (OnPlay != null)
			{
				OnPlay();
			}
		}

		public void Replay ()
        {
			CAELog.LogTrace(this, "RePlay");
			Reset();
			Play();
        }

		public void Pause()
		{
			// Any state other than PAUSE can be paused, including NONE and FINISH.
			if (state == Status.PAUSE)
			{
				return;
			}

			CAELog.LogTrace(this, "Pause");

			ATVPlayerController.state = Status.PAUSE;

			subPlayers.ForEach((_item) =>
			{
				_item.Pause();
			});

			if(OnPause != null)
			{
				OnPause();
			}
		}

		public void Stop()
		{
			// Repeated Stop calls, from Update or BroadcastError, fire OnFinish only once.
			if (ATVPlayerController.state == Status.FINISH)
			{
				return;
			}

			CAELog.LogTrace(this, "Stop");

			ATVPlayerController.state = Status.FINISH;

			subPlayers.ForEach((_item) =>
			{
				_item.Stop();
			});

			if (OnFinish != null)
			{
				OnFinish();
			}
		}

		public IEnumerator RouteBlock(Dictionary<AtvFileFormat, AtvIBlock> _blocks)
        {
			// Counts every entry, so OnReady needs one ReadyBlock call per dictionary entry.
			metaNeed = _blocks.Count;
			CAELog.LogTrace(this, "Need " + metaNeed + " Blocks for play");

			// Handles one format per frame in a fixed order, CFG first, so sub-players get
			// configuration and totalTime is set before the data blocks arrive.
			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.CFG))
			{
				RouteCFG(_blocks[AtvFileFormat.CFG]);
			}

			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.FTK))
			{
				RouteFTK(_blocks[AtvFileFormat.FTK]);
			}

			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.JPG))
			{
				RouteJPG(_blocks[AtvFileFormat.JPG]);
			}

			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.MP3))
			{
				RouteMP3(_blocks[AtvFileFormat.MP3]);
			}

			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.SKL))
			{
				RouteSKL(_blocks[AtvFileFormat.SKL]);
			}

			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.SRT))
			{
				RouteSRT(_blocks[AtvFileFormat.SRT]);
			}

			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.WAV))
			{
				RouteWAV(_blocks[AtvFileFormat.WAV]);
			}

			yield return 0;

			if (_blocks.ContainsKey(AtvFileFormat.OGG))
			{
				RouteOGG(_blocks[AtvFileFormat.OGG]);
			}
		}

		void ReadyBlock(AtvFileFormat _fileformat)
        {
			CAELog.LogTrace(this, _fileformat.ToString() + " is ready");

			metaReady++;

			// Equality means the ready event fires once, when the count first reaches metaNeed.
			if( metaReady == metaNeed )
			{
				CAELog.LogTrace(this, "All block is Ready!");

				Reset();

				if (OnReady != null)
				{
					OnReady();
				}
			}
        }

		void RouteCFG(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse CFG block");

			subPlayers.ForEach((_item) =>
			{
				// Every sub-player receives the configuration, and CFG counts as ready as soon as
				// this returns, with no callback to wait for.
				_item.InjectConfig(_block);
			});

			AtvBlock4CFG configBlock = _block as AtvBlock4CFG;
			totalTime = configBlock.Duration;

			CAELog.LogDebug(this, "Inject config success");
			ReadyBlock(AtvFileFormat.CFG);
		}

		void RouteFTK(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse FTK block");

			subPlayers.ForEach((_item) =>
			{
				// Only sub-players of the matching type get the block; if none is bound, no
				// callback runs and this block never counts toward ready.
				if (_item is ATVAvatarPlayer)
				{
					_item.SetupBlock(_block, (_player) =>
					{
						CAELog.LogDebug(this, "Load FTK Block success");
						ReadyBlock(AtvFileFormat.FTK);
					}, (_player) =>
					{
						// Failures are only logged; the block is not counted, so OnReady does not
						// fire.
						CAELog.LogError(this, _player.error);
					});
				}
			});
		}

		void RouteJPG(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse JPG block");

			subPlayers.ForEach((_item) =>
			{
				if (_item is ATVRoomPlayer)
				{
					_item.SetupBlock(_block, (_player) =>
					{
						CAELog.LogDebug(this, "Load FTK Block success");
						ReadyBlock(AtvFileFormat.JPG);
					}, (_player) =>
					{
						CAELog.LogError(this, _player.error);
					});
				}
			});
		}

		void RouteMP3(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse MP3 block");

			subPlayers.ForEach((_item) =>
			{
				if (_item is ATVAudioPlayer)
				{
					_item.SetupBlock(_block, (_player) =>
					{
						CAELog.LogDebug(this, "Load MP3 Block success");
						ReadyBlock(AtvFileFormat.MP3);
					}, (_player) =>
					{
						CAELog.LogError(this, _player.error);
					});
				}
			});
		}

		void RouteSKL(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse SKL block");

			subPlayers.ForEach((_item) =>
			{
				if (_item is ATVAvatarPlayer)
				{
					_item.SetupBlock(_block, (_player) =>
					{
						CAELog.LogDebug(this, "Load SKL Block success");
						ReadyBlock(AtvFileFormat.SKL);
					}, (_player) =>
					{
						CAELog.LogError(this, _player.error);
					});
				}
			});
		}

		void RouteSRT(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse SRT block");

			subPlayers.ForEach((_item) =>
			{
				if (_item is ATVInterfacePlayer)
				{
					_item.SetupBlock(_block, (_player) =>
					{
						CAELog.LogDebug(this, "Load SRT Block success");
						ReadyBlock(AtvFileFormat.SRT);
					}, (_player) =>
					{
						CAELog.LogError(this, _player.error);
					});
				}
			});
		}

		void RouteWAV(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse WAV block");
			// WAV blocks go to no sub-player and count as ready at once.
			ReadyBlock(AtvFileFormat.WAV);
		}

		void RouteOGG(AtvIBlock _block)
        {
			CAELog.LogTrace(this, "Parse OGG block");

			subPlayers.ForEach((_item) =>
			{
				// Both OGG and MP3 blocks go to the audio player; each successful setup counts
				// once.
				if (_item is ATVAudioPlayer)
				{
					_item.SetupBlock(_block, (_player) =>
					{
						CAELog.LogDebug(this, "Load OGG Block success");
						ReadyBlock(AtvFileFormat.OGG);
					}, (_player) =>
					{
						CAELog.LogError(this, _player.error);
					});
				}
			});
		}
	}
}
