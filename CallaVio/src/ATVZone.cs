/*
 * Unity component that builds a playback zone: it loads camera, light, character and room objects,
 * binds them to one ATVPlayerController created in Awake, and drives that controller each frame.
 * Packaged ASDP data, from a file path or a byte array, is unpacked in a coroutine, split into
 * blocks and passed to the controller's RouteBlock coroutine. Each load step catches exceptions
 * and turns them into BroadcastError, which notifies OnError and stops the controller. Bindings
 * must be made before the ASDP data is routed, because the controller gives each block only to
 * sub-players already bound.
 */
using CallaVio.UniCAE.Archive;
using CallaVio.UniCAE.Logger;
using CallaVio.UniCAE.Util;

using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone;
using CallaVio.ATV.Zone.Avatar;
using CallaVio.ATV.Zone.Room;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class ATVZone : MonoBehaviour
{
	public delegate void OnMeaasgeDelegate(string _message);
	public OnMeaasgeDelegate OnError;
	public OnMeaasgeDelegate OnWarning;

	public delegate void OnVersionCompareDelegate(int _compare);
	public OnVersionCompareDelegate OnVersionCompare;

	/// <summary>
	/// Static, so the last loaded room and character ids are shared by every ATVZone;
	/// PlayCommentAnimation reads both.
	/// </summary>
	public static uint roomID = 0;
	public static uint characterID = 0;
	public string error { get; private set; }

	public ATVPlayerController controller { get; private set; }

	void Awake ()
	{
		CAEMono<ATVZone>.Obj = this;
		// Created in Awake because the Load and Attach methods call the controller without a null
		// check.
		controller = new ATVPlayerController();
	}

	void Start ()
	{
	}

	void Update ()
	{
		if (controller != null)
		{
			controller.Update(Time.deltaTime);
		}
	}

	public void Clean()
    {
		controller.Clean();
		// Destroys every avatar the manager holds and frees its tags for new Create calls.
		ATVAvatarMgr.Clean();
		ATVRoomMgr.Clean();
    }

	//=========================================================================
	// 場景加載
	//=========================================================================

	public void LoadCamera()
	{
		CAELog.LogTrace(this, "Load Camera");

		try
		{
			GameObject cModel = ATVRoomMgr.Create("ZoneCamera", "camera");
			controller.BindCamera(cModel);
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	public void LoadLight()
	{
		CAELog.LogTrace(this, "Load Light");

		try
		{
			GameObject lightModel = ATVRoomMgr.Create("ZoneLight", "light");
			controller.BindLight(lightModel);
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	public void LoadLight_Horrible ()
	{
		CAELog.LogTrace(this, "Load Horrible Light");

		try
		{
			GameObject lightModel = ATVRoomMgr.Create("ZoneLight_Horrible", "light");
			controller.BindLight(lightModel);
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	public void LoadCharacter(uint _id)
	{
		CAELog.LogTrace(this, "Load Charactr : " + _id);

		try
		{
			// The resource name and the tag are both "C" plus the id, so loading the same id twice
			// without Clean makes Create throw, and the error is broadcast.
			GameObject cModel = ATVAvatarMgr.Create("C" + _id, "C" + _id);
			controller.BindAvatar(cModel);
			// Set only after binding succeeds, so a failed load keeps the previous id.
			characterID = _id;
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	public void LoadRoom(uint _id)
	{
		CAELog.LogTrace(this, "Load Scene : " + _id);

		try
		{
			GameObject roomModel = ATVRoomMgr.Create("R" + _id, "R" + _id);
			controller.BindRoom(roomModel);
			roomID = _id;
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	public void PlayCommentAnimation(bool _isGood)
	{
		string good = _isGood ? "-good" : "-bad";

		// Ids are shifted by one for the clip name; for example characterID 0, roomID 2 and
		// _isGood true give "c1r3-good".
		uint c = characterID + 1;
		uint r = roomID + 1;

		string aniname = "c" + c + "r" + r + good;

		// PlayAnimation rethrows any failure, such as no avatar being bound, as ATVZoneException,
		// and this method does not catch it.
		bool ret = controller.PlayAnimation(aniname);
		// The same name picks an audio clip, if an AudioCenter has registered itself.
		if (null != CAEMono<AudioCenter>.Obj)
		{
			CAEMono<AudioCenter>.Obj.PlayClip(aniname);
		}

		CAELog.LogInfo(this, "aniName:" + aniname);

		if (false == ret)
		{
			aniname = "c" + c + "r" + c + good;
			controller.PlayAnimation(aniname);

			if (null != CAEMono<AudioCenter>.Obj)
			{
				CAEMono<AudioCenter>.Obj.PlayClip(aniname);
			}
		}
	}

	public void AttachMessageCenter(GameObject _go)
	{
		CAELog.LogTrace(this, "Attach MessageCenter");

		try
		{
			controller.BindMessageCenter(_go);
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	public void AttachAudioSource(AudioSource _audioSource)
	{
		CAELog.LogTrace(this, "Attach AudioSource");

		try
		{
			controller.BindAudioSource(_audioSource);
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	public IEnumerator LoadASDP(string _path, string _filename)
	{
		// The yields spread waiting, unpacking and parsing over separate frames.
		yield return 0;

		byte[] bitstream;
		try
		{
			bitstream = CAEPackage.Unpackaging(Path.Combine(_path, _filename));
		}
		catch (Exception err)
		{
			// Ends the coroutine without parsing; the error also stops the controller.
			BroadcastError(err.Message);
			yield break;
		}

		yield return 0;

		ParseASDP(bitstream);
	}

	public IEnumerator LoadASDP(byte[] _bitstream)
	{
		yield return 0;
		byte[] bitstream;
		try
		{
			bitstream = CAEPackage.Unpackaging(_bitstream);
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
			yield break;
		}

		yield return 0;
		ParseASDP(bitstream);
	}

	void ParseASDP(byte[] _bitstream)
	{
		AtvProductSplitter gateway = new AtvProductSplitter();

		try
		{
			Dictionary<AtvFileFormat, AtvIBlock> router = gateway.Split(_bitstream);
			AtvRecordHeader header = gateway.header;

			if (OnVersionCompare != null)
			{
				// Passes the CompareTo result: negative when the package version precedes
				// AtvConst.version, zero when they are equal.
				OnVersionCompare(header.Version.CompareTo(AtvConst.version));
			}

			// Routing runs as a coroutine on this component, so exceptions thrown later inside it
			// are not caught by this try.
			StartCoroutine(controller.RouteBlock(router));
		}
		catch (Exception err)
		{
			BroadcastError(err.Message);
		}
	}

	//=========================================================================
	// 事件
	//=========================================================================

	void BroadcastError(string _message)
	{
		if (OnError != null)
		{
			OnError(_message);
		}

		// Every broadcast error also ends playback through Stop, which fires OnFinish unless
		// playback has already finished.
		controller.Stop();
	}

	void BroadcastWarning(string _message)
	{
		if (OnWarning != null)
		{
			OnWarning(_message);
		}
	}
}
