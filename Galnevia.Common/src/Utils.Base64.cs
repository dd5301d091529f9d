/*
 * Encodes bytes to a Base64-style string and back, using the 64-entry CharTable for digit values
 * 0-63 and '=' for padding. Encode packs each group of 3 input bytes into four 6-bit indexes.
 * Decode looks each character up in ByteTable, the inverse of CharTable built when the type
 * initializes, and unpacks the bits. Both directions depend on the two tables staying in step.
 */
using System.Collections.Generic;
using System;
using System.Text;

namespace Galnevia.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// 提供 Base64 相關編碼解碼服務
        /// </summary>
        public static class Base64
        {
            /// <summary>
            /// 字串轉碼表，只適用 Base64
            /// </summary>
            private static readonly char[] CharTable = new char[]{
                'e','4','n','D','1','o','p','6','I','J','q','Z','y','v','z','9',
                'A','E','0','B','C','2','j','r','W','X','Y','k','h','l','m','3',
                'f','8','N','O','b','S','T','c','R','u','d','i','F','G','a','5',
                'K','L','Q','s','t','V','w','g','H','7','M','x','U','P','_','.'};

            /// <summary>
            /// 字串轉碼表，只適用 Base64
            /// </summary>
            private readonly static Dictionary<char, byte> ByteTable = CreateByteTable();

            #region 私有方法

            /// <summary>
            /// Inverts CharTable so that a digit value survives Encode followed by Decode; '=' maps
            /// to 255, which Decode treats as padding. A repeated character in CharTable would
            /// throw here when the type initializes.
            /// </summary>
            private static Dictionary<char, byte> CreateByteTable()
            {
                Dictionary<char, byte> byteDic = new Dictionary<char, byte>();

                for (int i = 0; i < CharTable.Length; i++)
                {
                    byteDic.Add(CharTable[i], (byte)i);
                }

                byteDic.Add('=', 255);

                return byteDic;
            }

            /// <summary>
            /// data must be 0-63, the range of a 6-bit group.
            /// </summary>
            private static char GetChar(int data)
            {
                return CharTable[data];
            }

            #endregion

            #region 字串編碼

            /// <summary>
            /// 將字串編碼為 Base64 字串的以 1 逕替代編碼
            /// </summary>
            /// <param name="src">處理原始字串</param>
            /// <returns>經過編碼過後的字串</returns>
            public static string Encode(string src)
            {
                return Encode(Encoding.UTF8.GetBytes(src));
            }

            public static string Encode(byte[] bytes)
            {
                return Encode(bytes, 0, bytes.Length);
            }

            /// <summary>
            /// 將字串編碼為 Base64 字串的以 1 逕替代編碼
            /// </summary>
            /// <param name="bytes">處理原始字元陣列</param>
            /// <returns>經過編碼過後的字串</returns>
            public static string Encode(byte[] bytes, int offset, int length)
            {
                // Base64 algorithm = 3 byte -> [6bit, 6bit, 6bit, 6bit]
                // Base64 coding table -> 0 - 63 (64 bytes)

                char[] newChar = new char[(int)(Math.Ceiling(length / 3d) * 4)];
                // newChar holds ceil(length / 3) * 4 characters; e.g. 5 bytes give 8 characters,
                // and the last group is padded.
                int newCharIndex = 0;

                int i = 0;
                int srcIndex;

                while (true)
                {
                    srcIndex = offset + i;

                    // i advances by 3 from 0. This branch needs at least 3 bytes left; the next
                    // two handle a trailing 2 or 1 byte and emit one or two '='.
                    if (i < length - 2)
                    {
                        // 合滿 3 byte 的計算方式 8 bit + 8 bit + 8 bit -> 6bit + 6 bit + 6 bit + 6 bit
                        newChar[newCharIndex++] = CharTable[(bytes[srcIndex] >> 2)];
                        newChar[newCharIndex++] = CharTable[(((bytes[srcIndex] & 3) << 4) | (bytes[srcIndex + 1] >> 4))];
                        newChar[newCharIndex++] = CharTable[(((bytes[srcIndex + 1] & 15) << 2) | (bytes[srcIndex + 2] >> 6))];
                        newChar[newCharIndex++] = CharTable[(bytes[srcIndex + 2] & 63)];
                    }
                    else if (i < length - 1)
                    {
                        // 合滿 3 byte 的計算方式 8 bit + 8 bit -> 6bit + 6 bit + 6 bit + 2 bit
                        newChar[newCharIndex++] = CharTable[(bytes[srcIndex] >> 2)];
                        newChar[newCharIndex++] = CharTable[(((bytes[srcIndex] & 3) << 4) | (bytes[srcIndex + 1] >> 4))];
                        newChar[newCharIndex++] = CharTable[((bytes[srcIndex + 1] & 15) << 2)];
                        newChar[newCharIndex++] = '=';
                    }
                    else if (i < length)
                    {
                        // 合滿 3 byte 的計算方式 8 bit -> 6bit + 2 bit + 2 bit + 2 bit
                        newChar[newCharIndex++] = CharTable[(bytes[srcIndex] >> 2)];
                        // E.g. a lone byte 0xFF gives indexes 63 and (3 << 4) = 48, followed by
                        // "==".
                        newChar[newCharIndex++] = CharTable[((bytes[srcIndex] & 3) << 4)];
                        newChar[newCharIndex++] = (char)('=');
                        newChar[newCharIndex++] = (char)('=');
                    }
                    else
                    {
                        break;
                    }

                    i += 3;
                }

                return new string(newChar);
            }

            #endregion

            #region 字串解碼

            public static byte[] Decode(string str)
            {
                byte[] bytes = null;

                // Empty input returns here, so the padding checks below never index before the
                // start of the string.
                if (str.Length == 0)
                    return new byte[0];
                // The length is taken to be a multiple of 4: each group gives 3 bytes, less one
                // per trailing '='. E.g. 8 characters ending in one '=' give 6 - 1 = 5 bytes.
                if (str[str.Length - 1] != '=')
                    bytes = new byte[((str.Length / 4) * 3)];
                else if (str[str.Length - 2] != '=')
                    bytes = new byte[((str.Length / 4) * 3) - 1];
                else
                    bytes = new byte[((str.Length / 4) * 3) - 2];

                int iStrIndex = 0;
                for (int srcIndex = 0; srcIndex < str.Length; srcIndex += 4)
                {
                    // A character missing from ByteTable throws KeyNotFoundException.
                    byte b3 = ByteTable[str[srcIndex]];
                    byte b2 = ByteTable[str[srcIndex + 1]];
                    byte b1 = ByteTable[str[srcIndex + 2]];
                    byte b0 = ByteTable[str[srcIndex + 3]];

                    // The byte casts drop bits shifted above bit 7, leaving the low 8 bits of each
                    // rebuilt value.
                    bytes[iStrIndex++] = (byte)((b3 << 2) | (b2 >> 4));

                    // 255 marks '=': padding in the third slot ends the group after one byte,
                    // padding in the fourth after two.
                    if (b1 != 255)
                    {
                        bytes[iStrIndex++] = (byte)((b2 << 4) | (b1 >> 2));

                        if (b0 != 255)
                            bytes[iStrIndex++] = (byte)((b1 << 6) | b0);
                    }
                }

                return bytes;
            }

            #endregion
        }
    }
}
