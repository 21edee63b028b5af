/*
 * Wraps one Unity WWW request as a coroutine and tracks its state, progress and result. A caller
 * runs Start as a coroutine. It fires the start callbacks, creates the request, waits for it, then
 * sets FINISH or FAILED and fires the matching callbacks. Cancel can release the request while it
 * runs, and Start then ends without callbacks. The result properties read from the live request,
 * so they return null once it has been released.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CallaVio.UniCAE.Web {
	
	/// <summary>
	/// ダウンロード管理するウェブクラス
	/// </summary>
	public class CAEDownloader: IDisposable {
		
		#region CONSTRUCT

		/// <summary>
		/// A new downloader begins in WAITING, with createdTime taken from the local clock.
		/// </summary>
		public CAEDownloader(string _url) {
			url = _url;
			createdTime = System.DateTime.Now;
			state = Status.WAITING;
		}


		#region PROPERTY

		public DateTime createdTime { get; private set; }

		public Status state { get; private set; }

		public string url { get; private set; }

		public string error { get; private set; }

		public Priority priority { get; set; }

		/// <summary>
		/// Returns 0 before the request exists or after it is released, and 1 once it is done.
		/// </summary>
		public float progress {
			get {
				if( www == null  ) return 0f;
				return www.isDone ? 1f : www.progress;
			}
		}

		#endregion

		#region DESTRUCT 
		
		~CAEDownloader() {
			Dispose(false);
		}

		/// <summary>
		/// 解放
		/// </summary>
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}


		// 解放処理
		protected virtual void Dispose(bool _disposing) {
			if(disposed == false) {
				if( _disposing ) {
					Releae();
				}
				disposed = true;
			}
		}

		private void Releae() {
			if( www != null ) {
				www.Dispose();
				www = null;
			}
		}

		#endregion

		#endregion

		#region DELEGATE

		public delegate void CallBackDelegate(CAEDownloader _downloader);

		#endregion

		#region PUBLICS

		public enum Priority {
			LOW,
			NORMAL,
			HIGH
		}
		public enum Status {
			WAITING,
			RUNNING,
			PAUSE,
			FINISH,
			FAILED
		}
		
		#endregion

		#region PUBLIC_FUNCTIONS

		/// <summary>
		/// The first yield delays the work by one coroutine step. State becomes RUNNING only after
		/// both start callbacks have run.
		/// </summary>
		public System.Collections.IEnumerator Start() {
			yield return 1;

			if( OnStart != null ) OnStart(this);
			if( OnStartInternal != null ) OnStartInternal(this);
			state = Status.RUNNING;
			www = new WWW(url);

			yield return www;

			// Cancel dropped the request while it ran.
			if( www == null ) yield break;

			if( www.error != null ) {
				state = Status.FAILED;
				// The error text is copied here, so it stays readable after the request is
				// released.
				error = www.error;
				if( OnFail != null ) OnFail(this);
				if( OnFailInternal != null ) OnFailInternal(this);
				yield break;
			}

			state = Status.FINISH;
			if( OnFinish != null ) OnFinish(this);
			if( OnFinishInternal != null ) OnFinishInternal(this);
			yield break;
		}

		/// <summary>
		/// Can be called in any state, and fires the cancel callbacks even when no request exists.
		/// </summary>
		public void Cancel() {
			state = Status.PAUSE;

			if( www != null ) {
				www.Dispose();
				www = null;
			}

			if( OnCancel != null ) OnCancel(this);
			if( OnCancelInternal != null ) OnCancelInternal(this);
		}


		public void SetAttribute(string _key, object _value) {

			// Replaces the value of an existing key. A null key throws from the dictionary.
			if( attribute.ContainsKey(_key) ) {
				attribute[_key] = _value;
			}
			else {
				attribute.Add(_key, _value);
			}
		}

		public object GetAttribute(string _key) {

			if( attribute.ContainsKey(_key) ) {
				// A missing key and a stored null both return null.
				return attribute[_key];
			}
			
			return null;
		}

		public byte[] bytes {
			get {
				if( www == null ) return null;
				return www.bytes;
			}
		}

		public AssetBundle assetBundle {
			get {
				if( www == null ) return null;
				return www.assetBundle;
			}
		}

		public AudioClip audioClip {
			get {
				if( www == null ) return null;
				return www.audioClip;
			}
		}
		
		public string text {
			get {
				if( www == null ) return null;
				return www.text;
			}
		}

		public Texture2D texture {
			get {
				if( www == null ) return null;
				return www.texture;
			}
		}

		#endregion

		public CallBackDelegate OnStart = null;
		public CallBackDelegate OnCancel = null;
		public CallBackDelegate OnFinish = null;
		public CallBackDelegate OnFail = null;
		
		/// <summary>
		/// Each internal callback runs after its public counterpart.
		/// </summary>
		internal CallBackDelegate OnStartInternal = null;
		internal CallBackDelegate OnCancelInternal = null;
		internal CallBackDelegate OnFinishInternal = null;
		internal CallBackDelegate OnFailInternal = null;

		private WWW www = null;
		private Dictionary<string, object> attribute = new Dictionary<string, object>();
		private bool disposed = false;
	}
}
