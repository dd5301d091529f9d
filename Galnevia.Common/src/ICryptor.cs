/*
 * Reversible byte transform; Decrypt works on a slice of a larger buffer.
 */
namespace Galnevia.Common
{
    /// <summary>
    /// 密碼機(加解密)
    /// </summary>
    public interface ICryptor
    {
        byte[] Encrypt(byte[] source);

        byte[] Decrypt(byte[] source, int offset, int length);
    }
}
