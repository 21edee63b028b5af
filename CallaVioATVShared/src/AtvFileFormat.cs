/*
 * Format codes written into each .asd record and cast back when splitting, so stored files depend
 * on these values.
 */
namespace CallaVio.ATV.Shared
{
	public enum AtvFileFormat
	{
		WAV = 1,
		SKL = 2,
		FTK = 3,
		JPG = 4,
		CFG = 5,
		SRT = 6,
		MP3 = 7,
		OGG = 8
	}
}
