using System;
using System.IO;

namespace SevenZip
{
	namespace Sdk
	{
		public interface ICodeProgress
		{
			/// <summary>
			/// Callback progress.
			/// </summary>
			/// <param name="inSize">
			/// Input size. -1 if unknown.
			/// </param>
			/// <param name="outSize">
			/// Output size. -1 if unknown.
			/// </param>
			void SetProgress(Int64 inSize, Int64 outSize);
		};

		/// <summary>
		/// These interfaces have no access modifier, so they are internal, and only ICodeProgress
		/// is public.
		/// </summary>
		interface ISetCoderProperties
		{
			/// <summary>
			/// propIDs[i] pairs with properties[i], so both arrays must have the same length.
			/// </summary>
			void SetCoderProperties(CoderPropId[] propIDs, object[] properties);
		};

		interface IWriteCoderProperties
		{
			void WriteCoderProperties(Stream outStream);
		}

		interface ISetDecoderProperties
		{
			void SetDecoderProperties(byte[] properties);
		}
	}
}
