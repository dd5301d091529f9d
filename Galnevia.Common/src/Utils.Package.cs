/*
 * Packs named files or text snippets into one scrambled file and reads them back into memory.
 * MakePackage reads a list file and writes each entry as a length-prefixed name followed by a
 * length-prefixed body, then a zero length as an end mark. It XORs the whole buffer with a byte
 * sequence derived from a random 4-byte key stored in front. ReadPackage reverses this into a
 * name-to-bytes dictionary that GetBytes and GetString query. Both directions step the key through
 * Encode, so the same sequence undoes the XOR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Galnevia.Common
{
    public static partial class Utils
    {
        public class Package
        {
            /// <summary>
            /// Parameters of the key sequence stepped in Encode; changing any of them makes
            /// existing package files unreadable.
            /// </summary>
            const int MultyFactor = 7;
            const int AddFactor = 4;
            const int Mod = 14132;

            /// <summary>
            /// 檔案內容
            /// </summary>
            Dictionary<string, byte[]> data = null;

            /// <summary>
            /// 取得指定資料的位元組內容
            /// </summary>
            /// <param name="id"></param>
            public byte[] GetBytes(string id)
            {
                // Throws KeyNotFoundException for a name that is not in the package.
                return data[id];
            }

            /// <summary>
            /// 取得指定資料的文字
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public string GetString(string id)
            {
                return Encoding.UTF8.GetString(GetBytes(id));
            }

            public static void MakePackage(string listfilename, string outfilename)
            {
                string[] files = File.ReadAllLines(listfilename);

                using (MemoryStream ms = new MemoryStream())
                {
                    foreach (string file in files)
                    {
                        // List lines look like name=t:text or name=f:path. Splitting at the first
                        // '=' lets the content contain '=', and Substring(2) skips the tag and the
                        // character after it. E.g. "logo=f:img.png" gives name "logo", tag "f" and
                        // path "img.png".
                        string[] ss = file.Split(new char[] { '=' }, 2);
                        string ssTag = ss[1].Substring(0, 1);
                        string ssContent = ss[1].Substring(2);

                        WriteData(ms, ss[0]);

                        switch (ssTag)
                        {
                            case "f":   // 檔案
                                WriteData(ms, File.ReadAllBytes(ssContent));
                                break;
                            case "t":   // 文字內容
                                WriteData(ms, ssContent);
                                break;
                            default:
                                throw new NotSupportedException(ssTag);
                        }
                    }

                    // 結束封包 Mark
                    ms.Write(BitConverter.GetBytes(0), 0, 4);

                    // The zero int written above is read back as a name length of 0, which stops
                    // ReadPackage; an entry with an empty name would stop it early in the same
                    // way.
                    using (FileStream outputStream = new FileStream(outfilename, FileMode.Create))
                    {
                        Encrypt(ms.ToArray(), outputStream);
                        outputStream.Flush();
                    }
                }
            }

            public static Package ReadPackage(string inputfilename)
            {
                Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();

                using (FileStream inputStream = new FileStream(inputfilename, FileMode.Open, FileAccess.Read))
                using (BinaryReader reader = new BinaryReader(Decrypt(inputStream)))
                {
                    while (true)
                    {
                        int nameLength = reader.ReadInt32();

                        // Zero is the end mark written by MakePackage.
                        if (nameLength == 0)
                        {
                            break;
                        }

                        byte[] bName = reader.ReadBytes(nameLength);
                        int contentLength = reader.ReadInt32();
                        byte[] bContent = reader.ReadBytes(contentLength);

                        // Dictionary.Add throws on a repeated name.
                        data.Add(Encoding.UTF8.GetString(bName), bContent);
                    }
                }

                return new Package() { data = data };
            }

            #region 私用工具

            private static void WriteData(Stream output, string text)
            {
                WriteData(output, Encoding.UTF8.GetBytes(text));
            }

            private static void WriteData(Stream output, byte[] buffer)
            {
                output.Write(BitConverter.GetBytes(buffer.Length), 0, 4);
                output.Write(buffer, 0, buffer.Length);
            }

            private static void Encrypt(byte[] data, Stream output)
            {
                // The key is written in clear as the first 4 bytes so Decrypt can restart the same
                // sequence.
                int key = Utils.Random.Next();

                output.Write(BitConverter.GetBytes(key), 0, 4);

                foreach (byte b in data)
                {
                    output.WriteByte(Encode(b, ref key));
                }
            }

            private static Stream Decrypt(Stream input)
            {
                byte[] data = new byte[4];

                input.Read(data, 0, 4);
                int key = BitConverter.ToInt32(data, 0);

                MemoryStream output = new MemoryStream();

                while (true)
                {
                    int v = input.ReadByte();

                    if (v == -1)
                    {
                        break;
                    }

                    output.WriteByte(Encode(Convert.ToByte(v), ref key));
                }

                // Rewound so the BinaryReader starts at the first entry; the whole decoded file is
                // held in memory.
                output.Position = 0;
                return output;
            }

            private static byte Encode(byte data, ref int n)
            {
                // Each call advances n and XORs the data with the low byte of n, and a second XOR
                // with the same n restores the byte. E.g. n = 0 becomes 4, so the byte is XORed
                // with 4.
                n = (n * MultyFactor + AddFactor) % Mod;
                return Convert.ToByte((data ^ (n & 0xff)));
            }

            #endregion
        }
    }
}
