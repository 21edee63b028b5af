/*
 * Page header flags whose distinct bits can be combined with bitwise OR.
 */
using System;

namespace NVorbis.Ogg {
	[Flags]
	enum PageFlags {
		None = 0,
		ContinuesPacket = 1,
		BeginningOfStream = 2,
		EndOfStream = 4
	}
}
