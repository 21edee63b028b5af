/*
 * Declares a disposable container reader that raises NewStream events, exposes stream serials,
 * seekability and page counts, and finds further streams.
 */
using System;

namespace NVorbis {
	public interface IContainerReader : IDisposable {
		event EventHandler<NewStreamEventArgs> NewStream;

		int[] StreamSerials { get; }

		bool CanSeek { get; }

		long WasteBits { get; }

		int PagesRead { get; }

		bool Init();

		bool FindNextStream();

		int GetTotalPageCount();
	}
}
