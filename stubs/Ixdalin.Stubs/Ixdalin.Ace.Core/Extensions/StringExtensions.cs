// Stand-in for the maker's library Ixdalin.Ace.Core: the symmetric cipher of stored strings.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Ixdalin.Ace.Core.Extensions
{
    /// <summary>
    /// Encrypts a plain string, and decrypts a string that it encrypted: <c>s.Crypt().Crypt() == s</c>.
    /// </summary>
    public static class StringExtensions
    {
        private const string Prefix = "enc:";

        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("Ixdalin.Ace.Core.Extensions.Crypt"));

        public static string Crypt(this string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            using var aes = Aes.Create();
            aes.Key = Key;
            if (value.StartsWith(Prefix, StringComparison.Ordinal))
            {
                var data = Convert.FromBase64String(value.Substring(Prefix.Length));
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
            }

            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            return Prefix + Convert.ToBase64String([.. aes.IV, .. cipher]);
        }
    }
}
