/*
 * Encrypts and decrypts strings with AES keyed by the SHA-256 hash of a token, and hex-encodes MD5
 * hashes. Encrypt writes a fresh IV ahead of the ciphertext and Base64-encodes both. Decrpyt reads
 * the IV back from the front, so the two only work as a pair with the same token.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrideDex.Aura.Instruments
{
    /// <summary>
    /// Encrypts the values a client and the bridge exchange, keyed by the client's uid.
    /// </summary>
    public static class Encryption
    {
        public static string Encrypt(string strValue, string token)
        {
            using (var aes = CreateAes(token))
            using (var stream = new MemoryStream())
            {
                // The IV is written before the CryptoStream exists, so it stays in clear as the
                // first 16 bytes.
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(strValue);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                // ToArray is taken after the CryptoStream is disposed, which flushes the final
                // padded block. MemoryStream.ToArray still works on a closed stream.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static string Decrpyt(this string strValue, string token)
        {
            var data = Convert.FromBase64String(strValue);
            using (var aes = CreateAes(token))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        public static string GetMd5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var builder = new StringBuilder();
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        private static Aes CreateAes(string token)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                // SHA-256 gives 32 bytes, so the key is AES-256 whatever the token's length.
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(token));
            }
            return aes;
        }
    }
}
