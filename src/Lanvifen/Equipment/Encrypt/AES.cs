/*
 * AES decryption of one span of a byte array; the camera encrypts its maker note with AES-128.
 */
using System.Security.Cryptography;

namespace Lanvifen.Equipment.Encrypt
{
    public static class AES
    {
        /// <summary>
        /// data[offset .. offset+count) を復号して返します。
        /// </summary>
        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv, int offset, int count, CipherMode mode, PaddingMode padding)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = mode;
                aes.Padding = padding;
                aes.Key = key;
                if (mode != CipherMode.ECB)
                {
                    aes.IV = iv;
                }
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(data, offset, count);
                }
            }
        }
    }
}
