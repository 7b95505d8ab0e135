using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptStringSample
{
    /// <summary>
    /// Encrypts text with AES (GCM) under a key derived from the pass phrase (PBKDF2, SHA-256).
    /// The result is Base64 of salt, IV, tag and cipher text, in that order.
    /// </summary>
    public static class StringCipher
    {
        private const int SaltSize = 16;
        private const int IvSize = 12;
        private const int TagSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 10000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            byte[] result = new byte[SaltSize + IvSize + TagSize + plain.Length];
            var salt = new Span<byte>(result, 0, SaltSize);
            var iv = new Span<byte>(result, SaltSize, IvSize);
            RandomNumberGenerator.Fill(salt);
            RandomNumberGenerator.Fill(iv);

            using (var aes = new AesGcm(DeriveKey(passPhrase, salt), TagSize))
            {
                aes.Encrypt(iv, plain, new Span<byte>(result, SaltSize + IvSize + TagSize, plain.Length),
                    new Span<byte>(result, SaltSize + IvSize, TagSize));
            }

            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// A wrong pass phrase or altered text fails the tag check and throws a
        /// CryptographicException; text that is not Base64 throws a FormatException.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            int headerSize = SaltSize + IvSize + TagSize;

            if (data.Length < headerSize)
                throw new CryptographicException("Cipher text is too short.");

            byte[] plain = new byte[data.Length - headerSize];

            using (var aes = new AesGcm(DeriveKey(passPhrase, new ReadOnlySpan<byte>(data, 0, SaltSize)), TagSize))
            {
                aes.Decrypt(new ReadOnlySpan<byte>(data, SaltSize, IvSize), new ReadOnlySpan<byte>(data, headerSize, plain.Length),
                    new ReadOnlySpan<byte>(data, SaltSize + IvSize, TagSize), plain);
            }

            return Encoding.UTF8.GetString(plain);
        }

        private static byte[] DeriveKey(string passPhrase, ReadOnlySpan<byte> salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(passPhrase), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
        }
    }
}
