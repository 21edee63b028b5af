/*
 * Global smoothing and limiter settings, defaulting to LERP with the limiter on.
 */
namespace ATVZoneConfig
{
	namespace Driver
	{
		public static class Skeleton
		{
			public enum SmoothType
			{
				NONE,
				LERP,
				SLERP
			}

			public static SmoothType smoothType = SmoothType.LERP;
			public static bool enableLimiter = true;
		}
	}
}
