/*
 * Turns objects derived from T into a length-prefixed byte frame and back. The frame names the
 * concrete type with an ASCII ID from a registry that the constructor fills from every loaded
 * non-abstract subclass of T. The object itself goes through JSON, then gzip with Base64, then
 * UTF-8 bytes. An optional ICryptor transforms the ID and the payload separately, so both
 * directions need matching cryptors. ByteList collects the frame pieces and joins them only when
 * ToByteArray or WriteToStream is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JsonFx.Json;

namespace Galnevia.Common
{
    /// <summary>
    /// 預設的序列化工具, 使用 JSON
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DefaultSerializer<T> : ISerializer<T>
    {
        /// <summary>
        /// Kept as mirrors: RegisterType adds to both, so each ID maps to one type and each type
        /// maps back to one ID.
        /// </summary>
        Dictionary<string, Type> dicIDToType;
        Dictionary<Type, string> dicTypeToID;

        public DefaultSerializer()
        {
            dicIDToType = new Dictionary<string, Type>();
            dicTypeToID = new Dictionary<Type, string>();

            // The virtual RegisterType runs here, before any derived constructor body, so an
            // override must not rely on fields that a subclass sets in its own constructor.
            RegisterType();
        }

        public IBuffer Serialize(T obj, ICryptor cryptor = null)
        {
            ByteList stream = new ByteList();

            // Throws InvalidDataException for an unregistered runtime type before any JSON work is
            // done.
            byte[] typeNameBytes = SerializeType(obj.GetType());
            string objText = JsonWriter.Serialize(obj);

            string compressedText = StringCompressor.GZipCompressWithBase64(objText);
            byte[] byCompressedText = Encoding.UTF8.GetBytes(compressedText);

            // The lengths written below are the lengths after encryption, so DeSerialize can cut
            // out the encrypted spans directly.
            if (cryptor != null)
            {
                typeNameBytes = cryptor.Encrypt(typeNameBytes);
                byCompressedText = cryptor.Encrypt(byCompressedText);
            }

            // Frame layout: 2-byte ID length, ID, 4-byte payload length, payload, all in
            // BitConverter's machine byte order. E.g. the ID "A.B" gives a length of 3 in bytes
            // 0-1, the ID in bytes 2-4, the payload length in bytes 5-8, and the payload from byte
            // 9.
            stream.Add(BitConverter.GetBytes((ushort)typeNameBytes.Length));
            stream.Add(typeNameBytes);

            stream.Add(BitConverter.GetBytes(byCompressedText.Length));
            stream.Add(byCompressedText);

            return stream;
        }

        public T DeSerialize(byte[] buffer, ICryptor cryptor = null)
        {
            // Offsets mirror Serialize: the ID starts at 2, the payload length at 2 + nLength, and
            // the payload at 2 + nLength + 4.
            int nLength = BitConverter.ToUInt16(buffer, 0);

            Type type;

            if (cryptor != null)
            {
                byte[] typeNameDecrypted = cryptor.Decrypt(buffer, 2, nLength);
                // An ID missing from the registry yields a null type, which is still passed on to
                // DeSerializeObject.
                type = DeSerialzeType(typeNameDecrypted, 0, typeNameDecrypted.Length);
            }
            else
                type = DeSerialzeType(buffer, 2, nLength);

            int packageLength = BitConverter.ToInt32(buffer, 2 + nLength);
            
            if (cryptor != null)
            {
                byte[] objDecryptData = cryptor.Decrypt(buffer, 2 + nLength + 4, packageLength);
                return DeSerializeObject(objDecryptData, 0, objDecryptData.Length, type);
            }
            else
                return DeSerializeObject(buffer, 2 + nLength + 4, packageLength, type);
        }

        /// <summary>
        /// 只註冊 T 的非抽象派生類別
        /// </summary>
        protected virtual void RegisterType()
        {
            foreach (Type type in Utils.All(IsAvailableType))
            {
                RegisterType(type.FullName, type);
            }
        }

        public virtual void RegisterType(string id, Type type)
        {
            // For a class T, Utils.IsSubClassOf is false for T itself, so T cannot be registered
            // directly.
            if (!Utils.IsSubClassOf<T>(type))
                throw new InvalidOperationException(string.Format("{0} 不是 {1} 的派生類別", type.FullName, typeof(T).FullName));

            // Dictionary.Add throws ArgumentException on a repeated ID or type, so each can be
            // registered only once.
            dicIDToType.Add(id, type);
            dicTypeToID.Add(type, id);
        }

        byte[] SerializeType(Type type)
        {
            string id;
            if (!dicTypeToID.TryGetValue(type, out id))
                throw new InvalidDataException(string.Format("未註冊的型別, ID={0}", type.FullName));

            // Encoding.ASCII turns characters outside ASCII into '?', so such an ID would not
            // match when it is read back.
            return Encoding.ASCII.GetBytes(id);
        }

        Type DeSerialzeType(byte[] data, int index, int count)
        {
            string typeName = Encoding.ASCII.GetString(data, index, count);
            Type type;
            if (!dicIDToType.TryGetValue(typeName, out type))
                return null;

            return type;
        }

        T DeSerializeObject(byte[] data, int index, int count, Type objType)
        {
            // Reverses the last steps of Serialize: UTF-8 bytes become Base64 text, gunzip gives
            // the JSON, and JsonFx builds an instance of objType.
            string text = Encoding.UTF8.GetString(data, index, count);
            string text1 = StringCompressor.GZipDecompressWithBase64(text);
            return (T)JsonReader.Deserialize(text1, objType);
        }

        static bool IsAvailableType(Type type)
        {
            // Concrete classes only; abstract bases and interfaces are skipped.
            return type.IsClass && !type.IsAbstract && Utils.IsSubClassOf<T>(type);
        }
    }

    /// <summary>
    /// Holds byte arrays by reference and keeps a running total of their length, so joining them
    /// waits until output is needed.
    /// </summary>
    public class ByteList : IBuffer
    {
        int iLength = 0;

        List<byte[]> dataList = new List<byte[]>();

        public int Length
        {
            get { return iLength; }
        }

        /// <summary>
        /// 將位元陣列寫入至資料流中
        /// </summary>
        /// <param name="ostream"></param>
        public void WriteToStream(System.IO.Stream ostream)
        {
            foreach (byte[] bytes in dataList)
            {
                ostream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// 轉成 Byte 位元陣列
        /// </summary>
        /// <returns></returns>
        public byte[] ToByteArray()
        {
            // iLength equals the sum of all added lengths, so the copy loop fills this array
            // exactly.
            byte[] bytes = new byte[iLength];
            int dataIndex = 0;

            foreach (byte[] data in dataList)
            {
                Array.Copy(data, 0, bytes, dataIndex, data.Length);
                dataIndex += data.Length;
            }

            return bytes;
        }

        /// <summary>
        /// 增加新資料至緩衝中
        /// </summary>
        /// <param name="bytes"></param>
        public void Add(byte[] bytes)
        {
            iLength += bytes.Length;
            // The array is stored, not copied, so changing it after Add changes the output.
            dataList.Add(bytes);
        }
    }
}
