/*
 * Holds two shared static numbers; they are neither const nor readonly.
 */
namespace CallaVio.ATV.Shared
{
    public static class AtvConst
    {
        public static int version = 9;
        public static int SIZE_FRAME_ANIM = 9 * 46;
    }
}
