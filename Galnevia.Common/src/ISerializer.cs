using System.IO;

namespace Galnevia.Common
{
    /// <summary>
    /// 序列化工具介面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ISerializer<T>
    {
        /// <summary>
        /// 序列化封包
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="cryptor"></param>
        /// <returns></returns>
        IBuffer Serialize(T obj, ICryptor cryptor);

        /// <summary>
        /// 解序列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="cryptor"></param>
        /// <returns></returns>
        T DeSerialize(byte[] buffer, ICryptor cryptor);
    }

    /// <summary>
    /// 封包介面, 如果devloper 造成記憶體不足的封包可設計此介面
    /// </summary>
    public interface IBuffer
    {
        /// <summary>
        /// Total byte count. ToByteArray returns an array of exactly this size.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Writes the data in order without seeking, so the stream only needs to support writing.
        /// </summary>
        void WriteToStream(System.IO.Stream ostream);

        byte[] ToByteArray();
    }
}
