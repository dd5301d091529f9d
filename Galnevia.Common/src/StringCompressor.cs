/*
 * Converts strings to and from compressed form with two codecs, Snappy and gzip, each offered as
 * raw bytes or as Base64 text. Text is encoded as UTF-8 before compression and decoded from UTF-8
 * after decompression. Empty input returns early: the byte-array compressors return null, the
 * Base64 compressors return an empty string, and the decompressors return an empty string for null
 * input. The gzip decompressors also turn any exception into an empty string, so corrupt data
 * looks the same as empty data.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Galnevia.Common
{
    public static class StringCompressor
    {
        /// <summary>
        /// Deflate level passed to SetLevel by both gzip compressors; on SharpZipLib's 0-9 scale, 1
        /// favours speed over size.
        /// </summary>
        static int GZipCompressLevel = 1;

        #region SNAPPY 壓縮演算法

        /// <summary>
        /// 將字串使用 Snappy 演算法壓縮至 byte array
        /// </summary>
        /// <param name="text"></param>
        public static byte[] SnappyCompress(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            byte[] output = Encoding.UTF8.GetBytes(text);
            byte[] compressedOutput = Snappy.Sharp.Snappy.Compress(output);
            return compressedOutput;
        }

        /// <summary>
        /// 將 byte array 格式的 Snappy 壓縮資料, 解壓縮成字串
        /// </summary>
        /// <param name="compressedBinary"></param>
        public static string SnappyDecompress(byte[] compressedBinary)
        {
            if (compressedBinary == null)
                return string.Empty;

            byte[] unCompressOutput = Snappy.Sharp.Snappy.Uncompress(compressedBinary, 0, compressedBinary.Length);
            return Encoding.UTF8.GetString(unCompressOutput);
        }

        /// <summary>
        /// 將 byte array 格式的 Snappy 壓縮資料, 解壓縮成字串
        /// </summary>
        /// <param name="compressedBinary"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string SnappyDecompress(byte[] compressedBinary, int offset, int length)
        {
            // Only the given slice is decompressed; offset and length must lie inside the array.
            if (compressedBinary == null)
                return string.Empty;

            byte[] unCompressOutput = Snappy.Sharp.Snappy.Uncompress(compressedBinary, offset, length);
            return Encoding.UTF8.GetString(unCompressOutput);
        }

        /// <summary>
        /// 將字串使用 Snappy 演算法壓縮至 string base 64
        /// </summary>
        /// <param name="text"></param>
        public static string SnappyCompressWithBase64(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            byte[] output = Encoding.UTF8.GetBytes(text);
            byte[] compressedOutput = Snappy.Sharp.Snappy.Compress(output);
            return Convert.ToBase64String(compressedOutput);
        }

        /// <summary>
        /// 將 string base 64 格式的 Snappy 壓縮資料, 解壓縮成字串
        /// </summary>
        /// <param name="compressedText"></param>
        public static string SnappyDecompressWithBase64(string compressedText)
        {
            if (string.IsNullOrEmpty(compressedText))
                return string.Empty;

            // FromBase64String throws FormatException on malformed text, and unlike the gzip
            // variant this method does not catch it.
            byte[] output = Convert.FromBase64String(compressedText);
            byte[] unCompressOutput = Snappy.Sharp.Snappy.Uncompress(output, 0, output.Length);
            return Encoding.UTF8.GetString(unCompressOutput);
        }
        
        #endregion

        #region GZIP 壓縮演算法

        /// <summary>
        /// 使用 gzip 壓縮字串
        /// </summary>
        /// <param name="text">字串資料</param>
        /// <returns></returns>
        public static byte[] GZipCompress(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            using (MemoryStream ms = new MemoryStream())
            {
                using (ICSharpCode.SharpZipLib.GZip.GZipOutputStream zip = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms))
                {
                    zip.SetLevel(GZipCompressLevel);
                    byte[] bytesIn = Encoding.UTF8.GetBytes(text);
                    zip.Write(bytesIn, 0, bytesIn.Length);
                    // Closing finishes the gzip stream so its trailer is in ms before ToArray
                    // runs; MemoryStream.ToArray still works even after ms has been closed.
                    zip.Close();
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// 使用 gzip 解壓縮字串
        /// </summary>
        /// <param name="compressedBinary">壓縮資料</param>
        /// <returns></returns>
        public static string GZipDecompress(byte[] compressedBinary)
        {
            if (compressedBinary == null)
                return string.Empty;

            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The source MemoryStream wraps compressedBinary read-only and without copying
                    // it.
                    using (ICSharpCode.SharpZipLib.GZip.GZipInputStream zip = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(new MemoryStream(compressedBinary, false)))
                    {
                        int bufferLength = 0;
                        byte[] buffer = new byte[1024];

                        // Read returns 0 only at the end of the data, so the loop drains all
                        // decompressed bytes in 1024-byte chunks.
                        while ((bufferLength = zip.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            ms.Write(buffer, 0, bufferLength);
                        }
                    }

                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch
            {
                // Any failure, such as a bad header or truncated data, is reported as an empty
                // string rather than thrown.
                return string.Empty;
            }
        }

        /// <summary>
        /// 使用 gzip 壓縮字串
        /// </summary>
        /// <param name="text">字串資料</param>
        /// <returns></returns>
        public static string GZipCompressWithBase64(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            using (MemoryStream ms = new MemoryStream())
            {
                using (ICSharpCode.SharpZipLib.GZip.GZipOutputStream zip = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms))
                {
                    zip.SetLevel(GZipCompressLevel);
                    byte[] bytesIn = Encoding.UTF8.GetBytes(text);
                    zip.Write(bytesIn, 0, bytesIn.Length);
                    zip.Close();
                }

                // Base64 makes the result safe to carry as text, at about 4/3 of the compressed
                // size.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 使用 gzip 解壓縮字串
        /// </summary>
        /// <param name="compressedText">壓縮字串</param>
        /// <returns></returns>
        public static string GZipDecompressWithBase64(string compressedText)
        {
            if (string.IsNullOrEmpty(compressedText))
                return string.Empty;

            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // This call is inside the try, so invalid Base64 also ends as an empty string.
                    byte[] bytes = Convert.FromBase64String(compressedText);

                    using (ICSharpCode.SharpZipLib.GZip.GZipInputStream zip = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(new MemoryStream(bytes, false)))
                    {
                        int bufferLength = 0;
                        byte[] buffer = new byte[1024];

                        while ((bufferLength = zip.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            ms.Write(buffer, 0, bufferLength);
                        }
                    }

                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
