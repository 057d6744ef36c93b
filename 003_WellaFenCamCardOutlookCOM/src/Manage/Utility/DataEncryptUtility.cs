using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;

namespace WellaFen.CamCard.Outlook.COM.Manage.Utility
{
    /// <summary>
    /// Encrypts and decrypts strings (AES; key and IV derived from the key text and
    /// GlobalCache.Salt).
    /// </summary>
    internal static class DataEncryptUtility
    {
        /// <summary>
        /// Encrypts the text; the result is Base64.
        /// </summary>
        public static string EncryptStringToString(string plainText, string key)
        {
            using (var aes = CreateAes(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                var plainBytes = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length));
            }
        }

        /// <summary>
        /// Decrypts what EncryptStringToString made with the same key; another key throws.
        /// </summary>
        public static string DecryptStringToString(string cipherText, string key)
        {
            using (var aes = CreateAes(key))
            using (var decryptor = aes.CreateDecryptor())
            {
                var cipherBytes = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(key, GlobalCache.Salt, 1000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }
    }
}
