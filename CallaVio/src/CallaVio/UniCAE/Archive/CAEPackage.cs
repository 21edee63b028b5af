/*
 * Static entry point for LZMA packing and unpacking that forwards each call to a SevenZipPackage
 * created with the class. While package is null, the void methods do nothing and the byte-array
 * methods return null.
 */
namespace CallaVio.UniCAE.Archive
{
    public static class CAEPackage
    {
        private static CAEIPackage package = new SevenZipPackage();

        public static void Packaging(string _inPath, string _outPath)
        {
            if (null == package) return;

            package.Packaging(_inPath, _outPath);
        }

        public static void Unpackaging(string _inPath, string _outPath)
        {
            if (null == package) return;

            package.Unpackaging(_inPath, _outPath);
        }

        public static byte[] Unpackaging(string _inPath)
        {
            if (null == package) return null;

            return package.Unpackaging(_inPath);
        }

        public static byte[] Unpackaging(byte[] _inBytes)
        {
            if (null == package) return null;

            return package.Unpackaging(_inBytes);
        }
    }
}
