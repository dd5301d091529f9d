// Adapter for the Snappy.Sharp library (not served here): the two members the project calls,
// handing the work on to IronSnappy (the same raw Snappy block format).
using System;

namespace Snappy.Sharp
{
    public static class Snappy
    {
        public static byte[] Compress(byte[] uncompressed)
        {
            return IronSnappy.Snappy.Encode(uncompressed);
        }

        public static byte[] Uncompress(byte[] compressed, int offset, int length)
        {
            return IronSnappy.Snappy.Decode(new ReadOnlySpan<byte>(compressed, offset, length));
        }
    }
}
